/*
 * Holds the splash settings: the image, the program to run, where the show-again flag lives in the
 * registry, the checkbox text, the window size, the placement and display of the checkbox and OK
 * button, and a lifetime in seconds. The constructor fills every field with a default.
 * action_Serialize_Parse reads the settings from an XML file, and action_Serialize_Output writes
 * them in the same format. Each public property is a plain get/set over its private field, and
 * XmlSerializer maps these public read/write properties to elements by name, so renaming one
 * changes the element names the file must use.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace DorvoBex
{
//////////
    public class ValderioData
//////////
	{
        //////////
        string string_ImageToLoad;
        public string ImageToLoad
        {
            get
            { return string_ImageToLoad; }
            set
            { string_ImageToLoad = value; }
        }

        //////////
        string string_ProgramToExecute;
        /// <summary>
        /// File name only; Main joins it to AppPath with a backslash when it starts the program.
        /// </summary>
        public string ProgramToExecute
        {
            get
            { return string_ProgramToExecute; }
            set
            { string_ProgramToExecute = value; }
        }

        //////////
        string string_Registry_KeyValue_ForCheckbox;
        /// <summary>
        /// Name of the registry value whose content "0" means show the splash; Main creates it with
        /// 0 when it can't be read.
        /// </summary>
        public string Registry_KeyValue_ForCheckbox
        {
            get
            { return string_Registry_KeyValue_ForCheckbox; }
            set
            { string_Registry_KeyValue_ForCheckbox = value; }
        }

        //////////
        string string_Registry_Path;
        /// <summary>
        /// Subkey path under the base chosen by Registry_Base; Main opens it to read the flag and
        /// creates it if the read fails.
        /// </summary>
        public string Registry_Path
        {
            get
            { return string_Registry_Path; }
            set
            { string_Registry_Path = value; }
        }

        //////////
        string string_Registry_Base;
        /// <summary>
        /// Main compares this with CurrentUser, LocalMachine and Users, counting case.
        /// </summary>
        public string Registry_Base
        {
            get
            { return string_Registry_Base; }
            set
            { string_Registry_Base = value; }
        }

        //////////
        string string_Checkbox_Text;
        public string Checkbox_Text
        {
            get
            { return string_Checkbox_Text; }
            set
            { string_Checkbox_Text = value; }
        }

        //////////
        string string_AppPath;
        /// <summary>
        /// Folder of the launched program; Main finds configuration.txt through a separate registry
        /// lookup, not through this value.
        /// </summary>
        public string AppPath
        {
            get
            { return string_AppPath; }
            set
            { string_AppPath = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_SizeOfWindow_Width;
        public int SizeOfWindow_Width
        {
            get
            { return i_SizeOfWindow_Width; }
            set
            { i_SizeOfWindow_Width = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_SizeOfWindow_Height;
        public int SizeOfWindow_Height
        {
            get
            { return i_SizeOfWindow_Height; }
            set
            { i_SizeOfWindow_Height = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_Location_Checkbox_X;
        public int Location_Checkbox_X
        {
            get
            { return i_Location_Checkbox_X; }
            set
            { i_Location_Checkbox_X = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_Location_Checkbox_Y;
        public int Location_Checkbox_Y
        {
            get
            { return i_Location_Checkbox_Y; }
            set
            { i_Location_Checkbox_Y = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_Dimension_Checkbox_X;
        public int Dimension_Checkbox_X
        {
            get
            { return i_Dimension_Checkbox_X; }
            set
            { i_Dimension_Checkbox_X = value; }
        }
        /////////////////////////////////////////////////////////////////////
        int i_Dimension_Checkbox_Y;
        public int Dimension_Checkbox_Y
        {
            get
            { return i_Dimension_Checkbox_Y; }
            set
            { i_Dimension_Checkbox_Y = value; }
        }

        /////////////////////////////////////////////////////////////////////
        bool b_DisplayCheckBox;
        public bool DisplayCheckBox
        {
            get
            { return b_DisplayCheckBox; }
            set
            { b_DisplayCheckBox = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_Location_Button_OK_X;
        public int Location_Button_OK_X
        {
            get
            { return i_Location_Button_OK_X; }
            set
            { i_Location_Button_OK_X = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_Location_Button_OK_Y;
        public int Location_Button_OK_Y
        {
            get
            { return i_Location_Button_OK_Y; }
            set
            { i_Location_Button_OK_Y = value; }
        }

        /////////////////////////////////////////////////////////////////////
        bool b_DisplayButton_OK;
        public bool DisplayButton_OK
        {
            get
            { return b_DisplayButton_OK; }
            set
            { b_DisplayButton_OK = value; }
        }

        /////////////////////////////////////////////////////////////////////
        int i_SecondsToLive;
        public int SecondsToLive
        {
            get
            { return i_SecondsToLive; }
            set
            { i_SecondsToLive = value; }
        }

        /////////////////////////////////////////////////////////////////////
		public ValderioData()											//	Default constructor
		/////////////////////////////////////////////////////////////////////
		{
            string_ImageToLoad                  = "splash.jpg";
            string_ProgramToExecute             = "HP_BW.exe"; 
            string_Registry_KeyValue_ForCheckbox= "ManualMode";
            string_Registry_Path				= "SOFTWARE\\PelsaTor\\EvlaRia Manager Demo";
            // "c" matches none of the three base names Main accepts, so unless the file sets
            // Registry_Base, Main shows its invalid-key message and uses CurrentUser.
            string_Registry_Base				= "c";
            string_Checkbox_Text				= "Never Show Again";
            string_AppPath                      = "C:\\Program Files\\IXVEVO Broadband Wireless Tour";

            i_SizeOfWindow_Width                = 400;
            i_SizeOfWindow_Height               = 400;

            // Positions are derived once from the default 400x400 size: the checkbox at (125, 365)
            // and the OK button at (325, 365). Setting SizeOfWindow_Width or SizeOfWindow_Height
            // later, including from the file, doesn't move them.
            i_Location_Checkbox_X               = i_SizeOfWindow_Width - 275;
            i_Location_Checkbox_Y               = i_SizeOfWindow_Height - 35;

            i_Dimension_Checkbox_X              = 128;
            i_Dimension_Checkbox_Y              = 24;
            b_DisplayCheckBox                   = true;

            i_Location_Button_OK_X              = i_SizeOfWindow_Width - 75;
            i_Location_Button_OK_Y              = i_SizeOfWindow_Height - 35;
            b_DisplayButton_OK                  = true;

            i_SecondsToLive                     = 8;
		}	// end of constructor

        /////////////////////////////////////////////////////////////////////
		public static ValderioData action_Serialize_Parse( string stringPath )
		/////////////////////////////////////////////////////////////////////
		{
			// Starts from defaults so any failure still returns a usable object. XmlSerializer
			// also builds its result through this constructor, so elements absent from the file
			// keep their default values.
			ValderioData tempForReturn = new ValderioData();
			try
			{
                XmlSerializer valderioDataDeSerializer    = new XmlSerializer( typeof( ValderioData) );
				// FileMode.Open throws if the file doesn't exist; the catch below handles that and
				// the defaults are returned.
				using ( FileStream filestream_Config     = new FileStream( stringPath, FileMode.Open, FileAccess.Read ) )
				{
					tempForReturn                       = (ValderioData) valderioDataDeSerializer.Deserialize( filestream_Config );
				}
			} // end of try
			catch ( Exception ex )
			{
				string tempString = String.Format(
					"Attempt to parse {0} failed with exception {1}",
					stringPath, ex.ToString());
				// The failure is shown to the user but not rethrown, so callers get defaults with
				// no sign that parsing failed.
				MessageBox.Show( tempString, "Exception: Reading configuration file");
			} // end of catch
			return tempForReturn;
		}	// end of action_Serialize_Parse
		
		/////////////////////////////////////////////////////////////////////
		public static void action_Serialize_Output(
			string stringPath , ValderioData toSerialize )
		/////////////////////////////////////////////////////////////////////
		{
			try
			{
				XmlSerializer valderioDataSerializer	= new XmlSerializer(typeof( ValderioData) );
				// StreamWriter creates the file or overwrites an existing one; the XML it gets is
				// the format action_Serialize_Parse reads.
				StreamWriter streamWriter			= new StreamWriter( stringPath );
				valderioDataSerializer.Serialize(	streamWriter, toSerialize );
				streamWriter.Close();
			}
			catch ( Exception ex )
			{
				string tempString = String.Format("Attempt to serialize {0} failed with exception {1}",
					stringPath, ex.ToString());
				// Errors are shown in a message box and swallowed; the caller gets no indication
				// of failure.
				MessageBox.Show(tempString, "Exception: Creating configuration file");
			}
		}  // end of action_Serialize_Output

    } // end of class

} // end of namespace
