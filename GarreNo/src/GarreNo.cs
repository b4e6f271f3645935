using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
namespace GarreNo
{
	/// <summary>
	/// Enum for the different log types
	/// </summary>
	public enum LANDETROLogType { gfilogError, gfilogWarning, gfilogInformation } ;

	/// <summary>
	/// LANDETROLog derives from TextWriterTraceListener class.
	/// Note: Consider using Trace listeners in your code to add TextWriterTraceListener.
	/// </summary>
	public class LANDETROLog : System.Diagnostics.TextWriterTraceListener
	{

		#region Constants
		private const string LOG_FILE_TITLE = "Date , Time,  Milliseconds , Log Level ,  Process ID,  Thread ID,  Event Type,  Source,  Description"; //header for the log file 
		#endregion

		#region Private Fields
		private static bool m_bInitialized = false;
		private static TraceSwitch traceSwitch = null;
		#endregion

		#region Private Methods 

		/// <summary>
		/// returns the path of the log file by reading the application configuration
		/// </summary>
		/// <returns></returns>
		static string GetLogFileName()
		{
			try
			{
				reporterCRMI.GlobalConfig m_glbConfig = new reporterCRMI.GlobalConfig();
				return m_glbConfig.DebugFolder + "\\Log.csv";
			}
			catch(Exception etrace)
			{
				return "DebugLogs\\Log.csv";
			}		
		}

		/// <summary>
		/// Returns the Trace level by reading the debug setting of the application configuration
		/// Debug enabled : Verbose, otherwise : Error
		/// Default Value : Verbose
		/// </summary>
		/// <returns></returns>
		static TraceLevel GetTraceLevel()
		{
			try
			{
				reporterCRMI.GlobalConfig m_glbConfig = new reporterCRMI.GlobalConfig();
				if(m_glbConfig.Debug == true)
				{
					return TraceLevel.Verbose;
				}
				else
				{
					return TraceLevel.Error;
				}
				
			}
			catch(Exception etrace)
			{
				return TraceLevel.Verbose ;
			}		
		}
		#endregion
		
		#region Contructor
		/// <summary>
		/// Contructor to create log listerners
		/// Do nothing as the initialization is done by the static method InitializeLogging
		/// </summary>
		/// <param name="p_sFileName"></param>
		/// <param name="p_sModuleName"></param>
		public LANDETROLog(string p_sFileName, string p_sModuleName)
			:base()
		{
		}
		#endregion
		
		#region Public Methods


		/// <summary>
		/// Method to enable Logging Trace Listners
		/// </summary>
		public  static  void InitializeLogging()
		{
			if(!m_bInitialized)		//if not intialized then intialize
			{
				//Get the log file name from the configuration
				string strNewLogFile = GetLogFileName();
				try
				{
					//CHECK IF LOGFILE SIZE EXCEEDS ITS VOLUME LIMIT THEN BACKUP
					if(!File.Exists(strNewLogFile))
					{
						//close the file
						File.Create(strNewLogFile).Close();
						//write header
						StreamWriter objFileWriter = new StreamWriter(strNewLogFile);
						objFileWriter.WriteLine(LOG_FILE_TITLE);
						objFileWriter.Close();
					}
					else
					{
						FileInfo objFileInfo = new FileInfo(strNewLogFile);
						// If the file is bigger than 3 MB
						if(objFileInfo.Length > 3000000)
						{
							//Move the previous to bak file 
							File.Delete(strNewLogFile+".bak");
							File.Move(strNewLogFile,strNewLogFile+".bak");
							//Create a new file and write the header
							File.Create(strNewLogFile).Close();
							StreamWriter objFileWriter = new StreamWriter(strNewLogFile);
							objFileWriter.WriteLine(LOG_FILE_TITLE);
							objFileWriter.Close();
						}
					}

				
					//Create a log file stream to the log file
					LogFileStream objLogFileStream = new LogFileStream(strNewLogFile);

					objLogFileStream.Position = objLogFileStream.Seek(0, SeekOrigin.End);				
					
					//create a log listerner
					TextWriterTraceListener  objLog = new TextWriterTraceListener(objLogFileStream);
					//Add Trace listerner			
					objLog.IndentLevel = 2;
					System.Diagnostics.Trace.Listeners.Add(objLog);
				
					//WE need to write a line so as to mark the logging of the application as new session to the log file - otherwise
					//the first statemnet written in the log will be of this session only and we wont know where the previous session got over
					System.Diagnostics.Trace.WriteLine("");
				
					//variablle that determines whether to call flush after every log write
					//If false then the app has tp call Flush()
					Trace.AutoFlush = true;

					traceSwitch = new TraceSwitch("framework", "framework switch");
					//Set Thw trace level based on the configuration setting
					//This is added in the configuration settings because we don't want to redeploy
					//the applcation each time changing the Trace level
					//for troubleshooting during production environment
					traceSwitch.Level = GetTraceLevel();

					//set the flag that logging has been initialized
					m_bInitialized = true;
					
				}
				catch(Exception exp)

				{
					m_bInitialized = false;
				}
			}
		}
		
