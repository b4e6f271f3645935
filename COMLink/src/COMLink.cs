/*
 * Exposes a COM object that walks the scheduled report entries loaded from the scheduler config
 * file, reads and writes their properties, and carries out three string commands.
 * MoveFirstScheduledScan loads the settings on first use and positions a cursor;
 * MoveNextScheduledScan, GetValue, GetDateValue, SetDateValue and SaveSettings all work on that
 * one cursor. GenerateReport runs ThreadClass.DoThread on a worker thread and waits for it.
 * DoThread loads the application's plug-in DLL, asks the plug-in to generate the report, and for
 * one-time reports calls back into SendMessage to remove the entry and flag the UI.
 */
using System;

using reporterCRMI;
using System.Runtime.InteropServices;
using GarreNo;

namespace COMLink
{
	[GuidAttribute("513BB384-A65E-4c18-B972-4760F0922B3F")]
	public class COMLink : ICOMLink
	{
		/// <summary>
		/// The same name goes to SetXMLFileName when loading and to SaveConfigFile when saving, so
		/// both use one file; ThreadClass keeps its own copy of it.
		/// </summary>
		private const string m_strConfigFile = "\\toolcfg_scheduler.xml";
		/// <summary>
		/// Null until MoveFirstScheduledScan or Reload loads it; while it is null, the ICOMLink
		/// getters return null or 0 and the setters do nothing.
		/// </summary>
		private ScheduleSettings m_schedSettings;
		
		
		public COMLink()
		{
			m_schedSettings = null;

			//Logging settings
			LANDETROLog.InitializeLogging();
		}

		private void GenerateReport(string p_strApp, string p_strCategory, string p_strReport)
		{
			// ThreadClass gets this same settings object and this COMLink, so a MoveToReport it
			// makes stays in effect afterwards, and its RemoveReport and UpdateUI messages
			// re-enter this instance.
			ThreadClass threadClass = new ThreadClass(p_strApp, p_strCategory, p_strReport, m_schedSettings, this);
			System.Threading.Thread thread = new System.Threading.Thread(delegate()
			{
				// an exception left on this thread would end the service's process
				try { threadClass.DoThread(); }
				catch(Exception exc) { LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "COMLink.GenerateReport - An exception has occured: {0}", exc.Message); }
			});
			thread.Start();
			thread.Join(); // one generation at a time: they share the settings' cursor, and Windows Forms is not for two threads
		}

		/// <summary>
		/// Finds the application tool by name, then removes the report's filter from that tool's
		/// filter file. It then drops the report from the schedule and saves the config file. The
		/// reportid is read at the cursor's current position, which DoThread has moved to this
		/// report.
		/// </summary>
		private void RemoveReport(string p_strApp, string p_strCategory, string p_strReport)
		{
         Framework FX = new Framework();
			FxTool tool = FX.MainTool.GetFirstChildTool();
			tool = tool.FindTool(p_strApp);
			FxTool reportTool = null;
			if (tool != null)
			{
				reportTool = tool.GetFirstChildTool() ;
			}
			else
			{
				return;
			}

			string strFiltFile;
			strFiltFile = reportTool.GetProperty("filterFile");

			// With no filter file, filter cleanup is skipped but the schedule entry is still
			// removed.
			if (null != strFiltFile && 0 < strFiltFile.Length)  
			{
				FX.SetXMLFileName(strFiltFile);
				FilterFramework filtFramework;
				filtFramework = FX.LNSSData;
				// The id is built as in DoThread's plugin.m_strItemId: reportid "7" and report
				// "R1" give "filterPlugIn7R1".
				filtFramework.MoveToTool("filterPlugIn" + m_schedSettings.GetProperty("reportid") + p_strReport);
				filtFramework.RemoveFilter("filterPlugIn" + m_schedSettings.GetProperty("reportid") + p_strReport);
				filtFramework.SaveFilters(strFiltFile); 
			}



			m_schedSettings.RemoveReport(p_strReport);
			
			m_schedSettings.SaveConfigFile(m_strConfigFile);
		}

