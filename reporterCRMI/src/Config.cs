/*
 * Loads application-wide settings once, in the static constructor, and keeps them in static fields
 * that GlobalConfig and other classes read. The ini XML file next to the executing assembly gives
 * the registry root path. Under HKLM, that root's Config subkey supplies the data folder, log
 * folder and debug flag, and the root key itself supplies the build. The General folder and module
 * strings paths are derived from the data folder, and then logging is initialized. Any failure is
 * shown in a message box, and every field not yet set keeps its default.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using GarreNo;
using Microsoft.Win32;

namespace reporterCRMI
{
    /// <summary>
    /// Summary description for Config.
    /// </summary>
    public class Config
    {
        static Config() 
        {
            
            try {
               
                // Static field initializers run before this body, so CrmiiniFilePath already holds
                // its relative name when the full path is built below.
                HomeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                
                CrmiiniFilePath = HomeFolder + CrmiiniFilePath;
                XmlDocument doc = new XmlDocument();
                doc.Load( CrmiiniFilePath );

                XmlNode node = doc.SelectSingleNode("Initialization/Registry/Regroot");
                RegistryHome = node.Attributes["path"].InnerText;
                RegistryConfig = RegistryHome + "Config";

                RegistryKey reg = Registry.LocalMachine.OpenSubKey(RegistryConfig);
                
                DataFolder = reg.GetValue("DataDir").ToString() ;
                DebugFolder = reg.GetValue("LogDir").ToString();
                // Only a registry value of exactly 1 enables debug; any other number turns it off.
                if (1 == Convert.ToInt32(reg.GetValue("Debug")))
                    Debug = true;
                else
                    Debug = false;
                reg.Close();

                reg = Registry.LocalMachine.OpenSubKey(RegistryHome);
                Build = reg.GetValue("Build").ToString();
                reg.Close();
                

                GeneralFolder = DataFolder + @"\General";
                ModuleStringsFile = GeneralFolder + @"\modulestrings.xml";

                //Initialize loggin
                LANDETROLog.InitializeLogging();
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception raised when initialiazing application: " + ex.Message);
            }
        }

        public string DataPath
        {
            get
            {
                return DataFolder;
            }
        }
        public static string DataFolder = null;

        public static string DebugFolder = null;

        public static bool Debug = false;

        public static string Build;

        public static string GeneralFolder = null;
        public static string HomeFolder;
        public static string CrmiiniFilePath = @"\crmiini.xml";
        public static string RegistryHome;
        public static string RegistryConfig;
        public static string ModuleStringsFile;
    }
}
