/*
 * Checks LANDETROLog's CSV log in the configured debug folder. Initialising writes the header
 * line. Each entry adds a line with its level number and name, the calling method and the
 * formatted text. A log past 3,000,000 bytes is moved to Log.csv.bak and begun again with the
 * header. The log is read through a stream that shares write access, because the logger may still
 * hold the file open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using GarreNo;
using reporterCRMI;
using Xunit;

namespace Tests
{
	public class LogTests
	{
		const string Header = "Date , Time,  Milliseconds , Log Level ,  Process ID,  Thread ID,  Event Type,  Source,  Description";

		static string LogFile
		{
			// A GlobalConfig is created first and then dropped; only Config.DebugFolder is used to
			// build the path.
			get { new GlobalConfig(); return Path.Combine(Config.DebugFolder, "Log.csv"); }
		}

		[Fact]
		public void InitializeLoggingMakesTheLogWithItsHeaderAndLogEntryAddsALineOfItsLevel()
		{
			string log = LogFile;
			LANDETROLog.InitializeLogging();
			string marker = Guid.NewGuid().ToString();

			LANDETROLog.LogEntry(LANDETROLogType.gfilogWarning, "warned {0}", marker);
			LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "failed {0}", marker);

			string[] lines = ReadShared(log);
			Assert.Equal(Header, lines[0].TrimEnd());
			// Warning is level 1 and error is level 0. The warning line ends with the test's class
			// and method name, then the message.
			Assert.Contains(lines, l => l.Contains(", 1, ") && l.Contains("warning, ") && l.EndsWith("LogTests.InitializeLoggingMakesTheLogWithItsHeaderAndLogEntryAddsALineOfItsLevel warned " + marker));
			Assert.Contains(lines, l => l.Contains(", 0, ") && l.Contains("error, ") && l.EndsWith("failed " + marker));
		}

		[Fact]
		public void ALogPastThreeMegabytesGoesToBakAndStartsAgainWithTheHeader()
		{
			string log = LogFile;
			LANDETROLog.InitializeLogging();
			string big = new string('x', 100000);
			// Thirty-one entries of 100,000 characters make about 3,100,000 bytes, which passes
			// the 3,000,000 limit once, so the current log restarts small.
			for (int i = 0; i < 31; i++)
				LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "{0}", big);

			Assert.True(new FileInfo(log + ".bak").Length > 3000000);
			Assert.Equal(Header + " ", ReadShared(log)[0]);
			Assert.True(new FileInfo(log).Length < 3000000);

			// a log past 3 MB at the start goes to .bak too, over the earlier .bak
			foreach (TraceListener listener in Trace.Listeners.OfType<TextWriterTraceListener>().ToArray())
			{
				listener.Close();
				Trace.Listeners.Remove(listener);
			}
			File.WriteAllText(log, Header + "\r\n" + new string('y', 3000001));
			// The file listeners are closed and m_bInitialized is reset through reflection, so
			// that InitializeLogging runs again and finds the oversized file at start.
			typeof(LANDETROLog).GetField("m_bInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			LANDETROLog.InitializeLogging();
			LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "started again");
			Assert.EndsWith(new string('y', 10), File.ReadAllText(log + ".bak"));
			Assert.Equal(Header, ReadShared(log)[0]);
			Assert.EndsWith("started again", ReadShared(log).Last(l => l.Length > 0));
		}

		static string[] ReadShared(string path)
		{
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToArray();
		}
	}
}
