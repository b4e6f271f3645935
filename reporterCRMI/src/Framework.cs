/*
 * Loads one XML configuration document and hands out wrapper objects for its sections. Each
 * wrapper is built the first time it is asked for and then reused. The constructor reads
 * frameConfig.xml from Config.DataFolder. SetXMLFileName switches to another file in that folder,
 * rereads it and drops every cached wrapper, so any wrapper obtained afterwards belongs to the new
 * document.
 */
using System;
using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for Framework.
	/// </summary>
	public class Framework
	{
		protected XmlDocument doc;
		/// <summary>
		/// A file name relative to Config.DataFolder, starting with its own separator; LoadFile
		/// replaces it with the full path.
		/// </summary>
		protected string frameFile = @"\frameConfig.xml";

		protected FxTool mainTool = null;
		protected FxMenu mainMenu = null;

        protected FilterFramework m_lnssData = null;
        protected FilterQuery m_lnssFilterQuery = null;
        protected ScheduleSettings m_scheduleSettings = null;
        protected ScheduleSettings m_scheduleReports = null;

		public FxTool MainTool
		{
			get
			{
				if ( mainTool == null)
				{
					// If the section is missing, SelectSingleNode returns null and the wrapper is
					// built with a null node.
					XmlNode node = doc.SelectSingleNode("Configuration/ToolsTree");
					mainTool = new FxTool(node);
				}
				return mainTool;
			}
		}
		public FxMenu MainMenu
		{
			get
			{
				if ( mainMenu == null)
				{
					XmlNode node = doc.SelectSingleNode("Configuration/MainMenuConfig");
					mainMenu = new FxMenu(node);
				}
				return mainMenu;
			}
		}
        
		public ScheduleSettings ScheduleSettings
		{
			get
			{
				if ( m_scheduleSettings == null)
				{
					XmlNode node = doc.SelectSingleNode("Configuration/Settings/Default");
					m_scheduleSettings = new ScheduleSettings(node, doc);
				}
				return m_scheduleSettings;
			}
		}
		public ScheduleSettings ScheduleReports
		{
			get
			{
				if ( m_scheduleReports == null)
				{
					XmlNode node = doc.SelectSingleNode("Configuration/Reports");
					m_scheduleReports = new ScheduleSettings(node, doc);
				}
				return m_scheduleReports;
			}
		}

        public FilterFramework LNSSData
        {
            get
            {
                if ( m_lnssData == null)
                {
                    XmlNode node = doc.SelectSingleNode("Configuration/Tools");
                    m_lnssData = new FilterFramework(node, doc);
                }
                return m_lnssData;
            }
        }
        public FilterQuery LNSSFilterQuery
        {
            get
            {
                if ( m_lnssFilterQuery == null)
                {
                    // This path starts at "Queries" rather than "Configuration", so it matches
                    // only a file whose root element is Queries.
                    XmlNode node = doc.SelectSingleNode("Queries");
                    m_lnssFilterQuery = new FilterQuery(node);
                }
                return m_lnssFilterQuery;
            }
        }
        // Avoid to read several configuration
        public void SetXMLFileName(string p_strFileName)
        {
            // The name must be set before LoadFile, because LoadFile prefixes it with the data
            // folder.
            this.frameFile = p_strFileName;
            this.LoadFile();
            
        }
		/// <summary>
		/// Every instance reads frameConfig.xml first; a caller that wants another file pays for a
		/// second load through SetXMLFileName.
		/// </summary>
		public Framework()
		{
               doc = null;
            this.LoadFile();
        }
        private void LoadFile()
        {
            // The cached wrappers hold nodes of the previous document, so they are cleared before
            // the new file is read.
            mainMenu = null;
            mainTool = null;
            m_lnssData = null;
            m_lnssFilterQuery = null;
            m_scheduleSettings = null;
            m_scheduleReports = null;
            try
            {
                // Plain concatenation, not Path.Combine: "\\toolcfg_scheduler.xml" yields
                // DataFolder followed by that name.
                frameFile = Config.DataFolder + frameFile;
                doc = new XmlDocument();
                doc.Load( frameFile );
            }
            catch(Exception ex)
            {
                // The error is logged but not rethrown; if Load itself fails, doc is left as an
                // empty document and every section lookup returns null.
                GarreNo.LANDETROLog.LogEntry( GarreNo.LANDETROLogType.gfilogError, "reporterCRMI.LoadFile - An exception has occured: {0}", ex.Message);
            }
        }
    }
}
