/*
 * Tests the scheduled-report feature through the console's forms, the scheduler's settings
 * classes, the COM link and the separate scheduler host process. Each test starts from the shipped
 * data files, which Ui.RestoreData copies back in the constructor and in Dispose. A test then
 * seeds toolcfg_scheduler.xml, pluginLNSSData.xml or frameConfig.xml by replacing an empty
 * element, drives the pages through Ui.Answer, and checks what the code wrote back to those files.
 * The host test also runs a small SMTP server on a background thread and reads the exported report
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Framework;
using reporterCRMI;
using ScheduleReport;
using Xunit;
using FrameworkPlugin = Framework.FrameworkPlugin;

namespace Tests
{
	public class ScheduleTests : IDisposable
	{
		const string SchedFile = "\\toolcfg_scheduler.xml";

		/// <summary>
		/// xUnit builds a new instance for each test and disposes it afterwards, so every test
		/// starts and ends on the shipped data, whatever an earlier test wrote or seeded.
		/// </summary>
		public ScheduleTests() { Ui.RestoreData(); }
		public void Dispose() { Ui.RestoreData(); }

		/// <summary>
		/// The file is read again on each call, so an assertion sees what the program has just
		/// written, not an earlier copy.
		/// </summary>
		static string Data(string file) { return File.ReadAllText(Path.Combine(Ui.Out, "data", file)); }

		static ScheduleReport.ScheduleReport Scheduler(mainForm form)
		{
			form.toolsTree.SelectedNode = Ui.Node(form, "Scheduled Reports");
			// Pumping lets the selection's handlers run before the node's Tag is read for the
			// plug-in instance.
			Ui.Pump();
			return (ScheduleReport.ScheduleReport)((FrameworkPlugin)form.toolsTree.SelectedNode.Tag).Instance;
		}

		// a double-click on the first report's description, as Mono's list view takes it from the mouse
		static void DoubleClick(ListView list)
		{
			// The rows are hit-tested on this inner control, so the point is taken from list
			// coordinates to screen coordinates and back into the control's own.
			Control rows = Ui.Field<Control>(list, "item_control");
			System.Drawing.Point at = rows.PointToClient(list.PointToScreen(new System.Drawing.Point(list.Items[0].Bounds.X + 250, list.Items[0].Bounds.Y + 5)));
			Ui.Click(rows, at.X, at.Y);
			// The same point gets a single click and then a click with a count of 2, which is
			// taken as the double-click.
			Ui.Click(rows, at.X, at.Y, 2);
		}

		[Fact]
		public void ANewScheduledReportIsSavedWithItsFilterAndListed()
		{
			using (mainForm form = Ui.StartConsole())
			{
				ScheduleReport.ScheduleReport scheduler = Scheduler(form);
				string[] applications = null;
				// The action opens the new-report page modally; the step reads the page and fills
				// it while the page waits, then OK closes it.
				Ui.Answer(() => scheduler.EventOnAction_NewScheduledReport(null), page =>
				{
					applications = Ui.Field<ComboBox>(page, "comboApplication").Items.Cast<string>().ToArray();
					Ui.Field<ComboBox>(page, "comboApplication").SelectedIndex = 0;
					Ui.Field<TextBox>(page, "textBoxDescription").Text = "Weekly scans";
					Ui.Field<Button>(page, "buttonOk").PerformClick();
				});

				Assert.Equal(new[] { "Scan Reports" }, applications); // report applications only
				Assert.Contains("reportid=\"repPlugInScans\"", Data("toolcfg_scheduler.xml"));
				Assert.Contains("description=\"Weekly scans\"", Data("toolcfg_scheduler.xml"));
				// The filter id joins filterPlugIn, the report id and the schedule id, here
				// repPlugInScans and sched0.
				Assert.Contains("filterPlugInrepPlugInScanssched0", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
				ListView list = Ui.Find<ListView>(Ui.Find<ScheduleReportForm>(form));
				Assert.Equal("Weekly scans", list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);

				// Ticking the box writes enabled="true" at once, without any page being opened.
				list.Items[0].Checked = true;
				Assert.Contains("enabled=\"true\"", Data("toolcfg_scheduler.xml"));

				Ui.Answer(() => DoubleClick(list), page =>
				{
					Assert.Equal("Weekly scans", Ui.Field<TextBox>(page, "textBoxDescription").Text);
					Ui.Field<TextBox>(page, "textBoxDescription").Text = "Monday scans";
					Ui.Field<Button>(page, "buttonOk").PerformClick();
				});
				Assert.Contains("description=\"Monday scans\"", Data("toolcfg_scheduler.xml"));
				Assert.Contains("enabled=\"true\"", Data("toolcfg_scheduler.xml"));
				Assert.Equal("Monday scans", list.Items[0].SubItems[1].Text);
			}
		}

		[Fact]
		public void DoubleClickingAReportToEditItLeavesItsEnabledStateAsItWas()
		{
			// Seeds one report by replacing the empty Reports element; if the shipped file lacked
			// "<Reports />", the list would stay empty and the test would fail on Items[0].
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />",
				"<Reports><report id=\"sched0\" enabled=\"true\" applicationid=\"mainPluginLNSS\" reportname=\"Scans\" description=\"Daily\" /></Reports>"));
			using (mainForm form = Ui.StartConsole())
			{
				Scheduler(form);
				ListView list = Ui.Find<ListView>(Ui.Find<ScheduleReportForm>(form));
				Ui.Answer(() => DoubleClick(list), page => Ui.Field<Button>(page, "buttonCancel").PerformClick());

				// Cancel must not change the check box or the file.
				Assert.True(list.Items[0].Checked);
				Assert.Contains("enabled=\"true\"", Data("toolcfg_scheduler.xml"));
			}
		}

		[Fact]
		public void EditingAReportKeepsItsFilterAndPickingAnotherReportMovesTheFilterToIt()
		{
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />",
				"<Reports><report id=\"sched0\" enabled=\"true\" applicationid=\"mainPluginLNSS\" categoryid=\"appPlugInLNSS\" reportid=\"repPlugInTargets\" reportname=\"Finished scans per target\" description=\"Daily\" /></Reports>"));
			string data = Data("Plug-ins/LNSS/pluginLNSSData.xml"), targets = "<Filters><filter id=\"filterPlugInrepPlugInTargetssched0\" name=\"sched0\" visible=\"0\"><tabGeneral><queries><query name=\"Scan profile\" stringcondition=\"is\" operator=\"\">Full scan</query></queries></tabGeneral></filter></Filters>";
			// The last "<Filters />" is cut out and replaced with the seeded filter; 11 is the
			// length of "<Filters />".
			File.WriteAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"), data.Substring(0, data.LastIndexOf("<Filters />")) + targets + data.Substring(data.LastIndexOf("<Filters />") + 11));
			using (mainForm form = Ui.StartConsole())
			{
				Scheduler(form);
				ListView list = Ui.Find<ListView>(Ui.Find<ScheduleReportForm>(form));
				Ui.Answer(() => DoubleClick(list), page => Ui.Field<Button>(page, "buttonOk").PerformClick());
				// OK on an unchanged edit must rewrite the filter in place, not add a second copy.
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(Data("Plug-ins/LNSS/pluginLNSSData.xml"), "filterPlugInrepPlugInTargetssched0"));
				Assert.Contains("Full scan", Data("Plug-ins/LNSS/pluginLNSSData.xml"));

				Ui.Answer(() => DoubleClick(list), page =>
				{
					Ui.Field<ComboBox>(page, "comboReport").SelectedIndex = 0;
					Ui.Field<Button>(page, "buttonOk").PerformClick();
				});
				Assert.Contains("reportid=\"repPlugInScans\"", Data("toolcfg_scheduler.xml"));
				Assert.DoesNotContain("filterPlugInrepPlugInTargetssched0", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
				Assert.Contains("filterPlugInrepPlugInScanssched0", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
			}
		}

		[Fact]
		public void OkWithoutAnApplicationOrAReportIsRefusedAndCancelLeavesNothingBehind()
		{
			using (mainForm form = Ui.StartConsole())
			{
				ScheduleReport.ScheduleReport scheduler = Scheduler(form);
				// Written after the console starts, so that the page's application list puts an
				// application with no reports at index 0.
				File.WriteAllText(Path.Combine(Ui.Out, "data/frameConfig.xml"), Data("frameConfig.xml").Replace("<tool id=\"mainPluginLNSS\"", "<tool id=\"mainPluginEmpty\" name=\"No reports\" /><tool id=\"mainPluginLNSS\""));
				string refusal = null;
				// Each step runs on the topmost modal form in turn. OK with nothing picked gives a
				// box whose title is kept; the empty application gives a second box. The LNSS
				// application's Properties opens a filter page, which is cancelled, and then the
				// page itself is cancelled.
				Ui.Answer(() => scheduler.EventOnAction_NewScheduledReport(null),
					page => Ui.Field<Button>(page, "buttonOk").PerformClick(),
					box => { refusal = box.Text; box.Close(); },
					page =>
					{
						Ui.Field<ComboBox>(page, "comboApplication").SelectedIndex = 0; // an application with no reports
						Ui.Field<Button>(page, "buttonOk").PerformClick();
					},
					box => box.Close(),
					page =>
					{
						Ui.Field<ComboBox>(page, "comboApplication").SelectedIndex = 1;
						Ui.Field<Button>(page, "buttonProperties").PerformClick();
					},
					filterPage => Ui.All<Button>(filterPage).First(b => b.Text == "Cancel").PerformClick(),
					page => Ui.Field<Button>(page, "buttonCancel").PerformClick());

				Assert.Equal("LANDETRO Reporter", refusal); // the refusal's box, after which the page was still open
				Assert.DoesNotContain("<report", Data("toolcfg_scheduler.xml"));
				Assert.DoesNotContain("sched0", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
			}
		}

		[Fact]
		public void TheDefaultsAreSavedAndANewScheduledReportStartsFromThem()
		{
			using (mainForm form = Ui.StartConsole())
			{
				ScheduleReport.ScheduleReport scheduler = Scheduler(form);
				// The same page opened for default settings; OK writes the values to the scheduler
				// file.
				Ui.Answer(() => scheduler.EventOnAction_ScheduledReportProperties(null), page =>
				{
					Ui.Field<TextBox>(page, "textTo").Text = "audit@localhost";
					Ui.Field<TextBox>(page, "textPort").Text = "2525";
					Ui.Field<TextBox>(page, "textFolder").Text = "audit";
					Ui.Field<Button>(page, "buttonOk").PerformClick();
				});

				// A new framework object reads the file again, which shows the defaults were saved
				// rather than only kept in memory.
				reporterCRMI.Framework fx = new reporterCRMI.Framework();
				fx.SetXMLFileName(SchedFile);
				ScheduleSettings defaults = fx.ScheduleSettings;
				defaults.SetWorkingNode("email");
				Assert.Equal("audit@localhost", defaults.GetProperty("to"));
				Assert.Equal("2525", defaults.GetProperty("port"));
				defaults.SetWorkingNode("folder");
				Assert.Equal("audit", defaults.GetProperty("folder"));

				// A page built with no report (null) takes its fields from the saved defaults.
				using (ScheduledPropertyPage page = new ScheduledPropertyPage(null, scheduler))
				{
					Assert.Equal("audit@localhost", Ui.Field<TextBox>(page, "textTo").Text);
					Assert.Equal("audit", Ui.Field<TextBox>(page, "textFolder").Text);
				}
			}
		}

		[Fact]
		public void TheHostGeneratesEachDueReportFromItsOwnSettingsAndRemovesOnlyTheOneTimeOne()
		{
			// Unique folders under the temp path, so each export found below can come only from
			// this run; once is the one-time report's folder.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), once = folder + "-once";
			TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
			smtp.Start();
			StringBuilder seen = new StringBuilder();
			Thread server = new Thread(() => { try { ServeMails(smtp, 2, seen); } catch (SocketException) { } }); // a mail short: stopped below

			server.Start();

			string email = "<email isUsed=\"1\" to=\"audit@localhost\" cc=\"\" from=\"reporter@localhost\" server=\"127.0.0.1\" port=\"" + ((IPEndPoint)smtp.LocalEndpoint).Port + "\" username=\"\" password=\"\" isSMTP=\"0\" format=\"0\" />";
			// sched0 recurs (onetime="0") and sched1 is one-time (onetime="1"). They share one
			// mail setting but export to different folders, so each file's folder shows whose
			// settings made it.
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />",
				"<Reports><report id=\"sched0\" enabled=\"true\" applicationid=\"mainPluginLNSS\" categoryid=\"appPlugInLNSS\" reportid=\"repPlugInScans\" reportname=\"Scans\" onetime=\"0\" every=\"1\" cuantum=\"1\" unit=\"2\" date=\"12/10/2025 12:00:00 PM\">" +
				email + "<folder isUsed=\"1\" folder=\"" + folder + "\" format=\"1\" /></report>" +
				"<report id=\"sched1\" enabled=\"true\" applicationid=\"mainPluginLNSS\" categoryid=\"appPlugInLNSS\" reportid=\"repPlugInTargets\" reportname=\"Finished scans per target\" onetime=\"1\" every=\"0\" cuantum=\"1\" unit=\"1\" date=\"12/11/2025 12:00:00 PM\">" +
				email + "<folder isUsed=\"1\" folder=\"" + once + "\" format=\"1\" /></report></Reports>"));
			string period = "<tabPeriod selectedType=\"3\" rangeFirst=\"12/01/2025 12:00:00 AM\" rangeLast=\"12/31/2025 11:59:00 PM\" /><tabScanSelection useLastScan=\"False\" /></filter></Filters>";
			System.Text.RegularExpressions.Regex filters = new System.Text.RegularExpressions.Regex("<Filters />");
			// With a count of 1, each Replace changes only the first "<Filters />" left, so the
			// inner call fills the first section with sched0's filter and the outer call fills the
			// next one with sched1's.
			File.WriteAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"), filters.Replace(filters.Replace(Data("Plug-ins/LNSS/pluginLNSSData.xml"),
				"<Filters><filter id=\"filterPlugInrepPlugInScanssched0\" name=\"sched0\" visible=\"0\"><tabGeneral><queries><query name=\"Scan profile\" stringcondition=\"is\" operator=\"\">Full scan</query></queries></tabGeneral>" + period, 1),
				"<Filters><filter id=\"filterPlugInrepPlugInTargetssched1\" name=\"sched1\" visible=\"0\"><tabGeneral><queries /></tabGeneral>" + period, 1));

			RunHost();
			// Waits up to 10 seconds for both mails. Stop then ends an Accept that is still
			// blocked, whose SocketException the thread ignores, and the last Join waits for the
			// thread to finish.
			server.Join(10000);
			smtp.Stop();
			server.Join();
			string mail = seen.ToString();

			// Only the Full scan rows are expected for sched0, whose filter has that query;
			// sched1's filter has none.
			Assert.Equal(new[] { "S-0001", "S-0002", "S-0006" }, Rows(Directory.GetFiles(folder, "Scans_*.xls").Single()));
			Assert.Equal(new[] { "192.168.10.5", "fileserver", "mailserver" }, Rows(Directory.GetFiles(once, "Finished_scans_per_target_*.xls").Single()));
			Assert.Contains("RCPT TO: <audit@localhost>", mail);
			Assert.Contains("Scans_", mail);
			Assert.Contains("Finished_scans_per_target_", mail);
			// Six base64 characters carry 36 bits, which fall within the five bytes of "Scans", so
			// this prefix of the attachment body does not depend on what follows.
			Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Scans\n")).Substring(0, 6), mail);
			// The one-time report and its filter are gone after running, while the recurring one
			// stays.
			Assert.DoesNotContain("sched1", Data("toolcfg_scheduler.xml"));
			Assert.DoesNotContain("sched1", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
			Assert.Contains("filterPlugInrepPlugInScanssched0", Data("Plug-ins/LNSS/pluginLNSSData.xml"));
			COMLink.COMLink link = new COMLink.COMLink();
			Assert.Equal("sched0", link.MoveFirstScheduledScan());
			// The recurring report's next date is moved past the present; GetDateValue gives it as
			// a day number, like ToOADate.
			Assert.True(link.GetDateValue("date") > DateTime.Now.ToOADate());
			Assert.Null(link.MoveNextScheduledScan());
		}

		// runs the example scheduler service from the output folder; it ends on its own
		static string RunHost()
		{
			ProcessStartInfo host = new ProcessStartInfo("mono", "SchedulerHost.exe");
			host.WorkingDirectory = Ui.Out;
			host.UseShellExecute = false;
			host.RedirectStandardOutput = true;
			Process run = Process.Start(host);
			// Standard output is read to its end before waiting, so the host cannot block on a
			// full pipe while the test waits for it to exit.
			string output = run.StandardOutput.ReadToEnd();
			Assert.True(run.WaitForExit(120000));
			Assert.Equal(0, run.ExitCode);
			return output;
		}

		// the first column of an exported report's rows
		static string[] Rows(string export)
		{
			// The first two lines are skipped and empty lines dropped; a row such as "S-0001\t…"
			// yields "S-0001".
			return File.ReadAllText(export).Split('\n').Skip(2).Where(l => l.Length > 0).Select(l => l.Split('\t')[0]).ToArray();
		}

		// a minimal SMTP server on 127.0.0.1 that takes the given number of mails
		static void ServeMails(TcpListener listener, int count, StringBuilder seen)
		{
			// The given number of connections are served one after another, and every line
			// received is added to seen for the asserts.
			for (int i = 0; i < count; i++)
			using (TcpClient client = listener.AcceptTcpClient())
			using (StreamReader reader = new StreamReader(client.GetStream()))
			using (StreamWriter writer = new StreamWriter(client.GetStream()))
			{
				// Each reply must reach the client at once; a buffered reply would leave the
				// client waiting for it.
				writer.AutoFlush = true;
				writer.Write("220 localhost\r\n");
				bool data = false;
				for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
				{
					seen.AppendLine(line);
					if (data)
					{
						// In DATA mode every line is only recorded until the lone "." that ends
						// the message; that line gets the 250 reply.
						if (line == ".") { data = false; writer.Write("250 OK\r\n"); }
						continue;
					}
					// The verb is upper-cased, so "quit" also ends the session; RCPT, MAIL, HELO
					// and any other verb get 250.
					string verb = line.Split(' ')[0].ToUpperInvariant();
					if (verb == "DATA") { data = true; writer.Write("354 go on\r\n"); }
					else if (verb == "QUIT") { writer.Write("221 bye\r\n"); break; }
					else writer.Write("250 OK\r\n");
				}
			}
		}

		[Fact]
		public void UpdateUiFromComLinkRefreshesTheListThroughThePluginsTimer()
		{
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Config.RegistryConfig, true);
			// Needs write access to HKLM under Config.RegistryConfig.
			key.SetValue("UpdateScheduled", 1); // set before the page exists: the plug-in waits for it
			using (mainForm form = Ui.StartConsole())
			{
				Thread.Sleep(1500);
				Scheduler(form);
				// Written after the page is shown, so the list can show it only if the plug-in
				// reloads the file.
				File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />",
					"<Reports><report id=\"sched0\" reportname=\"Scans\" description=\"from the service\" /></Reports>"));
				new COMLink.COMLink().SendMessage("UpdateUI", null, null, null);
				// Polls for at most 20 × 100 ms, pumping so that the plug-in's timer work can
				// reach the form, until the flag is reset to 0.
				for (int i = 0; i < 20 && Convert.ToInt32(key.GetValue("UpdateScheduled")) == 1; i++)
				{
					Thread.Sleep(100);
					Ui.Pump();
				}
				Ui.Pump();
				Assert.Equal(0, Convert.ToInt32(key.GetValue("UpdateScheduled")));
				Assert.Equal("from the service", Ui.Find<ListView>(Ui.Find<ScheduleReportForm>(form)).Items[0].SubItems[1].Text);
			}
		}

		[Fact]
		public void ScheduledReportsAreNumberedWalkedFoundAndRemoved()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Configuration><Reports><report id=\"sched0\" /><report id=\"sched2\" /></Reports></Configuration>");
			// A document with sched0 and sched2 leaves sched1 as the lowest free number.
			ScheduleSettings reports = new ScheduleSettings(doc.SelectSingleNode("Configuration/Reports"), doc);

			// Creating a report takes the lowest unused number and makes the new node the current
			// report.
			reports.CreateScheduledReportNode();
			Assert.Equal("sched1", reports.GetProperty("id"));
			// The email child is chosen for the properties; MoveToReport returns to the report
			// node itself.
			reports.SetScheduledWorkingNode("email");
			reports.SetProperty("to", "a@b");
			Assert.True(reports.MoveToReport("sched1"));
			reports.SetScheduledWorkingNode("email");
			Assert.Equal("a@b", reports.GetProperty("to"));

			// New nodes are appended, so the walk goes sched0, sched2, sched1, and MoveNextReport
			// returns false after the last one.
			Assert.True(reports.MoveFirstReport());
			Assert.Equal("sched0", reports.GetProperty("id"));
			Assert.True(reports.MoveNextReport());
			Assert.True(reports.MoveNextReport());
			Assert.Equal("sched1", reports.GetProperty("id"));
			Assert.False(reports.MoveNextReport());
			Assert.True(reports.MoveLastReport());
			Assert.Equal("sched1", reports.GetProperty("id"));

			// After removal, both a missing id and an empty id are not found, and the next new
			// report reuses sched0.
			reports.RemoveReport("sched0");
			Assert.False(reports.MoveToReport("sched0"));
			Assert.False(reports.MoveToReport(""));
			reports.CreateScheduledReportNode();
			Assert.Equal("sched0", reports.GetProperty("id"));
			Assert.Equal(3, reports.ChildReportsCount);

			// The plain value must not appear in the document, yet GetEncryptProperty returns it.
			reports.SetEncryptProperty("password", "s3cret");
			Assert.DoesNotContain("s3cret", doc.OuterXml);
			Assert.Equal("s3cret", reports.GetEncryptProperty("password"));

			// one framework object gives each section, and the file it is pointed at again
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />", "<Reports><report id=\"sched0\" /></Reports>"));
			reporterCRMI.Framework fx = new reporterCRMI.Framework();
			fx.SetXMLFileName(SchedFile);
			// ScheduleSettings and ScheduleReports are separate sections of the same file; only
			// the latter holds the seeded report.
			Assert.Equal(0, fx.ScheduleSettings.ChildReportsCount);
			Assert.Equal(1, fx.ScheduleReports.ChildReportsCount);
			Ui.RestoreData();
			// Pointing the object at the file again rereads it, so the restored empty list is
			// seen.
			fx.SetXMLFileName(SchedFile);
			Assert.Equal(0, fx.ScheduleReports.ChildReportsCount);
		}

		[Fact]
		public void ComLinkReadsAndWritesDatesAsDayNumbers()
		{
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />",
				"<Reports><report id=\"sched0\" date=\"12/10/2025 12:00:00 PM\" /><report id=\"sched1\" /></Reports>"));
			COMLink.COMLink link = new COMLink.COMLink();

			Assert.Equal("sched0", link.MoveFirstScheduledScan());
			// The whole part counts days and the fraction the time of day, so .5 is noon; 46002.25
			// is one day later at 6 AM.
			Assert.Equal(46001.5, link.GetDateValue("date"));
			link.SetDateValue("date", 46002.25);
			Assert.Equal("12/11/2025 6:00:00 AM", link.GetValue("date"));
			Assert.Equal(46002.25, link.GetDateValue("date"));
			Assert.Equal("sched1", link.MoveNextScheduledScan());
			// A report without a date gives 0, and the walk ends with null.
			Assert.Equal(0, link.GetDateValue("date"));
			Assert.Null(link.MoveNextScheduledScan());

			// a report application whose file is missing is logged, and the service's process goes on to the next report
			Ui.RestoreData();
			string due = "enabled=\"true\" applicationid=\"mainPluginLNSS\" categoryid=\"appPlugInLNSS\" date=\"12/10/2025 12:00:00 PM\" /><report ";
			// The due text ends with "/><report ", which opens sched1 after sched0; in the second
			// copy that tail becomes "</Reports>".
			File.WriteAllText(Path.Combine(Ui.Out, "data/toolcfg_scheduler.xml"), Data("toolcfg_scheduler.xml").Replace("<Reports />", "<Reports><report id=\"sched0\" " + due + "id=\"sched1\" " + due.Replace("<report ", "</Reports>")));
			File.WriteAllText(Path.Combine(Ui.Out, "data/frameConfig.xml"), Data("frameConfig.xml").Replace("LNSSPlugIn.dll", "missing.dll"));
			// With the application's file missing for both reports, the output must still show
			// sched1 being generated after sched0 failed.
			Assert.Contains("generating sched1", RunHost());
		}
	}
}
