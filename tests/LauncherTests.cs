using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Xunit;
using DorvoBex;

namespace DorvoBex.Tests
{
	// The built DorvoBex.exe started as the installer leaves it, with Mono's registry (HOME for
	// CurrentUser, MONO_REGISTRY_PATH for LocalMachine) in the home folder of each test.
	public class LauncherTests
	{
		[Fact]
		public void Launcher_ShowsSplashUntilItTimesOut_ThenRunsTheTour()
		{
			string stringHome = action_Launch(1, null);

			Assert.True(File.Exists(Path.Combine(stringHome, "tour.ran")));
			XElement element_Value = XDocument.Load(Path.Combine(stringHome, ".mono", "registry", "CurrentUser", stringKeyFolder, "values.xml")).Root.Element("value");
			Assert.Equal("ManualMode", (string) element_Value.Attribute("name"));
			Assert.Equal("0", element_Value.Value);
		}

		[Fact]
		public void Launcher_StoredNeverShow_SkipsSplash_AndRunsTheTour()
		{
			// A splash would stay for a minute, past the wait in action_Launch.
			string stringHome = action_Launch(60, "1");

			Assert.True(File.Exists(Path.Combine(stringHome, "tour.ran")));
		}

		#region "Helpers"
		const string stringKeyFolder = "software/pelsator/evlaria manager demo";

		// Lays out a home folder with configuration.txt, the image and a stand-in tour, writes
		// the registry values, starts DorvoBex.exe and waits for it; returns the home folder.
		static string action_Launch(int i_SecondsToLive, string stringStored)
		{
			string stringHome = TestHome.action_NewFolder();
			string stringBin = AppDomain.CurrentDomain.BaseDirectory;
			ValderioData valderioData = new ValderioData();
			valderioData.AppPath = stringHome;
			valderioData.Registry_Base = "CurrentUser";
			valderioData.SecondsToLive = i_SecondsToLive;
			ValderioData.action_Serialize_Output(Path.Combine(stringHome, "configuration.txt"), valderioData);
			File.Copy(Path.Combine(stringBin, "splash.jpg"), Path.Combine(stringHome, "splash.jpg"));
			File.WriteAllText(Path.Combine(stringHome, "HP_BW.exe"), "#!/bin/sh\ntouch \"$(dirname \"$0\")/tour.ran\"\n");
			Process.Start("chmod", "+x \"" + Path.Combine(stringHome, "HP_BW.exe") + "\"").WaitForExit();

			action_WriteValue(Path.Combine(stringHome, "registry", "LocalMachine"), "AppPath", "string", stringHome + "\\HP_BW.exe");
			if (stringStored != null)
				action_WriteValue(Path.Combine(stringHome, ".mono", "registry", "CurrentUser"), "ManualMode", "int", stringStored);

			ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(stringBin, "DorvoBex.exe") + "\"");
			startInfo.UseShellExecute = false;
			startInfo.EnvironmentVariables["HOME"] = stringHome;
			startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(stringHome, "registry");
			startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(startInfo))
			{
				bool bExited = process.WaitForExit(30000);
				if (!bExited)
					process.Kill();
				Assert.True(bExited);
			}
			return stringHome;
		}

		// One value under SOFTWARE\PelsaTor\EvlaRia Manager Demo, in Mono's file registry.
		static void action_WriteValue(string stringHive, string stringName, string stringType, string stringValue)
		{
			string stringFolder = Path.Combine(stringHive, stringKeyFolder);
			Directory.CreateDirectory(stringFolder);
			new XElement("values", new XElement("value", new XAttribute("name", stringName), new XAttribute("type", stringType), stringValue)).Save(Path.Combine(stringFolder, "values.xml"));
		}
		#endregion
	}
}
