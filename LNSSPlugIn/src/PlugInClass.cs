/*
 * Adapts the shared AppPlugIn base to the IPlugin host interface for the LNSS plug-in. It supplies
 * the icon, the control, toolbar and context-menu actions, and three property tab pages. The
 * connection string and database type come from the CRMI database configuration, and SQL templates
 * come from an XML data file. Which actions appear depends on the inherited m_strItemId and
 * m_bLoading state. The constructor sets the file names and templates path that
 * GetSQLTemplateString later joins, and GetIcon stores the image index that Icon then reads.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Resources;

using CommInterface;
using ADODB;

using GarreNo;
using AppPlugin;

namespace LNSSPlugIn
{
	public class PlugInClass : AppPlugIn, IPlugin
	{
		/// <summary>
		/// Set to empty by the constructor and replaced only by GetIcon; while empty, Icon returns
		/// null instead of loading a resource.
		/// </summary>
		private string m_strImageIndex;

		Bitmap IPlugin.Icon
		{
			get
			{
				// Bitmap(Type, string) resolves the name against the namespace of PlugInClass, so
				// the index "add.ICO" loads the embedded resource "LNSSPlugIn.Icons.add.ICO".
				return (m_strImageIndex.Length > 0 ? new Bitmap(typeof(PlugInClass), "Icons." + m_strImageIndex) : null);
			} 
		}

		UserControl IPlugin.PluginControl
		{
			get
			{
				return this.GetPluginControl();
			}
		}
		
		// if we use multiple tab pages, we should return the number of tab pages here
		// because of plugIn support
		public override int TabPagesCount
		{
			get
			{
				return 3;
			}
		}
		
		/// <summary>
		/// A selected item whose id starts with "repPlugIn" gets Generate, Add filter and
		/// Properties; one starting with "filterPlugIn" gets Generate, Remove and Properties. A
		/// null or other id yields an empty collection. Generate is disabled while m_bLoading is
		/// set.
		/// </summary>
		ActionsCollection IPlugin.ContextMenuActions
		{
			get
			{
				ActionsCollection actionsCollection = new ActionsCollection();

				if((m_strItemId != null) && m_strItemId.StartsWith("repPlugIn"))
				{
					ActionItem actionItemGenerate = actionsCollection.Add("Generate", "Generate", false, new EventOnAction(this.EventOnAction_Generate));
					actionItemGenerate.Enabled = !m_bLoading;
					actionsCollection.Add("Add filter", "Add filter", true, new EventOnAction(this.EventOnAction_AddFilter));
					actionsCollection.Add("Properties", "Properties", false, new EventOnAction(this.EventOnAction_Properties));
				}
				if((m_strItemId != null) && m_strItemId.StartsWith("filterPlugIn"))
				{
					ActionItem actionItemGenerate = actionsCollection.Add("Generate", "Generate", false, new EventOnAction(this.EventOnAction_Generate));
					actionItemGenerate.Enabled = !m_bLoading;
					actionsCollection.Add("Remove", "Remove", true, new EventOnAction(this.EventOnAction_RemoveFilter));
					actionsCollection.Add("Properties", "Properties", true, new EventOnAction(this.EventOnAction_Properties));
				}

				return actionsCollection;
			}
		}

		/// <summary>
		/// Same item-id rules as the context menu, but each action also carries an embedded icon,
		/// and the third argument differs for some actions.
		/// </summary>
		ActionsCollection IPlugin.ToolbarActions
		{
			get
			{
				ActionsCollection actionsCollection = new ActionsCollection();

				if((m_strItemId != null) && m_strItemId.StartsWith("repPlugIn"))
				{
					ActionItem actionItemGenerate = actionsCollection.Add("Generate", "Generate", true, new Bitmap(typeof(PlugInClass), "Icons.maindb.ico"), new EventOnAction(this.EventOnAction_Generate));
					if(m_bLoading)
					{
						actionItemGenerate.Enabled = false;
					}
					actionsCollection.Add("Add filter", "Add filter", false, new Bitmap(typeof(PlugInClass), "Icons.add.ICO"), new EventOnAction(this.EventOnAction_AddFilter));
					actionsCollection.Add("Properties", "Properties", false, new Bitmap(typeof(PlugInClass), "Icons.operatii.ico"), new EventOnAction(this.EventOnAction_Properties));
				}
				if((m_strItemId != null) && m_strItemId.StartsWith("filterPlugIn"))
				{
					ActionItem actionItemGenerate = actionsCollection.Add("Generate", "Generate", true, new Bitmap(typeof(PlugInClass), "Icons.maindb.ico"), new EventOnAction(this.EventOnAction_Generate));
					if(m_bLoading)
					{
						actionItemGenerate.Enabled = false;
					}
					actionsCollection.Add("Remove", "Remove", false, new Bitmap(typeof(PlugInClass), "Icons.del.ico"), new EventOnAction(this.EventOnAction_RemoveFilter));
					actionsCollection.Add("Properties", "Properties", false, new Bitmap(typeof(PlugInClass), "Icons.operatii.ico"), new EventOnAction(this.EventOnAction_Properties));
				}

				return actionsCollection;
			}
		}

		#region AppPlugIn Overrides

		public override Bitmap GetIcon(string p_strImageIndex)
		{
			m_strImageIndex = p_strImageIndex;
			// Reads through the explicit interface property, so the index just stored decides
			// which resource is loaded.
			return ((IPlugin) this).Icon;
		}

		/// <summary>
		/// The file parameter is ignored and the string is looked up under a fixed key. On any
		/// exception the error is logged and null is returned, so callers must accept null.
		/// </summary>
		public override string GetConnectionString(string p_strConnectionStringFile)
		{
			// read the connection string from the database configuration
			string strConnectionString = null;
			
			try
			{
				CRMIMODULELib.IDbConfig crmiDbConfig	= new CRMIMODULELib.DbConfigClass();
				strConnectionString = crmiDbConfig.GetConnectionString("7C5B7940-3BC4-4888-A8E4-F948A163BD20");
			}
			catch(Exception e)
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "PlugInClass.GetConnectionString - An exception has occured: {0}", e.Message);
			}
			return strConnectionString;
		}

		#endregion
		
		public PlugInClass() : base()
		{
			m_strXMLFileName	= "\\pluginLNSSConfig.xml";
			m_strXMLFilter		= "\\pluginLNSSData.xml";

			// for needed files
			m_strTemplatesPath = "\\Plug-ins\\LNSS\\";

			// Keeps Icon's Length check from hitting null if Icon is read before GetIcon.
			m_strImageIndex = "";
		}

		void IPlugin.Initialize()
		{
			this.CreatePlugIns();
		}

		/// <summary>
		/// Joins the non-null, non-empty entries with " AND " into a one-element array; for example
		/// {"a=1", null, "", "b=2"} becomes {"a=1 AND b=2"}. Entries are used through ToString. If
		/// no entry qualifies, the single element is null.
		/// </summary>
		public override object[] GetCustomParamList(object[] p_list)
		{
			// this is used for the combined filter + SQL query string
			object[] newArray = new object[1];

			// first, we have to check which parameters are filled in
			string strParam	= null;

			for(int i = 0; i < p_list.Length; i++)
			{
				// we have parameter values
				if(strParam != null)
				{
					if(p_list[i] != null && p_list[i].ToString().Length > 0)
					{
						strParam += " AND " + p_list[i];
					}
				}
				else
				{
					if(p_list[i] != null && p_list[i].ToString().Length > 0)
					{
						strParam = p_list[i].ToString();
					}
				}				
			}
			newArray[0] = strParam;		

			return newArray;
		}

		public override string GetPropertyPageTitle()
		{
			return "LNSS Plugin Filter";
		}

		// needed for plugIn support
		// get the respective tab page depending on the tab page number
		public override IEntityPlugin GetTabPage(int p_tabPageNumber)
		{
			// Page numbers 0 to 2 match TabPagesCount of 3, and each call builds a new page.
			switch(p_tabPageNumber)
			{
				// general name description tab page
				case 0:
					return new TabGeneral();

				// period tab page content
				case 1:
					return new TabPeriod();

				// scan selection tab page content
				case 2:
					return new TabScanSelection();

				// none at all
				default:
					return null;
			}
		}


		//determine the data source (Access or SQL Server)
		public override bool GetIsAccess()
		{
			// A DataBaseType of 0 counts as Access and any other value does not. If the
			// configuration cannot be read, the method logs the error and falls back to Access.
			bool bIsAccess;
			try
			{
	
				CRMIMODULELib.IDbConfig crmiDbConfig	= new CRMIMODULELib.DbConfigClass();			 
				bIsAccess = (crmiDbConfig.DataBaseType == 0);

			}
			catch(Exception e)
			{
				bIsAccess = true;
				LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "PlugInClass.GetIsAccess - An exception has occured: {0}", e.Message);
			}
			return bIsAccess;
		}

		#region SQL Template String

		// get the SQL template string for the SQL view (lower window)
		public override string GetSQLTemplateString(string p_strToolID)
		{
			string strSQL	= null;

			try
			{
				// The template file path is the templates path joined with the filter file name
				// set in the constructor.
				reporterCRMI.Framework reporterFramework = new reporterCRMI.Framework();
				reporterFramework.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);

				reporterCRMI.FilterFramework lnssData = reporterFramework.LNSSData;			
				
				// Positions the data on this tool's entry, so the GetProperty calls below read
				// that tool's properties.
				lnssData.MoveToTool(p_strToolID);

				// non-access
				if(!this.GetIsAccess())
				{
					// try SQL string first
					strSQL = lnssData.GetProperty("sqlstring");
					// none? try Access string then!
					if(strSQL == null || strSQL.Length == 0)
					{
						// Non-Access databases prefer "sqlstring" and fall back to "accessstring"
						// only when it is null or empty.
						strSQL = lnssData.GetProperty("accessstring");
					}
				}	
				else
				{
					strSQL = lnssData.GetProperty("accessstring");
				}
			}
			catch(Exception e)
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "Error getting the sql template string: {0}", e.Message);
			}
			// Null when loading or reading the template threw, after the error has been logged.
			return strSQL;
		}

		#endregion
		
		
		#region IPlugin Member

		int IPlugin.OnRequest(IPlugin p_sender, string p_strRequest, object[] p_arrayParameters)
		{
			// The explicit interface member forwards unchanged to the base class OnRequest.
			return this.OnRequest(p_sender, p_strRequest, p_arrayParameters);
		}

		#endregion		
	}
}
