/*
 * Decides whether to show a splash form before starting a program, then starts that program and
 * waits for it to exit. Main finds the install folder from a registry value and loads XML settings
 * from configuration.txt in that folder into a ValderioData. It then reads a registry value named
 * by those settings to decide whether to skip the splash. That one ValderioData instance gives the
 * form its settings and also supplies the path of the program launched afterwards.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;

namespace DorvoBex
{
/////////////////////////////////////////////////////////////////////////////
    class SplashLauncher
/////////////////////////////////////////////////////////////////////////////
	{
/////////////////////////////////////////////////////////////////////////////
        [STAThread]
        static void Main()
/////////////////////////////////////////////////////////////////////////////
		{
            string filepath="configuration.txt";
            string myHomeDir="C:\\Program Files\\IXVEVO Broadband Wireless Tour";
			ValderioData valderioData; 
			bool SkipSplash;
			bool LookedForValue=true;	//	Just once

			try
			{
				RegistryKey subKey			= Registry.LocalMachine.OpenSubKey("SOFTWARE\\PelsaTor\\EvlaRia Manager Demo");
				string homeDir			    = subKey.GetValue("AppPath").ToString();
				// The folder is the stored path cut at its last backslash, so "C:\A\B\app.exe"
				// gives "C:\A\B". A missing key or value throws and leaves the default folder in
				// place, and so does a path with no backslash, since LastIndexOf gives -1 and
				// Substring rejects it.
				int l						= homeDir.LastIndexOf("\\");
				myHomeDir					= homeDir.Substring(0,l);
			}
			catch(Exception)
			{}

			filepath = String.Format("{0}\\{1}",myHomeDir,filepath);
			valderioData	= ValderioData.action_Serialize_Parse( filepath  );
			
			try
			{
				RegistryKey aRegistryBase;
				// Registry_Base must match CurrentUser, LocalMachine or Users exactly, with case
				// counted; any other text shows a message and falls back to CurrentUser.
				if(String.Compare("CurrentUser",valderioData.Registry_Base)==0)
				{
					aRegistryBase = Registry.CurrentUser;
				}
				else
					if(String.Compare("LocalMachine",valderioData.Registry_Base)==0)
				{
					aRegistryBase = Registry.LocalMachine;
				}
				else
					if(String.Compare("Users",valderioData.Registry_Base)==0)
				{
					aRegistryBase = Registry.Users;
				}
				else
				{
					MessageBox.Show("Invalid registry key. Valid values are: CurrentUser, LocalMachine, Users");
					aRegistryBase=Registry.CurrentUser;
				}

				string stringShowSplash;
				using (RegistryKey subKey	= aRegistryBase.OpenSubKey(valderioData.Registry_Path))
					stringShowSplash		= subKey.GetValue(valderioData.Registry_KeyValue_ForCheckbox).ToString();

				// Only the exact string "0" shows the splash; any other stored value skips it.
				if(String.Compare(stringShowSplash, "0")==0)
				{
					SkipSplash=false;
				}
				else
				{
					SkipSplash=true;
				}
			}
			catch(System.Exception)
			{
				// A missing key or value makes OpenSubKey, GetValue or ToString throw and lands
				// here: the splash is shown and the value is created as 0, so later runs find it.
				SkipSplash=false;

				if(LookedForValue)
				{
					try
					{
						RegistryKey aRegistryBase;
						if(String.Compare("CurrentUser",valderioData.Registry_Base)==0)
						{
							aRegistryBase = Registry.CurrentUser;
						}
						else
							if(String.Compare("LocalMachine",valderioData.Registry_Base)==0)
						{
							aRegistryBase = Registry.LocalMachine;
						}
						else
							if(String.Compare("Users",valderioData.Registry_Base)==0)
						{
							aRegistryBase = Registry.Users;
						}
						else
						{
							MessageBox.Show("Invalid registry key. Valid values are: CurrentUser, LocalMachine, Users");
							aRegistryBase=Registry.CurrentUser;
						}

						using (RegistryKey targetKey = aRegistryBase.CreateSubKey(valderioData.Registry_Path))
							targetKey.SetValue(valderioData.Registry_KeyValue_ForCheckbox,0);
					}
					catch(System.Exception StandardException)
					{
						MessageBox.Show(StandardException.ToString(), "Registry access exception: Create ");
					}
				}
				else
				{
					valderioData.DisplayCheckBox=false;
				}
			}
            
            if (!SkipSplash)
            {
                try
                {
                    // Application.Run blocks until the form closes, so the program below starts
                    // only after the splash is gone.
                    Application.Run(new DorvoBex_Form(valderioData));
                }
                catch (System.Exception StandardException)
                {
                    MessageBox.Show(StandardException.ToString(), "Exception: Fatal error launching splash form");
                }
            }//	fi
			

			try
			{
				// Joins AppPath and ProgramToExecute with a backslash; WaitForExit keeps the
				// launcher alive until that process ends.
				Process		process_Run						= Process.Start(String.Format("{0}\\{1}",valderioData.AppPath,valderioData.ProgramToExecute));
				process_Run.WaitForExit();
			}
			catch(System.Exception StandardException)
			{
				MessageBox.Show(StandardException.ToString(), "Exception: Fatal error launching tour");
			}
		}	//	end Main()

	}	//	end of class
}	//	end of namespace
