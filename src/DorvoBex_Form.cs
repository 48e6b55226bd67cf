/*
 * Shows a borderless, topmost splash window that stretches a configured image over its client area
 * and closes after a set number of seconds, or sooner on any key press, click or OK button. The
 * constructor takes the configuration object, loads the image, sizes the window, places or hides
 * the check box and OK button, and then starts a one-second timer. Whether the check box appears
 * depends on a flag read from a registry value whose hive, path and value name come from the same
 * configuration. Changing the box writes that flag back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace DorvoBex
{
	public class DorvoBex_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		#region "From XML config file"
		private ValderioData 		valderioData_Master;	//Original data, read in from configuration.txt
		#endregion

		#region "Main declarations"
		/// <summary>
		/// Counts timer ticks since the constructor started the timer, and is compared against
		/// SecondsToLive in timer_ToLive_Tick.
		/// </summary>
		private int				i_SecondsAlive;		//How long have we shown the image for?
		#endregion

		#region "Custom controls"
		private System.Windows.Forms.Timer timer_ToLive;
		#endregion

		private System.Drawing.Image	   image_Background;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.CheckBox checkBox_NeverDisplaySplash;

		public DorvoBex_Form(ValderioData appsettings)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			
			this.valderioData_Master = appsettings;
			// The image path is AppPath and ImageToLoad joined with the system's separator; if the
			// file cannot be loaded the constructor throws and no form is made.
			image_Background = new Bitmap(
				System.IO.Path.Combine(valderioData_Master.AppPath, valderioData_Master.ImageToLoad)
				);
			

			// These replace the 512 by 390 client size set in InitializeComponent; with no border,
			// the outer size and the client size are the same.
			this.Width  = appsettings.SizeOfWindow_Width;
			this.Height = appsettings.SizeOfWindow_Height;

			this.i_SecondsAlive = 0;

			// The check box shows only when the configuration enables it and the registry flag
			// does not say hide; otherwise it stays on the form but invisible.
			if (appsettings.DisplayCheckBox)
			{
				if (get_Registry_CheckBoxStatus() == false)
				{
					this.checkBox_NeverDisplaySplash.Location = new System.Drawing.Point(appsettings.Location_Checkbox_X, appsettings.Location_Checkbox_Y);
					this.checkBox_NeverDisplaySplash.Size = new System.Drawing.Size(appsettings.Dimension_Checkbox_X, appsettings.Dimension_Checkbox_Y);
					// Unchecked is already the default, so this raises no CheckedChanged and no
					// registry write happens at start-up.
					this.checkBox_NeverDisplaySplash.Checked = false;
					this.checkBox_NeverDisplaySplash.Text = appsettings.Checkbox_Text;
				}
				else
				{
					checkBox_NeverDisplaySplash.Visible = false;
				}
			}
			else
			{
				checkBox_NeverDisplaySplash.Visible = false;
			}

			// Only the position comes from configuration; the button keeps its default size.
			if (appsettings.DisplayButton_OK)
			{
				this.button_OK.Location = new System.Drawing.Point(appsettings.Location_Button_OK_X, appsettings.Location_Button_OK_Y);
			}
			else
			{
				button_OK.Visible = false;
			}

			//Everything set. Start the timers
			this.timer_ToLive.Start();
		}
					

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Puts the timer in components so Dispose releases it; the 1000 ms interval gives one tick
		/// per second, and the sizes and positions here are defaults that the constructor
		/// overwrites.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer_ToLive = new System.Windows.Forms.Timer(this.components);
			this.checkBox_NeverDisplaySplash = new System.Windows.Forms.CheckBox();
			this.button_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// timer_ToLive
			// 
			this.timer_ToLive.Interval = 1000;
			this.timer_ToLive.Tick += new System.EventHandler(this.timer_ToLive_Tick);
			// 
			// checkBox_NeverDisplaySplash
			// 
			this.checkBox_NeverDisplaySplash.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_NeverDisplaySplash.Location = new System.Drawing.Point(368, 352);
			this.checkBox_NeverDisplaySplash.Name = "checkBox_NeverDisplaySplash";
			this.checkBox_NeverDisplaySplash.Size = new System.Drawing.Size(128, 24);
			this.checkBox_NeverDisplaySplash.TabIndex = 0;
			this.checkBox_NeverDisplaySplash.Text = "DEFAULT";
			this.checkBox_NeverDisplaySplash.CheckedChanged += new System.EventHandler(this.checkBox_NeverDisplaySplash_CheckedChanged);
			// 
			// button_OK
			// 
			this.button_OK.Location = new System.Drawing.Point(416, 312);
			this.button_OK.Name = "button_OK";
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// DorvoBex_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 390);
			this.ControlBox = false;
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.checkBox_NeverDisplaySplash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "DorvoBex_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form1";
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
			this.Click += new System.EventHandler(this.event_Click);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.event_Paint);
			this.ResumeLayout(false);

		}

		//Whenever you launch, the registry should be queried for whether the splash should be shown:
		//if so, show it - if not, hide
		private bool get_Registry_CheckBoxStatus()
		{
			try
			{
				//bool: true - Hide
				//bool: false - Show
				Microsoft.Win32.RegistryKey RegKey;
				// string.Compare is case-sensitive here, so "currentuser" falls to the else
				// branch, which warns and then uses CurrentUser anyway.
				if (string.Compare("CurrentUser", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.CurrentUser;
				else if (string.Compare("LocalMachine", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.LocalMachine;
				else if (string.Compare("Users", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.Users;
				else
				{
					MessageBox.Show("Invalid registry key. Valid values are: CurrentUser, LocalMachine, Users");
					RegKey = Microsoft.Win32.Registry.CurrentUser;
				}
				using (Microsoft.Win32.RegistryKey subKey = RegKey.OpenSubKey(valderioData_Master.Registry_Path))
				{
					// A missing subkey or value makes OpenSubKey or GetValue return null, so this
					// line throws and the catch below chooses show.
					string gotback = subKey.GetValue(valderioData_Master.Registry_KeyValue_ForCheckbox).ToString();
					// Only the exact text "0" means show; a stored 1 reads back as "1", and it and
					// any other value mean hide.
					if (string.Compare(gotback, "0") == 0) //sHide is false
						return false;
					else
						return true;		
				}
			}
			catch (Exception)
			{
				// Any registry failure, including a missing path or value, falls back to showing
				// the check box.
				return false;	//Display by default
			}
			
		}

		//Function determines how our CheckBox authorizes this program to start up in the future
		private void set_Registry_CheckBoxStatus(bool bStatus)
		{
			//bool: true - Hide
			//bool: false - Show
			try
			{
				Microsoft.Win32.RegistryKey RegKey;
				if (string.Compare("CurrentUser", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.CurrentUser;
				else if (string.Compare("LocalMachine", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.LocalMachine;
				else if (string.Compare("Users", valderioData_Master.Registry_Base) == 0)
					RegKey = Microsoft.Win32.Registry.Users;
				else
				{
					MessageBox.Show("Invalid registry key. Valid values are: CurrentUser, LocalMachine, Users");
					RegKey = Microsoft.Win32.Registry.CurrentUser;
				}
				// The second argument opens the key writable, as SetValue needs. The subkey must
				// already exist, because OpenSubKey does not create it; a missing one ends in the
				// exception message box.
				using (Microsoft.Win32.RegistryKey subKey = RegKey.OpenSubKey(valderioData_Master.Registry_Path, true))
				{
					// Writes the int 1 for hide or 0 for show, which matches the "0" test in
					// get_Registry_CheckBoxStatus.
					if (bStatus == true)
						subKey.SetValue(valderioData_Master.Registry_KeyValue_ForCheckbox, 1);
					else
						subKey.SetValue(valderioData_Master.Registry_KeyValue_ForCheckbox, 0);
				}

			}
			catch (Exception except)
			{
				MessageBox.Show(except.ToString(), "Registry access exception: Set Status");
			}
		}	//Set_Registry_CheckBoxStatus

		private void action_LaunchTarget()
		{
			this.Visible = false;					//First and foremost, hide the form.
			// Now shell the target application
			try
			{
					Process.Start(string.Format("{0}\\{1}", valderioData_Master.AppPath, valderioData_Master.ProgramToExecute));
			}
			catch (Exception except)
			{
				MessageBox.Show(except.ToString(), "Exception: Fatal error launching tour from splash");
			}
		}

		private void timer_ToLive_Tick(object sender, System.EventArgs e)
		{
			this.i_SecondsAlive++;

			// With SecondsToLive 5, the form closes on the fifth tick; 0 or less closes it on the
			// first tick.
			if (i_SecondsAlive >= this.valderioData_Master.SecondsToLive)
			{
				//Politely close. 
				this.Close();
			}
		}

		private void event_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Stretches the image to fill the whole client area, whatever the image's own size.
			e.Graphics.DrawImage(this.image_Background, this.ClientRectangle);

		}

		private void event_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so the form sees keys first and any key closes it, even while the
			// button or check box has focus.
			this.Close();
		}

		private void event_Click(object sender, System.EventArgs e)
		{

			this.Close();
		
		}

		private void checkBox_NeverDisplaySplash_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on every change, so unchecking writes 0 again and the check box is offered on
			// the next launch.
			this.set_Registry_CheckBoxStatus(this.checkBox_NeverDisplaySplash.Checked);
		}

		private void button_OK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		} //Class
	} //namespace