		/// <summary>
		/// Sets UpdateScheduled to 1 under the writable HKLM key Config.RegistryConfig; any
		/// failure, such as a missing key or denied access, is swallowed, so the flag is simply not
		/// set.
		/// </summary>
		private void UpdateUI()
		{
			try
			{
				Microsoft.Win32.RegistryKey key;
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Config.RegistryConfig, true);

				key.SetValue("UpdateScheduled", 1);
			}
			catch(Exception)
			{}
		}

		// ICOMLink functions
		public string MoveFirstScheduledScan()
		{
			// Only the first call loads; after that the cached settings are reused, and changes on
			// disk are seen only after Reload.
			if (null == m_schedSettings)
			{
            Framework FX = new Framework();
				FX.SetXMLFileName(m_strConfigFile);
				m_schedSettings = FX.ScheduleReports;
			}

			if (null == m_schedSettings)
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "Failed to get Settings");
				return null;
			}

			// Null is also returned for an empty schedule, so a caller looping until null runs
			// zero times.
			if (!m_schedSettings.MoveFirstReport())
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "Move first value failed");
				return null;
			}
			
			string strResult;
			strResult = m_schedSettings.GetProperty("id");

			return strResult;
		}

		public string MoveNextScheduledScan()
		{
			if (null == m_schedSettings)
			{
				return null;
			}

			// Null marks the end of the list as well as the not-loaded case.
			if (!m_schedSettings.MoveNextReport())
			{
				return null;
			}

			return m_schedSettings.GetProperty("id");
		}

		public string GetValue(string strProperty)
		{
			if (null == m_schedSettings)
			{
				return null;
			}
			
			return m_schedSettings.GetProperty(strProperty);
		}

		public void SendMessage(string strMessage, string strApplication, string strCategory, string strReport)
		{
			if (strMessage.Equals("GenerateReport"))
			{
				GenerateReport(strApplication, strCategory, strReport);
			}

			if (strMessage.Equals("RemoveReport"))
			{
				RemoveReport(strApplication, strCategory, strReport);
			}

			if (strMessage.Equals("UpdateUI"))
			{
				UpdateUI();
			}
		}


		public void SaveSettings()
		{
			if (null == m_schedSettings)
			{
				return;
			}
			
			m_schedSettings.SaveConfigFile(m_strConfigFile);
		}

		/// <summary>
		/// Returns the stored date as an OLE Automation double; a missing or empty value gives 0,
		/// the same as unloaded settings.
		/// </summary>
		public double GetDateValue(string strProperty)
		{
			if (null == m_schedSettings)
			{
				return 0.0;
			}

			System.Globalization.CultureInfo dtfi = new System.Globalization.CultureInfo("en-US");
			System.Globalization.DateTimeFormatInfo datePattern = new System.Globalization.DateTimeFormatInfo();

			datePattern.DateSeparator = "/";
			datePattern.ShortDatePattern = "MM/dd/yyyy";
			datePattern.LongDatePattern = "dddd, MMMM dd, yyyy";
			datePattern.TimeSeparator = ":";
			datePattern.LongTimePattern = "h:mm:ss tt";

			string strResult = m_schedSettings.GetProperty(strProperty);
			if (null != strResult && 0 < strResult.Length)
			{
				// Parsed with the en-US culture, month before day, matching how SetDateValue
				// writes it.
				return Convert.ToDateTime(strResult, dtfi).ToOADate();
			}

			return 0;
		}

		public void SetDateValue(string strProperty, double dblNewDate)
		{
			if (null == m_schedSettings)
			{
				return;
			}

			System.Globalization.CultureInfo dtfi = new System.Globalization.CultureInfo("en-US");
			System.Globalization.DateTimeFormatInfo datePattern = new System.Globalization.DateTimeFormatInfo();

			datePattern.DateSeparator = "/";
			datePattern.ShortDatePattern = "MM/dd/yyyy";
			datePattern.LongDatePattern = "dddd, MMMM dd, yyyy";
			datePattern.TimeSeparator = ":";
			datePattern.LongTimePattern = "h:mm:ss tt";

			System.DateTime dtNewDate = System.DateTime.FromOADate(dblNewDate);
			
			// Changes only the in-memory settings; SaveSettings writes them to the file.
			m_schedSettings.SetProperty(strProperty, dtNewDate.ToString(dtfi));
		}

		/// <summary>
		/// Replaces the settings object, so any cursor position is lost and a scan must restart
		/// with MoveFirstScheduledScan.
		/// </summary>
		public void Reload()
		{
         Framework FX = new Framework();
			FX.SetXMLFileName(m_strConfigFile);
			m_schedSettings = FX.ScheduleReports;
		}

	}

	/// <summary>
	/// Carries one generation request's arguments, the shared settings and the calling COMLink onto
	/// the worker thread.
	/// </summary>
	public class ThreadClass
	{
		#region Members
		private const string m_strConfigFile = "\\toolcfg_scheduler.xml";
		private string m_strApp;
		private string m_strCategory;
		private string m_strReport;
		private COMLink m_COMLink;
		private ScheduleSettings m_schedSettings;

		#endregion

		public ThreadClass(string p_strApp, string p_strCategory, string p_strReport, ScheduleSettings p_schedSettings, COMLink p_COMLink)
		{
			m_strApp = p_strApp;
			m_strCategory = p_strCategory;
			m_strReport = p_strReport;
			m_schedSettings = p_schedSettings;
			m_COMLink = p_COMLink;
		}
		/// <summary>
		/// Scans the application's child tools for the first one whose id starts with "appPlugIn".
		/// It loads that tool's DLL and runs each public, non-abstract type implementing
		/// CommInterface.IPlugin (matched ignoring case). An unknown application returns without
		/// logging.
		/// </summary>
		public void DoThread()
		{
         Framework FX = new Framework();
			FxTool tool = FX.MainTool.GetFirstChildTool();
			tool = tool.FindTool(m_strApp);
			FxTool reportTool = null;
			if (tool != null)
			{
				reportTool = tool.GetFirstChildTool() ;
			}
			else
			{
				return;
			}
			while(reportTool != null)
			{
				string strId;
				strId = reportTool.GetProperty("id");
				if (strId.StartsWith("appPlugIn") == true)
				{
					string strDll;
					strDll = reportTool.GetProperty("dll");
					
					System.Reflection.Assembly assem = System.Reflection.Assembly.LoadFrom(strDll);

					bool done = false;
    
					// Walk through each type in the assembly looking for our plug-in type
					foreach (Type type in assem.GetTypes())
					{
						// attempt to filter out items that do not match our interface
						// note: to be more liberal about the types of DLLs that we will
						// successfully load, skip the next two statements. We can then test
						// each item as we do now
                        if (type.IsPublic && !type.IsAbstract)
						{
							Type ipluginType = type.GetInterface("CommInterface.IPlugin", true);
							if (ipluginType != null)
							{
								AppPlugin.AppPlugIn plugin;
								// A matching type that is not an AppPlugin.AppPlugIn makes this
								// cast throw; the catch in GenerateReport logs it.
								plugin = (AppPlugin.AppPlugIn)System.Activator.CreateInstance(assem.GetType(type.ToString()));
								if (plugin != null)
								{
									string[] strDynArray;
									strDynArray = new string[3];
									strDynArray[0] = m_strReport;
									strDynArray[1] = m_strConfigFile;
									// Positions the shared cursor so that reportname, reportid and
									// onetime below are read from this report.
									m_schedSettings.MoveToReport(m_strReport);
									strDynArray[2] = m_schedSettings.GetProperty("reportname");

									plugin.m_strItemId = "filterPlugIn" + m_schedSettings.GetProperty("reportid") + m_strReport;

									// The arguments are the report id, the config file name and
									// the report's display name.
									plugin.OnRequest(null, "GenerateScheduledRaport", strDynArray);
									done = true;
									
									// When onetime is "1", the entry is removed while
									// GenerateReport is still waiting in Join.
									if (m_schedSettings.GetProperty("onetime").Equals("1"))
									{
										m_COMLink.SendMessage("RemoveReport", m_strApp, m_strCategory, m_strReport);
										m_COMLink.SendMessage("UpdateUI", null, null, null);
										
									}
								}
							}
						}
					}
					assem = null;

					if (!done)
					{
						LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "Failed to load the pluginId {0}", m_strReport);
					}
					// Only the first appPlugIn child is tried, whether or not a plug-in was found
					// in it.
					break;
						
				}
				reportTool = tool.GetNextChildTool();
			}

		}
	}

}
