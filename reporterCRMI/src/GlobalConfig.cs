/*
 * Exposes the settings loaded by Config through instance properties and builds full paths for a
 * fixed set of configuration and storage files under the data folder. The Last...WriteTime
 * properties return each file's last write time as ticks, so callers can compare two readings as
 * plain numbers to see whether a file changed. The constructor logs its entry, any exception and
 * its exit.
 */
using System;
using System.IO;


using GarreNo;


namespace reporterCRMI
{
    /// <summary>
    /// Summary description for GlobalConfig.
    /// </summary>
    public class GlobalConfig
    {

        /// <summary>
        /// Each name starts with a backslash and stays a relative name until the constructor
        /// prefixes the data folder.
        /// </summary>
        protected string rulesFile = @"\toolcfg_rules.xml";
        protected string foldersFile = @"\toolcfg_folders.xml";
        protected string alertingOptionsFile = @"\toolcfg_alertingoptions.xml";
        protected string defaultOptionsFile = @"\toolcfg_confdefaults.xml";
        protected string licensingFile = @"\toolcfg_licensing.xml";
        protected string loggingOptionsFile = @"\toolcfg_logging.xml";
        protected string monitoringOptionsFile = @"\toolcfg_monitoringoptions.xml";
        protected string storageFile = @"\nsm.dta";
        protected string usersGroupsFile = @"\toolcfg_usersandgroups.xml";
        protected string remoteMonitoringOptionsFile = @"\toolcfg_remotemonitoringoptions.xml";


        /// <summary>
        /// These properties forward to Config's static fields, so every instance sees the same
        /// values.
        /// </summary>
        public bool Debug
        {
            get
            {
                return Config.Debug;
            }
        }
        public string HomeFolder
        {
            get
            {
                return Config.HomeFolder;
            }
        }
        public string DataFolder
        {
            get
            {
                return Config.DataFolder;
            }
        }
        public string DebugFolder
        {
            get
            {
                return Config.DebugFolder;
            }
        }
        public string GeneralFolder
        {
            get
            {
                return Config.GeneralFolder;
            }
        }
        public string RegistryHome
        {
            get
            {
                return Config.RegistryHome;
            }
        }
        public string RegistryConfig
        {
            get
            {
                return Config.RegistryConfig;
            }
        }
       
        public long LastRulesWriteTime
        {
            get
            {
                // Ticks count 100-nanosecond intervals, so a larger value means a later write.
                return File.GetLastWriteTime(rulesFile).Ticks;
            }
        }
        public long LastFoldersWriteTime
        {
            get
            {
                return File.GetLastWriteTime(foldersFile).Ticks;
            }
        }
        public long LastAlertingOptionsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(alertingOptionsFile).Ticks;
            }
        }
        public long LastDefaultOptionsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(defaultOptionsFile).Ticks;
            }
        }
        public long LastUsersGroupsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(usersGroupsFile).Ticks;
            }
        }
        public long LastLicensingWriteTime
        {
            get
            {
                return File.GetLastWriteTime(licensingFile).Ticks;   
            }
        }
        public long LastLoggingOptionsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(loggingOptionsFile).Ticks;
            }
        }
        public long LastMonitoringOptionsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(monitoringOptionsFile).Ticks;
            }
        }
        public long LastRemoteMonitoringOptionsWriteTime
        {
            get
            {
                return File.GetLastWriteTime(remoteMonitoringOptionsFile).Ticks;
            }
        }
        public long LastStorageWriteTime
        {
            get
            {
                return File.GetLastWriteTime(storageFile).Ticks;
            }
        }
        public string BuildNumber
        {
            get
            {
                return Config.Build;
            }
        }

        public GlobalConfig()
        {
            try
            {
                // If Config has not yet been initialized, reading Config.DataFolder runs its
                // static constructor first, which initializes logging before the LogEntry call
                // below.
                rulesFile = Config.DataFolder + rulesFile;
                LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, "Entered GlobalConfig constructor");
                // If Config failed to set the data folder, it is null, and C# concatenation treats
                // null as empty, so each path stays the bare relative name.
                foldersFile = Config.DataFolder + foldersFile;
                alertingOptionsFile = Config.DataFolder + alertingOptionsFile;
                defaultOptionsFile = Config.DataFolder + defaultOptionsFile;
                licensingFile = Config.DataFolder + licensingFile;
                loggingOptionsFile = Config.DataFolder + loggingOptionsFile;
                monitoringOptionsFile = Config.DataFolder + monitoringOptionsFile;
                storageFile = Config.DataFolder + storageFile;
                usersGroupsFile = Config.DataFolder + usersGroupsFile;
                remoteMonitoringOptionsFile = Config.DataFolder + remoteMonitoringOptionsFile;

            }
            catch(Exception ex)
            {
                // Paths not reached before the exception keep their relative names.
                LANDETROLog.LogEntry( LANDETROLogType.gfilogError, "Exception caught in GlobalConfig constructor: " + ex.Message);
            }

            // This sits after the try block, so it is logged whether or not the path setup threw.
            LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, "Exiting GlobalConfig constructor");
        }
    }
}
