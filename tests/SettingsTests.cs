/*
 * Checks the settings file round trip through ValderioData.action_Serialize_Output and
 * action_Serialize_Parse, comparing every public property by reflection. A file that names only
 * some elements is expected to keep the defaults for the rest. A malformed file is expected to
 * give the defaults and leave the file free to be written again.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using DorvoBex;

namespace DorvoBex.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void WrittenFile_ReadsBackTheValuesWritten()
		{
			string stringPath = Path.Combine(TestHome.action_NewFolder(), "configuration.txt");
			ValderioData valderioData_Written = new ValderioData();
			valderioData_Written.ImageToLoad = "other.png";
			valderioData_Written.SizeOfWindow_Width = 640;
			valderioData_Written.DisplayButton_OK = false;
			valderioData_Written.SecondsToLive = 3;

			ValderioData.action_Serialize_Output(stringPath, valderioData_Written);
			ValderioData valderioData_Read = ValderioData.action_Serialize_Parse(stringPath);

			// Because the loop covers all public properties, a newly added property is compared
			// without any change to the test.
			foreach (PropertyInfo propertyInfo in typeof(ValderioData).GetProperties())
				Assert.Equal(propertyInfo.GetValue(valderioData_Written), propertyInfo.GetValue(valderioData_Read));
		}

		[Fact]
		public void FileWithFewElements_KeepsTheDefaultsForTheOthers()
		{
			string stringPath = Path.Combine(TestHome.action_NewFolder(), "configuration.txt");
			File.WriteAllText(stringPath, "<ValderioData><SecondsToLive>3</SecondsToLive><DisplayCheckBox>false</DisplayCheckBox></ValderioData>");

			ValderioData valderioData_Read = ValderioData.action_Serialize_Parse(stringPath);
			ValderioData valderioData_Default = new ValderioData();

			Assert.Equal(3, valderioData_Read.SecondsToLive);
			Assert.False(valderioData_Read.DisplayCheckBox);
			foreach (PropertyInfo propertyInfo in typeof(ValderioData).GetProperties())
				if (propertyInfo.Name != "SecondsToLive" && propertyInfo.Name != "DisplayCheckBox")
					Assert.Equal(propertyInfo.GetValue(valderioData_Default), propertyInfo.GetValue(valderioData_Read));
		}

		[Fact]
		public void MalformedFile_GivesTheDefaults_AndReleasesTheFile()
		{
			string stringPath = Path.Combine(TestHome.action_NewFolder(), "configuration.txt");
			File.WriteAllText(stringPath, "<ValderioData><SecondsToLive>3");
			// The failure is shown in a message box; this timer closes it.
			Timer timer_CloseMessage = new Timer();
			timer_CloseMessage.Interval = 500;
			// OpenForms is copied first, because closing a form removes it from that collection
			// while it is being enumerated.
			timer_CloseMessage.Tick += delegate { foreach (Form form in new System.Collections.ArrayList(Application.OpenForms)) form.Close(); };
			timer_CloseMessage.Start();

			// Parse waits on the message box, and the timer ticks inside that box's modal loop on
			// this thread.
			ValderioData valderioData_Read = ValderioData.action_Serialize_Parse(stringPath);
			timer_CloseMessage.Dispose();

			Assert.Equal(8, valderioData_Read.SecondsToLive);
			// This write is the check that parse left the file free to be written.
			File.WriteAllText(stringPath, "");
		}
	}
}
