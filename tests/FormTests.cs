/*
 * Drives DorvoBex_Form in-process from settings made by TestHome.action_Settings, which gives each
 * test its own folder and a LocalMachine key holding the stored checkbox value. The form's private
 * controls are read by reflection through TestHome.Field. The tests check four things: that the
 * layout comes from the settings, which settings or stored value hide the controls, that each way
 * of closing ends Application.Run before a watchdog does, and that toggling the checkbox writes
 * the stored value both to the key and to Mono's hive file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using DorvoBex;

// One display and one message loop: forms are not tested in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorvoBex.Tests
{
	public class FormTests
	{
		[Fact]
		public void Form_TakesCheckboxFromSettings_AndShowsOKByDefault()
		{
			ValderioData valderioData = TestHome.action_Settings(0);
			valderioData.Checkbox_Text = "Skip next time";
			valderioData.Location_Checkbox_X = 10;
			valderioData.Location_Checkbox_Y = 20;
			valderioData.Dimension_Checkbox_X = 150;
			valderioData.Dimension_Checkbox_Y = 30;
			valderioData.Location_Button_OK_X = 200;
			valderioData.Location_Button_OK_Y = 210;

			using (DorvoBex_Form form = new DorvoBex_Form(valderioData))
			{
				CheckBox checkBox = TestHome.Field<CheckBox>(form, "checkBox_NeverDisplaySplash");
				Button button = TestHome.Field<Button>(form, "button_OK");
				Assert.Equal("Skip next time", checkBox.Text);
				Assert.Equal(new Point(10, 20), checkBox.Location);
				Assert.Equal(new Size(150, 30), checkBox.Size);
				Assert.Equal(new Point(200, 210), button.Location);

				// Visible reports false for controls on a form that is not yet shown, so it is
				// checked only after Show.
				form.Show();
				Assert.True(checkBox.Visible);
				Assert.True(button.Visible);
			}
		}

		[Theory]
		[InlineData(false, 0, true)]	// DisplayCheckBox false
		[InlineData(true, 1, true)]		// the stored value says hide
		[InlineData(true, 0, false)]	// DisplayButton_OK false
		public void Form_HidesWhatSettingsOrStoredChoiceSay(bool bDisplayCheckBox, int i_Stored, bool bDisplayButton_OK)
		{
			ValderioData valderioData = TestHome.action_Settings(i_Stored);
			valderioData.DisplayCheckBox = bDisplayCheckBox;
			valderioData.DisplayButton_OK = bDisplayButton_OK;

			using (DorvoBex_Form form = new DorvoBex_Form(valderioData))
			{
				form.Show();
				// The checkbox is expected only when DisplayCheckBox is true and the stored value
				// is 0, so the row (true, 1, true) expects it hidden.
				Assert.Equal(bDisplayCheckBox && i_Stored == 0, TestHome.Field<CheckBox>(form, "checkBox_NeverDisplaySplash").Visible);
				Assert.Equal(bDisplayButton_OK, TestHome.Field<Button>(form, "button_OK").Visible);
			}
		}

		[Theory]
		[InlineData("OK")]
		[InlineData("Click")]
		[InlineData("Key")]
		[InlineData("Timeout")]
		public void Form_Closes(string stringHow)
		{
			ValderioData valderioData = TestHome.action_Settings(0);
			// A one-second life lets the Timeout case close on its own well inside the watchdog's
			// 5000 ms, while 30 seconds keeps the other cases from closing that way.
			valderioData.SecondsToLive = stringHow == "Timeout" ? 1 : 30;
			DorvoBex_Form form = new DorvoBex_Form(valderioData);
			bool bWatchdogFired = false;
			Timer timer_Watchdog = new Timer();
			timer_Watchdog.Interval = 5000;
			// If the tested path does not close the form, this closes it so Application.Run
			// returns and the flag fails the test.
			timer_Watchdog.Tick += delegate { bWatchdogFired = true; form.Close(); };
			// The actions run once the form is shown, inside the loop started by Application.Run,
			// so the controls have handles and their messages are processed.
			form.Shown += delegate
			{
				timer_Watchdog.Start();
				if (stringHow == "OK")
					TestHome.Field<Button>(form, "button_OK").PerformClick();
				else if (stringHow == "Click")
					typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
				else if (stringHow == "Key")
				{
					// The key reaches the control that holds the focus, as the system delivers it.
					CheckBox checkBox = TestHome.Field<CheckBox>(form, "checkBox_NeverDisplaySplash");
					checkBox.Focus();
					// 0x100 is WM_KEYDOWN, with the key code as wParam, handed straight to the
					// checkbox's WndProc.
					object[] message_KeyDown = { Message.Create(checkBox.Handle, 0x100, (IntPtr) Keys.A, IntPtr.Zero) };
					typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(checkBox, message_KeyDown);
				}
			};

			Application.Run(form);
			timer_Watchdog.Dispose();
			Assert.False(bWatchdogFired);
		}

		[Fact]
		public void CheckBox_StoresNeverShowChoice()
		{
			ValderioData valderioData = TestHome.action_Settings(0);
			using (DorvoBex_Form form = new DorvoBex_Form(valderioData))
			{
				CheckBox checkBox = TestHome.Field<CheckBox>(form, "checkBox_NeverDisplaySplash");
				RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(valderioData.Registry_Path);

				// Mono's hive file, written when the key is closed.
				string stringValues = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", valderioData.Registry_Path.ToLowerInvariant().Replace('\\', '/'), "values.xml");

				checkBox.Checked = true;
				Assert.Equal(1, registryKey.GetValue(valderioData.Registry_KeyValue_ForCheckbox));
				// The hive file is read as text, and ">1<" matches the value element's content,
				// showing the change reached disk and not only the open key.
				Assert.Contains(">1<", File.ReadAllText(stringValues));
				checkBox.Checked = false;
				Assert.Equal(0, registryKey.GetValue(valderioData.Registry_KeyValue_ForCheckbox));
				Assert.Contains(">0<", File.ReadAllText(stringValues));
			}
		}
	}
}
