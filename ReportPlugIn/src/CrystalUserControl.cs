/*
 * Shows a Crystal Reports document in a Windows Forms control and feeds the report and its
 * subreports from ADO recordsets that share one connection. It can then export the filled report
 * to a folder, to an email attachment, or to both, using schedule settings read from an XML file.
 * LoadReport does all of this in one pass: it closes the previous run's recordsets and connection,
 * opens the main recordset in slot 0, and opens one recordset per subreport. GetSQLForSubReport
 * gets each subreport's SQL by calling the plugin's OnRequest, which is expected to write the
 * template back through SetSQLString. ExecuteAsyncCall stores its arguments in static fields and
 * posts DoReport to the control's thread, so the arguments of the most recent call are the ones
 * used.
 */
using System;
using System.IO;

using GarreNo;
using reporterCRMI;
using CrystalDecisions.Shared;
using CommInterface;
using System.Windows.Forms;
using System.Web;

namespace ReportPlugIn
{
	/// <summary>
	/// Summary description for CrystalUserControl.
	/// </summary>
	public class CrystalUserControl : System.Windows.Forms.UserControl
	{
		#region Local
		/// <summary>
		/// Docked to fill the control; LoadReport detaches it before reloading and later makes
		/// reportDocument its source.
		/// </summary>
		private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer;
		/// <summary>
		/// One document object is reused across LoadReport calls: it is closed and then loaded from
		/// the new file each time.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument reportDocument;

		/// <summary>
		/// Fixed pool of 50 recordsets created by the constructor. Slot 0 feeds the main report and
		/// the following slots feed subreports in the order they are found, so at most 49
		/// subreports get their own recordset.
		/// </summary>
		protected ADODB.RecordsetClass[] m_rsArray;
		/// <summary>
		/// Connection shared by every recordset of the current report; LoadReport closes it and
		/// creates a new one on each run.
		/// </summary>
		protected ADODB.Connection m_Conn = null;
		/// <summary>
		/// Number of leading slots of m_rsArray in use; the finalizer and the next LoadReport close
		/// only these slots.
		/// </summary>
		protected int m_nRSCount = 0;

		protected IFramework m_Framework;

		/// <summary>
		/// GetSQLForSubReport clears this before asking the plugin for a template and reads it
		/// afterwards; SetSQLString fills it in between.
		/// </summary>
		protected string m_strSQLTemplate;

		/// <summary>
		/// These static fields carry ExecuteAsyncCall's arguments to DoReport, because
		/// MethodInvoker takes no parameters; they are shared by every instance.
		/// </summary>
		private static string m_strFileName;
		private static string m_strConnectionString;
		private static CrystalUserControl test;
		private static object[] m_listParams;

		#endregion

		#region Constructor, Destructor

		public CrystalUserControl(IFramework p_Framework)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_Framework = p_Framework;

			// Recordsets are created up front so LoadReport can reopen slots by index without
			// allocating.
			m_rsArray = new ADODB.RecordsetClass[50];
			for(int i=0;i<50;i++)
				m_rsArray[i] = new ADODB.RecordsetClass();

		}

