using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using DorvoBex;

namespace DorvoBex.Tests
{
	// Temp folders for the tests, with Mono's registry pointed at them, never at the real ones.
	static class TestHome
	{
		// The in-process tests use LocalMachine only, under a key of their own each. Mono reads
		// MONO_REGISTRY_PATH once, at the first registry access, so it is set here, before any.
		static TestHome()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", action_NewFolder());
		}

		public static string action_NewFolder()
		{
			string stringFolder = Path.Combine(Path.GetTempPath(), "DorvoBex." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(stringFolder);
			return stringFolder;
		}

		// Default settings with the shipped image in a folder of their own, and the checkbox
		// value stored under a key of their own, as Main creates it.
		public static ValderioData action_Settings(int i_Stored)
		{
			ValderioData valderioData = new ValderioData();
			valderioData.AppPath = action_NewFolder();
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "splash.jpg"), Path.Combine(valderioData.AppPath, "splash.jpg"));
			valderioData.Registry_Base = "LocalMachine";
			valderioData.Registry_Path = "SOFTWARE\\DorvoBexTests\\" + Path.GetFileName(valderioData.AppPath);
			Registry.LocalMachine.CreateSubKey(valderioData.Registry_Path).SetValue(valderioData.Registry_KeyValue_ForCheckbox, i_Stored);
			return valderioData;
		}

		// A private control of the form, as a user would reach it.
		public static T Field<T>(object target, string stringName)
		{
			return (T) target.GetType().GetField(stringName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}
	}
}
