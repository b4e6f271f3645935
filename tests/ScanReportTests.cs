/*
 * Tests the LNSS scan report plug-in: reports generated into the viewer, filters built from tabs
 * and saved to pluginLNSSData.xml, the SQL condition each tab makes, the walkers over filter and
 * query XML, and the sorting of the scan list. The constructor and Dispose both call
 * Ui.RestoreData, so every test starts and ends with the shipped data file whatever an earlier
 * test wrote. Generate selects a node, runs its plug-in's Generate toolbar action, and reads back
 * the viewer's heading label and the first column of its rows. Tabs wraps an XML string in a
 * Filter so tab methods can be fed handmade markup.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CommInterface;
using CrystalDecisions.Windows.Forms;
using Framework;
using LNSSPlugIn;
using reporterCRMI;
using Xunit;
using FrameworkPlugin = Framework.FrameworkPlugin;

namespace Tests
{
	public class ScanReportTests : IDisposable
	{
		/// <summary>
		/// This relative path is the form in which SetXMLFileName and SaveFilters take the data
		/// file.
		/// </summary>
		const string DataFile = "\\Plug-ins\\LNSS\\pluginLNSSData.xml";
		/// <summary>
		/// The id is filterPlugIn, then the report id repPlugInScans, then the filter name with its
		/// space kept.
		/// </summary>
		const string FilterId = "filterPlugInrepPlugInScansMail only";

		// each test starts from, and leaves, the shipped filters
		public ScanReportTests()
		{
			Dispose();
		}

		public void Dispose()
		{
			Ui.RestoreData();
		}

		static string[] Generate(mainForm form, string node, out string heading)
		{
			form.toolsTree.SelectedNode = Ui.Node(form, node);
			Ui.Pump();
			IPlugin plugin = ((FrameworkPlugin)form.toolsTree.SelectedNode.Tag).Instance;
			plugin.ToolbarActions.Find("Generate").DoAction();
			Ui.Pump();
			CrystalReportViewer viewer = Ui.Find<CrystalReportViewer>(form);
			heading = Ui.Find<Label>(viewer).Text;
			// Only each row's first column is returned. The heading holds the report name followed
			// by each parameter and its values.
			return Ui.Find<ListView>(viewer).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		[Fact]
		public void GeneratingAReportShowsTheRowsItsSqlReads()
		{
			// a report with no filter of its own is generated from its SQL alone
			string data = Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml");
			XmlDocument doc = new XmlDocument();
			doc.Load(data);
			// The report's own filter element is deleted, so no stored condition narrows the SQL
			// and all six scans come back.
			XmlNode own = doc.SelectSingleNode("//filter[@id='repPlugInTargets']");
			own.ParentNode.RemoveChild(own);
			doc.Save(data);
			using (mainForm form = Ui.StartConsole())
			{
				string heading;
				Assert.Equal(new[] { "S-0001", "S-0002", "S-0003", "S-0004", "S-0005", "S-0006" }, Generate(form, "Scans", out heading));
				Assert.StartsWith("Scans", heading);
				// The per-target report gives one row for each of the three targets.
				Assert.Equal(new[] { "192.168.10.5", "fileserver", "mailserver" }, Generate(form, "Finished scans per target", out heading));
			}
		}

		[Fact]
		public void ANumberParameterOfAReportTakesADecimalValue()
		{
			string report = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rpt");
			// A small report file naming the report and one NumberParameter called limit.
			File.WriteAllText(report, "report=Sessions\nparameter=limit;NumberParameter\n");
			using (ReportPlugIn.CrystalUserControl control = new ReportPlugIn.CrystalUserControl(null))
			{
				// The parameter table gives limit the text 2.5. The heading must show 2.5 as
				// given, not a rounded whole number.
				control.LoadReport(report, new PlugInClass().GetConnectionString(null), new object[] { "SELECT [Session] FROM [Scans]", "" }, "", "", "", null, new string[,] { { "limit", "2.5" } }, new object[0]);
				Assert.EndsWith("limit: 2.5 ", Ui.Find<Label>(Ui.Find<CrystalReportViewer>(control)).Text);
			}
			File.Delete(report);
		}

		[Fact]
		public void AFilteredReportShowsTheMatchingRowsAndItsScanItemsAsParameters()
		{
			using (mainForm form = Ui.StartConsole())
			{
				IPlugin app = ((FrameworkPlugin)Ui.Node(form, "Scan Report Application").Tag).Instance;
				// CreateFilter adds a filter named Mail only under the Scans report. The form is
				// disposed before the data file is edited below, and a fresh form then reads the
				// saved file.
				app.OnRequest(null, "CreateFilter", "repPlugInScans", "Mail only");
			}
			// what the filter's tabs save: a condition, a period of December 2025 and one scan item
			reporterCRMI.Framework fw = new reporterCRMI.Framework();
			fw.SetXMLFileName(DataFile);
			FilterFramework ff = fw.LNSSData;
			// MoveToTool accepts a filter id and moves to the tool that owns it, as
			// FiltersAreFoundByToolOrFilterIdCheckedForNamesAndRemoved shows with GetParentID.
			ff.MoveToTool(FilterId);
			Filter filter = ff.FindFilter(FilterId);
			filter.SetProperty("visible", false, "1");
			filter.SelectTab("tabGeneral");
			filter.RemoveAllQueries();
			filter.AddQuery();
			filter.SetQueryProperty("name", "Scan target");
			filter.SetQueryProperty("stringcondition", "is");
			// A null property name sets the query's own text, which is where the General tab keeps
			// a condition's value, as the markup in the General tab test shows.
			filter.SetQueryProperty(null, "mailserver");
			filter.SelectTab("tabPeriod");
			// Period type 3 is the range type, read from rangeFirst and rangeLast, as the period
			// test below traces.
			filter.SetProperty("selectedType", true, "3");
			filter.SetProperty("rangeFirst", true, "12/01/2025 12:00:00 AM");
			filter.SetProperty("rangeLast", true, "12/31/2025 11:59:00 PM");
			filter.SelectTab("tabScanFilterItems");
			filter.AddQuery();
			// The single scan item insShowTableHeader should appear as show_table True in the
			// heading, while items not chosen, such as show_basic, stay False.
			filter.SetQueryProperty("value", "insShowTableHeader");
			filter.SaveFilters(DataFile);

			using (mainForm form = Ui.StartConsole())
			{
				string heading;
				// Only two scans match both the target condition and the period range.
				Assert.Equal(new[] { "S-0002", "S-0005" }, Generate(form, "Mail only", out heading));
				Assert.Contains("show_table: True", heading);
				Assert.Contains("show_basic: False", heading);
			}
		}

		[Fact]
		public void RemovingAFilterAfterConfirmationTakesItFromTheTreeAndTheFile()
		{
			string xml = File.ReadAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"));
			// The first empty Filters element is replaced by one holding a single visible filter
			// named Old under the Scans report.
			File.WriteAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"), new System.Text.RegularExpressions.Regex("<Filters />").Replace(xml,
				"<Filters><filter id=\"filterPlugInrepPlugInScansOld\" name=\"Old\" visible=\"1\" /></Filters>", 1));
			using (mainForm form = Ui.StartConsole())
			{
				form.toolsTree.SelectedNode = Ui.Node(form, "Old");
				Ui.Pump();
				IPlugin plugin = ((FrameworkPlugin)form.toolsTree.SelectedNode.Tag).Instance;
				// The confirmation box is answered with its Yes button, compared with the
				// access-key ampersand removed.
				Ui.Answer(() => plugin.ToolbarActions.Find("Remove").DoAction(),
					box => Ui.All<Button>(box).First(b => b.Text.Replace("&", "") == "Yes").PerformClick());

				// The filter leaves the tree at once. After the form is disposed, the file check
				// below shows it was removed from the data file too.
				Assert.Empty(Ui.Node(form, "Scans").Nodes);
			}
			Assert.DoesNotContain("filterPlugInrepPlugInScansOld", File.ReadAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml")));
		}

		[Fact]
		public void TheScanPickedInTheSortedScanListIsTheOneSaved()
		{
			string xml = File.ReadAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"));
			File.WriteAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml"), new System.Text.RegularExpressions.Regex("<Filters />").Replace(xml,
				"<Filters><filter id=\"filterPlugInrepPlugInScansPicked\" name=\"Picked\" visible=\"1\"><tabGeneral><queries /></tabGeneral>" +
				"<tabPeriod selectedType=\"4\" /><tabScanSelection useLastScan=\"False\" scanSession=\"\" />" +
				"<tabScanFilterItems><queries><query value=\"insShowTableHeader\" /></queries></tabScanFilterItems></filter></Filters>", 1));
			using (mainForm form = Ui.StartConsole())
			{
				form.toolsTree.SelectedNode = Ui.Node(form, "Picked");
				Ui.Pump();
				IPlugin plugin = ((FrameworkPlugin)form.toolsTree.SelectedNode.Tag).Instance;
				string shown = null;
				Ui.Answer(() => plugin.ToolbarActions.Find("Properties").DoAction(), page =>
				{
					TabScanSelection tab = Ui.Find<TabScanSelection>(page);
					ListView scans = Ui.Find<ListView>(tab);
					((TabControl)tab.Parent.Parent).SelectedTab = (TabPage)tab.Parent;
					Ui.Pump();
					// The ColumnClick handler is private, so it is called through reflection with
					// the list as its sender.
					foreach (int column in new[] { 0, 2 }) // the Target header, then the Date header
						typeof(TabScanSelection).GetMethod("listViewScans_ColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
							.Invoke(tab, new object[] { scans, new ColumnClickEventArgs(column) });
					// The row is picked by its text after sorting, so the saved session must be
					// that row's scan, not the scan at the same index in unsorted order.
					scans.Items.Cast<ListViewItem>().Single(i => i.Text == "mailserver" && i.SubItems[1].Text == "Quick scan").Selected = true;
					Ui.Field<Button>(page, "buttonApply").PerformClick(); // saves, and loads the sorted list again
					// This records the row count and the selected row after Apply has saved and
					// loaded the list again.
					shown = scans.Items.Count + " " + scans.SelectedItems[0].Text + " " + scans.SelectedItems[0].SubItems[1].Text;
					Ui.Field<Button>(page, "buttonOk").PerformClick();
				});
				Assert.Equal("6 mailserver Quick scan", shown);
			}
			Assert.Contains("scanSession=\"S-0005\"", File.ReadAllText(Path.Combine(Ui.Out, "data/Plug-ins/LNSS/pluginLNSSData.xml")));
		}

		static Filter Tabs(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			// The Filter is built directly from the element, with no file involved.
			return new Filter(doc.DocumentElement, doc);
		}

		[Fact]
		public void TheGeneralTabJoinsItsConditionsAndEscapesTheirValues()
		{
			Filter filter = Tabs("<filter><tabGeneral><queries>" +
				"<query name=\"Scan target\" stringcondition=\"contains\" operator=\"\" perscan=\"False\">O'Brien [x]*%#</query>" +
				"<query name=\"Scan state\" stringcondition=\"ended\" operator=\"OR\" perscan=\"True\"></query>" +
				"<query name=\"Unknown\" stringcondition=\"is\" operator=\"AND\">x</query></queries></tabGeneral></filter>");

			// The first value doubles its quote and wraps [, ], *, % and # in brackets so LIKE
			// takes them literally, between the % wildcards. Its empty operator adds nothing
			// before it. The second condition is joined by its own operator OR. The Unknown query
			// adds no SQL.
			Assert.Equal("(([Scans].[ScanTarget] LIKE '%O''Brien [[]x[]][*][%][#]%')OR ([Scans].[ScansEnded]=1))", new TabGeneral().GetDataParam(new PlugInClass(), filter));
		}

		[Fact]
		public void ThePeriodTabMakesTheConditionOfEachPeriodType()
		{
			TabPeriod tab = new TabPeriod();
			// The whole-day part is the first five characters of today's day number, for example
			// 46001, so only that part is compared while the clock moves on.
			string today = DateTime.Now.ToOADate().ToString();
			Assert.StartsWith("(int([Scans].[CreatedOn])=int(" + today.Substring(0, 5), tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"0\" relativeVal=\"0\" /></f>")));
			// Type 1 is a single day: the whole part of CreatedOn must equal the day number, here
			// 46001.
			Assert.Equal("(int([Scans].[CreatedOn])=int(46001))", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"1\" dayDate=\"12/10/2025 12:00:00 AM\" /></f>")));
			// Type 2 is a month. monthMonth counts from 0, so 11 becomes month 12 in the SQL, and
			// monthYear is used as given.
			Assert.Equal("((datepart(\"m\", [Scans].[CreatedOn]) = 12) AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = 2025))", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"2\" monthMonth=\"11\" monthYear=\"2025\" /></f>")));
			// Type 3 is a range from rangeFirst's day number to rangeLast's, where 12:00 PM adds
			// half a day: 46000 to 46001.5.
			Assert.Equal("(([Scans].[CreatedOn]>=46000) AND ([Scans].[CreatedOn]<=46001.5))", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"3\" rangeFirst=\"12/09/2025 12:00:00 AM\" rangeLast=\"12/10/2025 12:00:00 PM\" /></f>")));
			// Type 4 gives no period condition at all: null, not an empty string.
			Assert.Null(tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"4\" /></f>")));

			// a day number is written with a point whatever the regional settings
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.Equal("(([Scans].[CreatedOn]>=46000) AND ([Scans].[CreatedOn]<=46001.5))", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"3\" rangeFirst=\"12/09/2025 12:00:00 AM\" rangeLast=\"12/10/2025 12:00:00 PM\" /></f>")));
			}
			finally
			{
				// The earlier culture is put back in finally so later tests run under their own
				// settings even if the assert fails.
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void TheConditionDialogGoesBackToTheChosenConditionWhenItsListLosesTheSelection()
		{
			using (LNSSFilterQuery dialog = new LNSSFilterQuery("Scan state", 1, "", "\\Plug-ins\\LNSS"))
			{
				dialog.Show();
				Ui.Pump();
				// Query Scan state with index 1 opens on its second condition, did not end.
				// Clearing the selection must leave that text in place.
				Assert.Equal("did not end", dialog.comboCondition.Text);
				dialog.comboCondition.SelectedIndex = -1;
				Assert.Equal("did not end", dialog.comboCondition.Text);
			}
		}

		[Fact]
		public void TheScanSelectionTabNamesTheChosenOrTheLastScanOnlyWhenThePeriodUsesScans()
		{
			TabScanSelection tab = new TabScanSelection();
			// With period type 4 the chosen session is named and its quote doubled. When
			// useLastScan is set, the last scan, S-0006, is used instead of the stored S-0001.
			Assert.Equal("([Scans].[Session]='S-0''2')", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"4\" /><tabScanSelection useLastScan=\"False\" scanSession=\"S-0'2\" /></f>")));
			Assert.Equal("([Scans].[Session]='S-0006')", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"4\" /><tabScanSelection useLastScan=\"True\" scanSession=\"S-0001\" /></f>")));
			// Any other period type gives an empty string here, unlike TabPeriod's null.
			Assert.Equal("", tab.GetDataParam(null, Tabs("<f><tabPeriod selectedType=\"3\" /><tabScanSelection useLastScan=\"True\" /></f>")));
		}

		[Fact]
		public void ASilentCheckOfTheItemsTabRefusesNoItemsWithoutABox()
		{
			bool valid = true;
			int boxes = 0;
			// ValidateData(true) is the silent check: with no items chosen it must return false
			// and open no box.
			try { Ui.Answer(() => valid = new EntityPluginScanFilters.UserControlItems().ValidateData(true), box => { boxes++; box.Close(); }); }
			catch (InvalidOperationException) { } // no box was opened
			Assert.False(valid);
			Assert.Equal(0, boxes);
		}

		[Fact]
		public void TheTabsConditionsAreJoinedWithAnd()
		{
			// Null and empty entries are dropped and the rest are joined with AND into one
			// element. When nothing is left, that single element is null.
			Assert.Equal(new object[] { "(a) AND (b)" }, new PlugInClass().GetCustomParamList(new object[] { null, "(a)", "", "(b)" }));
			Assert.Equal(new object[] { null }, new PlugInClass().GetCustomParamList(new object[] { null, "" }));
		}

		[Fact]
		public void FiltersAreFoundByToolOrFilterIdCheckedForNamesAndRemoved()
		{
			XmlDocument doc = new XmlDocument();
			// Two tools are set up. repA owns filters One and Two; repB owns none. Each tool also
			// carries a filter element with its own id and report name.
			doc.LoadXml("<Configuration><Tools>" +
				"<tool toolId=\"repA\" accessstring=\"A\"><filter id=\"repA\" name=\"Report A\" /><Filters><filter id=\"filterPlugInrepAOne\" name=\"One\" /><filter id=\"filterPlugInrepATwo\" name=\"Two\" /></Filters></tool>" +
				"<tool toolId=\"repB\" accessstring=\"B\"><filter id=\"repB\" name=\"Report B\" /><Filters /></tool></Tools></Configuration>");
			FilterFramework ff = new FilterFramework(doc.SelectSingleNode("Configuration/Tools"), doc);

			ff.MoveToTool("repB");
			Assert.Equal("B", ff.GetProperty("accessstring"));
			ff.MoveToTool("filterPlugInrepATwo");
			Assert.Equal("repA", ff.GetParentID());
			Assert.Equal("Two", ff.FindFilter("filterPlugInrepATwo").GetProperty("name", false));

			// Names are compared ignoring case and surrounding spaces, and the tool's own report
			// name counts too. The filter being checked may keep its own name, and another tool's
			// filters are not consulted.
			Assert.True(ff.NodeExists(" one ", "filterPlugInrepANew", "repA"));
			Assert.True(ff.NodeExists("Report A", "filterPlugInrepANew", "repA"));
			Assert.False(ff.NodeExists("One", "filterPlugInrepAOne", "repA"));
			Assert.False(ff.NodeExists("One", "x", "repB"));

			ff.MoveToTool("repA");
			ff.RemoveFilter("filterPlugInrepAOne");
			// One child filter is left after removal, and a tool id that matches nothing gives a
			// count of 0.
			Assert.Equal(1, ff.ChildFiltersCount);
			Assert.Null(ff.FindFilter("filterPlugInrepAOne"));
			ff.MoveToTool("nothing");
			Assert.Equal(0, ff.ChildFiltersCount);
		}

		[Fact]
		public void TheQueriesAndTheirConditionsAreWalkedInOrder()
		{
			reporterCRMI.Framework fw = new reporterCRMI.Framework();
			// Queries, and then the conditions of the current query, are read in file order. The
			// Next calls return null past the end, and a Move call returns false for a name it
			// cannot find.
			fw.SetXMLFileName("\\Plug-ins\\LNSS\\queries.xml");
			FilterQuery queries = fw.LNSSFilterQuery;

			Assert.Equal("Scan target", queries.GetFirstQuery());
			Assert.Equal("Scan profile", queries.GetNextQuery());
			Assert.Equal("Scan state", queries.GetNextQuery());
			Assert.Null(queries.GetNextQuery());
			Assert.True(queries.MoveToQuery("Scan state"));
			Assert.Equal("ended", queries.GetFirstCondition());
			Assert.Equal("did not end", queries.GetNextCondition());
			Assert.Null(queries.GetNextCondition());
			Assert.True(queries.MoveToCondition("ended"));
			// TestSQL for ended is the same text the General tab puts into its SQL for that
			// condition.
			Assert.Equal("[Scans].[ScansEnded]=1", queries.GetConditionProperty("TestSQL"));
			Assert.False(queries.MoveToQuery("Nothing"));
		}

		[Fact]
		public void TheScanListSortsDatesAsDatesAndTextAsText()
		{
			// The comparer type is looked up by name in the plug-in's assembly and is used only
			// through reflection.
			Type comparer = typeof(PlugInClass).Assembly.GetType("LNSSPlugIn.ListViewItemComparer");
			ListView list = new ListView();
			list.Columns.Add("Target");
			list.Columns.Add("Date");
			list.Items.Add(new ListViewItem(new[] { "b", "12/10/2025 9:00:00 AM" }));
			list.Items.Add(new ListViewItem(new[] { "a", "2/1/2026 9:00:00 AM" }));
			list.Items.Add(new ListViewItem(new[] { "c", "12/9/2025 9:00:00 AM" }));
			list.CreateControl(); // the list is shown when it is sorted

			// Sorting column 1 must order by date. As text, b's date would sort before c's; as
			// dates, c's comes first and a's last.
			comparer.GetMethod("SortList").Invoke(null, new object[] { list, 1, SortOrder.Ascending });
			Assert.Equal(new[] { "c", "b", "a" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
			// The sorted column gets image index 3 and the other column gets 1.
			Assert.Equal(new[] { 3, 1 }, list.Columns.Cast<ColumnHeader>().Select(c => c.ImageIndex));

			IComparer byTextDescending = (IComparer)Activator.CreateInstance(comparer, 0, SortOrder.Descending);
			// Compare is called on the items directly, so this check does not depend on the list's
			// own sort.
			Assert.True(byTextDescending.Compare(list.Items[0], list.Items[1]) < 0); // "c" before "b"
			Assert.True(byTextDescending.Compare(list.Items[2], list.Items[0]) > 0); // "a" after "c"
		}
	}
}