		~CrystalUserControl()
		{
			// Each in-use recordset is closed inside its own try, so one failure does not stop the
			// others from being closed.
			for(int i=0;i<m_nRSCount;i++)
			{
				try
				{
					if(m_rsArray[i] != null)
						m_rsArray[i].Close();
				}
				catch(Exception)
				{
				}
			}

			try
			{
				// the connection may be closed already, and nothing may be thrown on the finalizer's thread
				if(m_Conn != null)
					m_Conn.Close();
			}
			catch(Exception)
			{
			}

			reportDocument.Close();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Logon
		//
		//Logon API (ConnectionInfo or TableLogOnInfo)
		// 
		private bool ApplyLogon(CrystalDecisions.CrystalReports.Engine.ReportDocument cr, ConnectionInfo ci)
		{
			// Sets ci on every table of cr and tests each table's connection. It returns false at
			// the first table that fails, leaving the tables already processed with the new logon.
			TableLogOnInfo Info;

			foreach(CrystalDecisions.CrystalReports.Engine.Table tbl in cr.Database.Tables)
			{
				Info =	tbl.LogOnInfo;
				Info.ConnectionInfo = ci;
				tbl.ApplyLogOnInfo(Info);

				//verify connectivity
				if (tbl.TestConnectivity())
				{
					//strip off the userid.dbowner from the location
					if(tbl.Location.IndexOf(".")> 0)
					{
						// Keeps only the text after the last dot, e.g. "dbo.Orders" becomes
						// "Orders" and "a.b.Orders" also becomes "Orders". A location whose only
						// dot is at index 0 is left unchanged.
						tbl.Location = tbl.Location.Substring(tbl.Location.LastIndexOf(".")+1);
					}
				}
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// Builds one ConnectionInfo and applies it to the main report and then to each subreport,
		/// returning false as soon as any table fails its connectivity test.
		/// </summary>
		private bool Logon(CrystalDecisions.CrystalReports.Engine.ReportDocument cr, string server, string db, string id, string pass)
		{
			ConnectionInfo connectionInfo = new ConnectionInfo();
			connectionInfo.ServerName = server;
			connectionInfo.DatabaseName = db;
			connectionInfo.UserID = id;
			connectionInfo.Password = pass;

			if(! ApplyLogon(cr, connectionInfo)) //main report
				return false;

			//loop thru the reportobjects of the mainreport and apply the logon to any 
			//subreports
			foreach(CrystalDecisions.CrystalReports.Engine.ReportObject reportObject in cr.ReportDefinition.ReportObjects)
			{
				if(reportObject.Kind == CrystalDecisions.Shared.ReportObjectKind.SubreportObject)
				{
					CrystalDecisions.CrystalReports.Engine.SubreportObject subReport = (CrystalDecisions.CrystalReports.Engine.SubreportObject)reportObject;
					if(! ApplyLogon(cr.OpenSubreport(subReport.SubreportName), connectionInfo))
						return false;
				}
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Finds the subreport's entry in the XML report list and returns its SQL template with the
		/// condition placeholders filled in. It returns null when no entry matches or the entry has
		/// no id, and LoadReport then leaves that subreport's data source unchanged.
		/// </summary>
		private string GetSQLForSubReport(string p_strSubreport, string p_strCondition, string p_strTemplatePath, string p_strXMLFileName, string p_strFilter, IPlugin p_Plugin)
		{
			// Drops anything after the first ".rpt", e.g. "Sales.rpt#1" becomes "Sales.rpt", so
			// the path can match the reportFile property.
			int index = p_strSubreport.IndexOf(".rpt");
			
			if(index != -1)
			{
				p_strSubreport = p_strSubreport.Remove(index+4, p_strSubreport.Length - (index+4));
			}
			
			string ret = null;
			reporterCRMI.Config config = new Config();
			string myPath = config.DataPath+p_strTemplatePath;
			Framework framework = new Framework();
			framework.SetXMLFileName(p_strTemplatePath+p_strXMLFileName);
			FxTool root = framework.MainTool;
			FxTool report = root.GetFirstChildTool();
			
			// Walks the main tool's children until one whose reportFile exactly equals the trimmed
			// path is found, or the children run out.
			while(report != null && report.GetProperty("reportFile") != p_strSubreport)
			{
				report = root.GetNextChildTool();
			}

			if(report != null)
			{
				string id = report.GetProperty("id");

				if(id != null && id.Length > 0)
				{
					// The plugin is expected to call SetSQLString during OnRequest. Clearing the
					// field first means that if no callback happens, an empty string is returned
					// instead of an earlier subreport's template.
					m_strSQLTemplate = "";
					p_Plugin.OnRequest(null, "RetreiveSQLTemplate", id);
					ret = m_strSQLTemplate;

					if(p_strCondition != null && p_strCondition.Length > 0)
					{
						// With condition "Id = 5", "[%wherecondition]" becomes " WHERE Id = 5" and
						// "[%andcondition]" becomes "Id = 5 AND "; with no condition, both
						// placeholders are removed.
						string exp1 = " WHERE "+p_strCondition;
						string exp2 = p_strCondition+" AND ";
						ret = ret.Replace("[%wherecondition]", exp1);
						ret = ret.Replace("[%andcondition]", exp2);
					}
					else
					{
						ret = ret.Replace("[%wherecondition]", "");
						ret = ret.Replace("[%andcondition]", "");
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// list[0] is an object[] holding the main SQL and the subreport condition, list[1] and
		/// list[2] are the template path and XML file name, list[4] is the IPlugin, list[5] holds
		/// name/value parameter pairs, and list[6] holds the export settings. Only EngineException
		/// is caught at this level.
		/// </summary>
		public void LoadReport(string p_strFileName, string p_strConnectionString, params object[] list)
		{
			try
			{
				// The viewer is detached before the document it shows is closed and reloaded.
				crystalReportViewer.ReportSource = null;

				LANDETROLog.InitializeLogging();
				LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, "CrystalUserControl.LoadReport << ");
				if( list[0].ToString() != null &&list[0].ToString().Length > 0)
				{
					for(int i=0;i<m_nRSCount;i++)
					{
						try
						{
							if(m_rsArray[i] != null)
								m_rsArray[i].Close();
						}
						catch(Exception e)
						{
							LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, e.Message );
						}
					}

					try
					{
						if(m_Conn != null)
							m_Conn.Close();
					}
					catch(Exception e)
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, e.Message );
					}

					// The count is reset before reloading, so the slots are reused starting from
					// 0.
					m_nRSCount = 0;
					reportDocument.Close();
					reportDocument.Dispose();
					reportDocument.Load(p_strFileName);
					m_Conn = new ADODB.ConnectionClass();

					try
					{
						// A failed open is only logged; the failure then shows up when the main
						// recordset is opened on this connection.
						m_Conn.Open(p_strConnectionString, "", "", 0);
					}
					catch(Exception e)
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogError, e.Message );
					}
								
					object[] reportParams;					
					reportParams = (object[])list[0];

					try
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, reportParams[0].ToString());
						// The postfix increment puts the main recordset in slot 0 and raises the
						// count to 1 before Open runs, so even a failed slot is counted for
						// cleanup. On a COM error the message is shown and the report is left
						// unbound.
						m_rsArray[m_nRSCount++].Open(reportParams[0].ToString(), m_Conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockOptimistic, 1);
					}
					catch(System.Runtime.InteropServices.COMException ex)
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogError, "Error opening recordset === {0}", ex.Message);
						MessageBox.Show(ex.Message);
						return;
					}

					//Setting subreports
					foreach(CrystalDecisions.CrystalReports.Engine.ReportObject reportObject in reportDocument.ReportDefinition.ReportObjects)
					{
						if(reportObject.Kind == CrystalDecisions.Shared.ReportObjectKind.SubreportObject)
						{
							CrystalDecisions.CrystalReports.Engine.SubreportObject subReport = (CrystalDecisions.CrystalReports.Engine.SubreportObject)reportObject;
							CrystalDecisions.CrystalReports.Engine.ReportDocument subRepDoc = reportDocument.OpenSubreport(subReport.SubreportName);

							// reportParams[1] is used as the WHERE/AND condition for every
							// subreport's template.
							string sql = GetSQLForSubReport(subRepDoc.FilePath, reportParams[1].ToString(), list[1].ToString(), list[2].ToString(), list[3].ToString(), (IPlugin)list[4]);

							if(sql != null)
							{
								LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, sql);
				
								//Open sub report recordset
								try
								{
									// The count is raised only after both Open and SetDataSource
									// succeed, so a failed subreport leaves its slot free for the
									// next one.
									m_rsArray[m_nRSCount].Open(sql, m_Conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockOptimistic, 1);
									subRepDoc.SetDataSource(m_rsArray[m_nRSCount++]);
								}
								catch(Exception e)
								{
									LANDETROLog.LogEntry( LANDETROLogType.gfilogError, e.Message );
									MessageBox.Show(e.Message);
								}
							}
						}
					}

					// The main report is bound to slot 0 after the subreports are bound, and
					// before the viewer receives the document.
					reportDocument.SetDataSource(m_rsArray[0]);

					try
					{
						//assign report document to viewer
						crystalReportViewer.ReportSource = reportDocument;
					}
					catch(Exception e)
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogError, e.Message);
					}

					//Set parameters
					string[,] paramArray = (string[,])list[5];
			
					// paramArray is an n×2 table of names and values, so Length/2 is the row
					// count; {{"Region","North"},{"Max","10"}} has Length 4 and 2 rows. For each
					// viewer parameter, the first row whose name matches exactly supplies the
					// value, and parameters with no matching row are left unchanged.
					if(paramArray != null && paramArray.Length > 0)
					{
						ParameterFields paramFields = new ParameterFields();
						ParameterField paramField = new ParameterField();
						paramFields = crystalReportViewer.ParameterFieldInfo;

						if(paramFields != null && paramFields.Count > 0)
						{
							for(int i=0; i<paramFields.Count; i++)
							{
								int nIndex = -1;
						
								for(int j=0; j<paramArray.Length/2; j++)
								{
									if(paramArray[j, 0].Equals(paramFields[i].ParameterFieldName))
									{
										nIndex = j;
										break;
									}
								}

								if(nIndex != -1)
								{
									paramField = paramFields[i];

									if(paramField != null)
									{
										ParameterValues paramValues = new ParameterValues();
										ParameterDiscreteValue newParamValue = new ParameterDiscreteValue();
										// The string value is converted to the type chosen by
										// GetParamType, e.g. "10" for a NumberParameter becomes
										// the double 10.0.
										newParamValue.Value = Convert.ChangeType(paramArray[nIndex, 1], GetParamType(paramField.ParameterValueKind));
										paramValues.Add(newParamValue);
										paramField.CurrentValues = paramValues;
									}
								}	
							}
						}
					}

					// The viewer is shown and refreshed only after its data sources and parameter
					// values are set.
					crystalReportViewer.Show();
					crystalReportViewer.RefreshReport();

					// The export steps run only when list[6] is a non-empty array; by this point
					// the report is already displayed.
					if (list[6] != null && ((object[])list[6]).Length > 0)
					{
						LANDETROLog.LogEntry( LANDETROLogType.gfilogError, ">> Scheduled report");

						// The date and time separators are replaced with "_" so the timestamp can
						// appear in a file name. The default format combines the short date and
						// long time patterns, and the spaces are then replaced too, giving a name
						// like prefix_MM_dd_yyyy_h_mm_ss_tt.
						System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
						System.Globalization.DateTimeFormatInfo info = new System.Globalization.DateTimeFormatInfo();
						info.DateSeparator = "_";
						info.ShortDatePattern = "MM_dd_yyyy";
						info.LongDatePattern  = "dddd, MMMM dd, yyyy";
						info.TimeSeparator    = "_";
						info.LongTimePattern  = "h_mm_ss tt";
						culture.DateTimeFormat= info;

						String[] paramExport;

						try
						{
							paramExport = (String[])list[6];
						}
						catch (Exception)
						{
							return;
						}

						// Two readers of the same XML file are used: ss holds the general schedule
						// settings and ss2 holds the per-report schedule entries.
						Framework frame = new Framework();
						frame.SetXMLFileName(paramExport[1]);
						ScheduleSettings ss = frame.ScheduleSettings;
						
						Framework frame2 = new Framework();
						frame2.SetXMLFileName(paramExport[1]);
						ScheduleSettings ss2 = frame2.ScheduleReports;
						
						ScheduleSettings ssSpecified;
						// Move to the node to be scheduled.
						if (ss2.MoveToReport(paramExport[0]))
						{
							System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();

								ss2.SetScheduledWorkingNode("folder");
								// The per-report folder node is used when its isUsed is "1";
								// otherwise the general folder settings are used.
								if( ss2.GetProperty("isUsed").Equals("1") ) {
									ssSpecified = ss2;
								}
								else {
									ssSpecified = ss;
									ss.SetWorkingNode("folder");
								}

								if( ssSpecified.GetProperty("isUsed").Equals("1") )
								{
									try
									{
										CrystalDecisions.Shared.DiskFileDestinationOptions myDiskFileDestinationOptions = new DiskFileDestinationOptions();
										System.DateTime now = System.DateTime.Now;
										string strFileName = paramExport[2]+"_"+now.ToString(culture);
										strFileName	= strFileName.Replace(" ", "_");

										//Evaluate the property format and set ouput ExportFormatType. 
										switch(Convert.ToInt32(ssSpecified.GetProperty("format")))
										{
											case 1:	//XLS
												strFileName += ".xls";

												CrystalDecisions.Shared.ExcelFormatOptions excelFormatOptions = new ExcelFormatOptions();
												excelFormatOptions.ExcelTabHasColumnHeadings  = true;
												excelFormatOptions.ExcelUseConstantColumnWidth = true;
												this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.Excel;
												this.reportDocument.ExportOptions.FormatOptions = excelFormatOptions;	
												break;
											
											case 2:	//DOC
												strFileName += ".doc";

												CrystalDecisions.Shared.PdfRtfWordFormatOptions CrFormatTypeOptions = new PdfRtfWordFormatOptions();
												CrFormatTypeOptions.FirstPageNumber	= 0;
												CrFormatTypeOptions.LastPageNumber	= 0;
												CrFormatTypeOptions.UsePageRange	= false;
												reportDocument.ExportOptions.ExportFormatType = ExportFormatType.WordForWindows;
												reportDocument.ExportOptions.FormatOptions=CrFormatTypeOptions;
												break;

											case 3:	//RTF
												strFileName += ".rtf";
												this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.RichText;	
																							
												CrystalDecisions.Shared.PdfRtfWordFormatOptions RtfFormatTypeOptions = new PdfRtfWordFormatOptions();
												RtfFormatTypeOptions.FirstPageNumber = 0;
												RtfFormatTypeOptions.LastPageNumber = 0;
												RtfFormatTypeOptions.UsePageRange=false;
												this.reportDocument.ExportOptions.FormatOptions = RtfFormatTypeOptions;
												break;

											case 4:	//PDF
											default:
												strFileName += ".pdf";
												CrystalDecisions.Shared.PdfRtfWordFormatOptions pdffo = new PdfRtfWordFormatOptions();
												pdffo.FirstPageNumber = 0;
												pdffo.LastPageNumber = 0;
												pdffo.UsePageRange=false;
												this.reportDocument.ExportOptions.ExportFormatType=ExportFormatType.WordForWindows;
												this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;											
												break;
										}

										// The target folder comes from the settings and is created
										// if missing; the exported file goes directly into it.
										string myDiskFileName = ssSpecified.GetProperty("folder");
										DirectoryInfo info2 = new DirectoryInfo(myDiskFileName);
										if(!info2.Exists)
										{
											info2.Create();
										}
										myDiskFileDestinationOptions.DiskFileName = myDiskFileName+"\\"+strFileName;


										// Set the export destination.
										reportDocument.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
										reportDocument.ExportOptions.DestinationOptions = myDiskFileDestinationOptions;

										// Export the report.
										reportDocument.Export();
									}
									catch (Exception ef)
									{
										LANDETROLog.LogEntry( LANDETROLogType.gfilogError, "Exception rised when trying to export to folder");
										LANDETROLog.LogEntry( LANDETROLogType.gfilogError, ef.Message);
									}
								}

							// The email target is chosen with the same per-report-then-general
							// fallback, and it runs independently of the folder export, so both
							// can happen on one run.
							ss2.SetScheduledWorkingNode("email");
							if( ss2.GetProperty("isUsed").Equals("1") ){
								ssSpecified = ss2;
							}
							else {
								ssSpecified = ss;
								ss.SetWorkingNode("email");
							}					
							if( ssSpecified.GetProperty("isUsed").Equals("1") )
							{
								try
								{
									CrystalDecisions.Shared.DiskFileDestinationOptions myDiskFileDestinationOptions = new DiskFileDestinationOptions();
									System.DateTime now = System.DateTime.Now;
									string strFileName = paramExport[2]+"_"+now.ToString(culture);
									strFileName	= strFileName.Replace(" ", "_");
									
									msg.To = ssSpecified.GetProperty("to");
									msg.From = ssSpecified.GetProperty("from");
									msg.Cc = ssSpecified.GetProperty("cc");
									msg.Body = "";

									// The authentication fields are added only when isSMTP is "1";
									// the port field is always added.
									if(ssSpecified.GetProperty("isSMTP").Equals("1")){
										msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", 1);
										msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", ssSpecified.GetProperty("username"));
										msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", ssSpecified.GetProperty("password"));
									}

									msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserverport", ssSpecified.GetProperty("port")); 
									
									// SmtpServer is a static setting, so it applies to every mail
									// sent by the process.
									System.Web.Mail.SmtpMail.SmtpServer = ssSpecified.GetProperty("server");

									//Evaluate the property format and set ouput ExportFormatType. 
									switch(Convert.ToInt32(ssSpecified.GetProperty("format")))
									{
										case 1:	//XLS
											strFileName += ".xls";

											CrystalDecisions.Shared.ExcelFormatOptions excelFormatOptions = new ExcelFormatOptions();
											excelFormatOptions.ExcelTabHasColumnHeadings  = true;
											excelFormatOptions.ExcelUseConstantColumnWidth = true;
											this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.Excel;
											this.reportDocument.ExportOptions.FormatOptions = excelFormatOptions;	
											break;
											
										case 2:	//DOC
											strFileName += ".doc";

											CrystalDecisions.Shared.PdfRtfWordFormatOptions CrFormatTypeOptions = new PdfRtfWordFormatOptions();
											CrFormatTypeOptions.FirstPageNumber	= 0;
											CrFormatTypeOptions.LastPageNumber	= 0;
											CrFormatTypeOptions.UsePageRange	= false;
											reportDocument.ExportOptions.ExportFormatType = ExportFormatType.WordForWindows;
											reportDocument.ExportOptions.FormatOptions=CrFormatTypeOptions;
											break;

										case 3:	//RTF
											strFileName += ".rtf";
											this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.RichText;	
																							
											CrystalDecisions.Shared.PdfRtfWordFormatOptions RtfFormatTypeOptions = new PdfRtfWordFormatOptions();
											RtfFormatTypeOptions.FirstPageNumber = 0;
											RtfFormatTypeOptions.LastPageNumber = 0;
											RtfFormatTypeOptions.UsePageRange=false;
											this.reportDocument.ExportOptions.FormatOptions = RtfFormatTypeOptions;
											break;

										case 4:	//PDF
										default:
											strFileName += ".pdf";
											CrystalDecisions.Shared.PdfRtfWordFormatOptions pdffo = new PdfRtfWordFormatOptions();
											pdffo.FirstPageNumber = 0;
											pdffo.LastPageNumber = 0;
											pdffo.UsePageRange=false;
											this.reportDocument.ExportOptions.ExportFormatType=ExportFormatType.WordForWindows;
											this.reportDocument.ExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;											
											break;
									}

									// For email, the report is exported into the application's
									// startup folder and that same path is attached.
									myDiskFileDestinationOptions.DiskFileName = Application.StartupPath+"\\"+strFileName;

									// Set the export destination.
									reportDocument.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
									reportDocument.ExportOptions.DestinationOptions = myDiskFileDestinationOptions;
									
									// Export the report.
									reportDocument.Export();
									
									System.Web.Mail.MailAttachment attachment;
									attachment = new System.Web.Mail.MailAttachment(Application.StartupPath+"\\"+strFileName);

									LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, Application.StartupPath+"\\"+strFileName);

									msg.Attachments.Add(attachment);
									
									// A failed send is logged here without reaching the outer
									// catch, so only the send is lost.
									try{
										System.Web.Mail.SmtpMail.Send(msg);									
									}
									catch(Exception e) {
										LANDETROLog.InitializeLogging();
										LANDETROLog.LogEntry( LANDETROLogType.gfilogError, e.Message);
									}									
								}
								catch (Exception e)
								{
									LANDETROLog.LogEntry( LANDETROLogType.gfilogError, "Exception rised when trying to export to mail");
									LANDETROLog.LogEntry( LANDETROLogType.gfilogError, e.Message);
								}
							}
						}
					}
				}
			}
			catch(CrystalDecisions.CrystalReports.Engine.EngineException ex)
			{
				LANDETROLog.LogEntry( LANDETROLogType.gfilogError, ex.Message);
			}
		}

		/// <summary>
		/// Maps a Crystal parameter kind to the TypeCode used by Convert.ChangeType. Date, DateTime
		/// and Time all become DateTime, while currency and any unknown kind stay strings.
		/// </summary>
		private TypeCode GetParamType(CrystalDecisions.Shared.ParameterValueKind p_valKind)
		{
			switch(p_valKind)
			{
				case ParameterValueKind.BooleanParameter:
					return TypeCode.Boolean;
				case ParameterValueKind.CurrencyParameter:
					return TypeCode.String;
				case ParameterValueKind.DateParameter:
					return TypeCode.DateTime;
				case ParameterValueKind.DateTimeParameter:
					return TypeCode.DateTime;
				case ParameterValueKind.NumberParameter:
					return TypeCode.Double;
				case ParameterValueKind.StringParameter:
					return TypeCode.String;
				case ParameterValueKind.TimeParameter:
					return TypeCode.DateTime;
				default:
					return TypeCode.String;
			}
		}
		

		/// <summary>
		/// A static delegate shared by all instances; DoReport reads the static fields, so it runs
		/// LoadReport on whichever control called ExecuteAsyncCall last.
		/// </summary>
		private static System.Windows.Forms.MethodInvoker myInvoker = new System.Windows.Forms.MethodInvoker(DoReport);
		
		private static void DoReport()
		{
			test.LoadReport(m_strFileName, m_strConnectionString, m_listParams);  
		}
		
		/// <summary>
		/// BeginInvoke returns at once and runs DoReport later on the thread that owns this
		/// control's window handle.
		/// </summary>
		public void ExecuteAsyncCall(string p_strFileName, string p_strConnectionString, params object[] list)
		{
			m_strFileName = p_strFileName;
			m_strConnectionString = p_strConnectionString;
			m_listParams = list;
			test = this;
			this.BeginInvoke(myInvoker);
		}
		
		//Save SQL string
		public void SetSQLString(string p_strSQL)
		{
			m_strSQLTemplate = p_strSQL;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.crystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.reportDocument = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			this.SuspendLayout();
			// 
			// crystalReportViewer
			// 
			this.crystalReportViewer.ActiveViewIndex = -1;
			this.crystalReportViewer.DisplayGroupTree = false;
			this.crystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crystalReportViewer.Location = new System.Drawing.Point(0, 0);
			this.crystalReportViewer.Name = "crystalReportViewer";
			this.crystalReportViewer.ReportSource = null;
			this.crystalReportViewer.Size = new System.Drawing.Size(384, 320);
			this.crystalReportViewer.TabIndex = 0;
			// 
			// reportDocument
			// 
			this.reportDocument.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.DefaultPaperOrientation;
			this.reportDocument.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.DefaultPaperSize;
			this.reportDocument.PrintOptions.PaperSource = CrystalDecisions.Shared.PaperSource.Upper;
			this.reportDocument.PrintOptions.PrinterDuplex = CrystalDecisions.Shared.PrinterDuplex.Default;
			// 
			// CrystalUserControl
			// 
			this.Controls.Add(this.crystalReportViewer);
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "CrystalUserControl";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Size = new System.Drawing.Size(384, 320);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
