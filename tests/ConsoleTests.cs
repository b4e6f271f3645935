/*
 * Starts the console through the Ui helpers and checks several things: the tools tree it builds,
 * the toolbar and page that a selected node brings up, and how requests, renames and deletes sent
 * through IFramework reach plug-ins and tree nodes. Each test opens its own mainForm and disposes
 * of it when its using block ends. The nested Recorder plug-in is the target for requests. It
 * keeps the last method name with its arguments and always answers 7, so a result of 7 shows a
 * request reached it and 0 shows it reached nothing.
 */
using System.Linq;
using System.Windows.Forms;
using CommInterface;
using FrameworkPlugin = Framework.FrameworkPlugin;
using Framework;
using generalInfo;
using Xunit;

namespace Tests
{
	public class ConsoleTests
	{
		[Fact]
		public void TheConsoleStartsWithTheToolsTreeAndItsPlugins()
		{
			using (mainForm form = Ui.StartConsole())
			{
				TreeNode root = form.toolsTree.Nodes[0];
				Assert.Equal("Report Console", root.Text);
				// Assert.Equal on the sequences checks order as well as membership, so General
				// must come before Scan Reports.
				Assert.Equal(new[] { "General", "Scan Reports" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal(new[] { "Licensing", "Scheduled Reports" }, root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
				// A node's Tag holds a Framework.FrameworkPlugin whose Instance is the plug-in
				// object, so these type checks show which plug-in class backs each node.
				Assert.IsType<licensingInfo.licensingInfoPlugin>(((FrameworkPlugin)Ui.Node(form, "Licensing").Tag).Instance);
				Assert.IsType<LNSSPlugIn.PlugInClass>(((FrameworkPlugin)Ui.Node(form, "Scan Report Application").Tag).Instance);
				Assert.Equal("Tools", form.Menu.MenuItems[0].Text.Replace("&", ""));
				// The first item of the Tools menu is expected to select the Licensing node.
				form.Menu.MenuItems[0].MenuItems[0].PerformClick();
				Assert.Equal("Licensing", form.toolsTree.SelectedNode.Text);
			}
		}

		[Fact]
		public void SelectingANodeShowsItsPluginControlAndToolbar()
		{
			using (mainForm form = Ui.StartConsole())
			{
				form.toolsTree.SelectedNode = Ui.Node(form, "Licensing");
				Ui.Pump();

				Assert.NotNull(Ui.Find<licensingInfo.licensingInfoPluginControl>(form));
				ToolBar toolBar = form.Controls.OfType<ToolBar>().Single();
				Assert.Equal(new[] { "License Product..." }, toolBar.Buttons.Cast<ToolBarButton>().Select(b => b.Text));
				Assert.NotEqual(0, Ui.Ink(toolBar));
				// The first button's place is kept so that the click below lands where that button
				// was drawn before the node changed.
				System.Drawing.Rectangle place = toolBar.Buttons[0].Rectangle;

				// a node whose plug-in gives no buttons: the bar shows none, and a click where one was runs nothing
				form.toolsTree.SelectedNode = Ui.Node(form, "Scheduled Reports");
				Ui.Pump();
				Assert.Equal(0, Ui.Ink(toolBar));
				string opened = null;
				try { Ui.Answer(() => Ui.Click(toolBar, place.X + place.Width / 2, place.Y + place.Height / 2), box => { opened = box.Text; box.Close(); }); }
				catch (System.InvalidOperationException) { } // no box was opened
				Assert.Null(opened);
			}
		}

		[Fact]
		public void AGroupPageListsItsToolsAndPickingOneSelectsItsNode()
		{
			using (mainForm form = Ui.StartConsole())
			{
				form.toolsTree.SelectedNode = Ui.Node(form, "General");
				Ui.Pump();

				AxSHDocVw.AxWebBrowser browser = Ui.Find<AxSHDocVw.AxWebBrowser>(form);
				// The browser's first child control carries the page text. The scan tool belongs
				// to the other group, so the General page must not list it.
				string page = browser.Controls[0].Text;
				Assert.Contains("Licensing", page);
				Assert.Contains("Scheduled Reports", page);
				Assert.DoesNotContain("Scan Report Application", page);

				// The page's script reaches the console through window.external, which the
				// document's UI handler gives out. Calling OnToolSelected with the lower-case id
				// acts as that script would.
				object external;
				((mshtml.HTMLDocument)browser.Document).UIHandler.GetExternal(out external);
				((IToolChange)external).OnToolSelected("licensing");
				Ui.Pump();
				Assert.Equal("Licensing", form.toolsTree.SelectedNode.Text);
			}
		}

		[Fact]
		public void RequestsGoToTheMainWindowOrToAPluginWhoseNodeIsBroughtToFront()
		{
			using (mainForm form = Ui.StartConsole())
			{
				IFramework comm = ((FrameworkPlugin)form.toolsTree.Nodes[0].Tag).Instance.Framework;
				Recorder recorder = new Recorder();
				// This adds a node named Recorded, with id recorded, under the general node, and
				// routes its requests to the recorder.
				comm.AddSubnodes(recorder, "general", "Recorded", "recorded", null, null);

				// Without the bring-to-front flag the request still returns the plug-in's 7, but
				// the root stays selected. The call below sets the flag, and the Recorded node is
				// then selected.
				Assert.Equal(7, comm.SendRequest(null, "recorded", "Ping", false, "a"));
				Assert.Equal("Ping a", recorder.Last);
				Assert.Equal("Report Console", form.toolsTree.SelectedNode.Text);

				comm.SendRequest(null, "recorded", "Ping", true, "b");
				Assert.Equal("Recorded", form.toolsTree.SelectedNode.Text);
				Assert.Equal("Ping b", recorder.Last);

				recorder.Last = null;
				// A RefreshNode request to MainApp makes the console send SetItemId to the plug-in
				// of the selected node. Here that is the recorder, because its node was brought to
				// front above.
				comm.SendRequest(null, "MainApp", "RefreshNode", false);
				Assert.Equal("SetItemId recorded", recorder.Last);
				Assert.Equal(0, comm.SendRequest(null, "nobody", "Ping", true));
			}
		}

		[Fact]
		public void RenamingAFilterNodeRenamesItsIdAndDeletingANodeRemovesIt()
		{
			using (mainForm form = Ui.StartConsole())
			{
				IFramework comm = ((FrameworkPlugin)form.toolsTree.Nodes[0].Tag).Instance.Framework;
				Recorder recorder = new Recorder();
				comm.AddSubnodes(recorder, "appPlugInLNSS", "Report", "repPlugInX", null, null);
				// A filter id is filterPlugIn, then the parent's id, then the filter name.
				// Renaming to New is expected to rebuild the id as filterPlugInrepPlugInXNew.
				comm.AddSubnodes(recorder, "repPlugInX", "Old", "filterPlugInrepPlugInXOld", null, null);

				comm.RenameNode("filterPlugInrepPlugInXOld", "New");
				Assert.Equal("New", Ui.Node(form, "New").Text);
				Assert.Equal("filterPlugInrepPlugInXNew", ((FrameworkPlugin)Ui.Node(form, "New").Tag).PluginID);

				comm.DeleteNode("filterPlugInrepPlugInXNew");
				Assert.Empty(Ui.Node(form, "Report").Nodes);
				Assert.Equal(0, comm.SendRequest(null, "filterPlugInrepPlugInXNew", "Ping", true));
				// Last stays null because the request to the deleted id reached no plug-in, and it
				// also returned 0.
				Assert.Null(recorder.Last);
			}
		}

		/// <summary>
		/// This derives from CommInterface.FrameworkPlugin, not from the Framework.FrameworkPlugin
		/// that the alias above names, and it supplies IPlugin's OnRequest itself.
		/// </summary>
		class Recorder : CommInterface.FrameworkPlugin, IPlugin
		{
			public string Last;

			public int OnRequest(IPlugin sender, string method, params object[] list)
			{
				Last = method + " " + string.Join(" ", list);
				return 7;
			}
		}
	}
}