		/// <summary>
		/// if intialized then makes the entries in the log file
		/// Entries are made in the following format
		/// Date | TIme | Milliseconds | Log Level | ProcessId | ThreadId | Event Type | Source | Description
		/// </summary>
		/// <param name="logType"></param>
		/// <param name="message"></param>
		/// <param name="param"></param>

		public static void LogEntry(LANDETROLogType logType, string message, params object[] param) 
		{
			int iLogLevel=0;
			try
			{				
				switch(logType)
				{
					case LANDETROLogType.gfilogError:
                         iLogLevel = 0;
					if(!traceSwitch.TraceError)
						return;
						break;
					case LANDETROLogType.gfilogInformation:
						iLogLevel = 2;
						if(!traceSwitch.TraceInfo)
                            return;
						break;
					case LANDETROLogType.gfilogWarning:
						iLogLevel = 1;
						if (!traceSwitch.TraceWarning)
							return;
						break;
				}

				
				string strLogMessage = null;

				//Date
				strLogMessage += DateTime.Now.Date.ToString() + ", ";

				//Time
				strLogMessage += DateTime.Now.TimeOfDay.ToString() + ", ";

				//Milliseconds
				strLogMessage += DateTime.Now.Millisecond.ToString() + ", ";

				//Log Level
				strLogMessage += iLogLevel.ToString() + ", "; 

				//Process ID
				strLogMessage += Process.GetCurrentProcess().Id.ToString() + ", ";

				//Thread ID
				strLogMessage += AppDomain.GetCurrentThreadId().ToString() + ", ";

				//Event Type
				switch(logType)
				{
					case LANDETROLogType.gfilogError:
						strLogMessage += "error, ";
						break;
					case LANDETROLogType.gfilogWarning:
						strLogMessage += "warning, ";
						break;
					case LANDETROLogType.gfilogInformation:
						strLogMessage += "info, ";
						break;
				}
																								
				//Source
				strLogMessage += Assembly.GetCallingAssembly().GetName().Name + ", ";
				StackTrace stacktrace = new StackTrace();
				strLogMessage += stacktrace.GetFrame(1).GetMethod().ReflectedType.Name + "." + stacktrace.GetFrame(1).GetMethod().Name + " " + string.Format(message, param);			
					
				//Log entry
				System.Diagnostics.Trace.WriteLine(strLogMessage);
			}
			catch(Exception ex)
			{
			}
		}
		#endregion
	}

	
	/// <summary>
	/// File stream that backs up and restarts the log file when it grows too large
	/// </summary>	
	public class LogFileStream: FileStream	
	{
        #region Constants
		private const string LOG_FILE_TITLE = "Date , Time,  Milliseconds , Log Level ,  Process ID,  Thread ID,  Event Type,  Source,  Description \r\n"; //header for the log file 
		#endregion

		#region Contructor		
		/// <summary>
		///Initialize a new instance of the LogFileStream
		/// </summary>
		/// <param name="FileName"></param>
		public LogFileStream(String FileName):base(FileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite)
		{
		}
		#endregion
		
		/// <summary>
		/// overriden write method
		/// </summary>
		/// <param name="array"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		public override void Write( byte[] array, int offset, int count) 
		{
			base.Write (array, offset, count);
			if(Length > 3000000)
			{
				try
				{
					string LogFile = GetLogFileName();
					Flush();
					// this stream holds the file open for writing: the copy reads it with the same sharing
					using (FileStream source = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					using (FileStream backup = new FileStream(LogFile + ".bak", FileMode.Create))
						source.CopyTo(backup);
					SetLength(0);
					//Write the Column header into the new log file
					base.Write(System.Text.Encoding.ASCII.GetBytes(LOG_FILE_TITLE), 0,  LOG_FILE_TITLE.Length);
				}
				catch(Exception ex)
				{
				}
			}
			
		}


		/// <summary>
		/// returns the path of the log file by reading the application configuration
		/// </summary>
		/// <returns></returns>
		private string GetLogFileName()
		{
			try
			{
				// read without GlobalConfig, whose constructor logs and would write here again
				return reporterCRMI.Config.DebugFolder + "\\Log.csv";
			}
			catch(Exception etrace)
			{
				return "DebugLogs\\Log.csv";
			}		
		}
	}
}
