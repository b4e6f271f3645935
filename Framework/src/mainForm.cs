/*
 * Builds the main window at start-up: the tools tree and the plug-ins behind its nodes, then the
 * main menu. Each FrameworkPlugin entry is tied both ways to its tree node, through node.Tag and
 * its TreeNode. Selecting a node goes through ShowPlugin, which shows that plug-in's control and
 * rebuilds the tool bar from its actions. Right-clicks build a context menu from the plug-in's
 * actions, main menu items forward their action through FrameworkComm.SendRequest, and closing
 * disposes the initialized plug-ins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommInterface;
using GarreNo;
using reporterCRMI;

namespace Framework
{
	/// <summary>
	/// The main window: the tree of tools from frameConfig.xml, the page of the selected
	/// node's plug-in, its tool bar and right-click menu, the main menu and the status bar.
	/// </summary>
	public class mainForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ImageList imageListMain;
		public System.Windows.Forms.TreeView toolsTree;
		public System.Windows.Forms.StatusBar statusBarMain;
		private System.Windows.Forms.StatusBarPanel statusBarPanelInfo;
		private System.Windows.Forms.StatusBarPanel statusBarPanelState;
		private System.Windows.Forms.Splitter splitterMain;
		private System.Windows.Forms.Panel panelPlugin;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.ImageList imageListToolbar;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The one FrameworkComm given to every plug-in as its IFramework; its Plugins list holds
		/// an entry per tool plug-in and per sub-node a plug-in adds.
		/// </summary>
		private FrameworkComm frameworkComm = new FrameworkComm();

		public mainForm()
		{
			InitializeComponent();
			// Set before LoadTools because plug-ins answering addSubNodes call back into
			// AddSubnodes, which adds icons through formMain.imageListMain.
			frameworkComm.formMain = this;
			LoadTools();
			LoadMainMenu();
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new mainForm());
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Index 0 of imageListMain holds a blank bitmap, so icons added later start at index 1.
		/// Docking follows reverse z-order: the status bar, tool bar, tree and splitter, added
		/// last, dock first, and panelPlugin, added first, fills what is left.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageListMain = new System.Windows.Forms.ImageList(this.components);
			this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
			this.toolsTree = new System.Windows.Forms.TreeView();
			this.statusBarMain = new System.Windows.Forms.StatusBar();
			this.statusBarPanelInfo = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelState = new System.Windows.Forms.StatusBarPanel();
			this.splitterMain = new System.Windows.Forms.Splitter();
			this.panelPlugin = new System.Windows.Forms.Panel();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelState)).BeginInit();
			this.SuspendLayout();
			// 
			// imageListMain
			// 
			this.imageListMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListMain.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListMain.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// imageListToolbar
			// 
			this.imageListToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListToolbar.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// toolsTree
			// 
			this.toolsTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolsTree.HideSelection = false;
			this.toolsTree.ImageList = this.imageListMain;
			this.toolsTree.Location = new System.Drawing.Point(0, 28);
			this.toolsTree.Name = "toolsTree";
			this.toolsTree.Size = new System.Drawing.Size(240, 500);
			this.toolsTree.TabIndex = 0;
			this.toolsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.toolsTree_AfterSelect);
			this.toolsTree.Enter += new System.EventHandler(this.toolsTree_Enter);
			this.toolsTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolsTree_MouseDown);
			this.toolsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolsTree_MouseUp);
			// 
			// statusBarMain
			// 
			this.statusBarMain.Location = new System.Drawing.Point(0, 528);
			this.statusBarMain.Name = "statusBarMain";
			this.statusBarMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.statusBarPanelInfo,
				this.statusBarPanelState});
			this.statusBarMain.ShowPanels = true;
			this.statusBarMain.Size = new System.Drawing.Size(792, 22);
			this.statusBarMain.TabIndex = 3;
			// 
			// statusBarPanelInfo
			// 
			this.statusBarPanelInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelInfo.Text = "Ready";
			// 
			// statusBarPanelState
			// 
			this.statusBarPanelState.Width = 160;
			// 
			// splitterMain
			// 
			this.splitterMain.Location = new System.Drawing.Point(240, 28);
			this.splitterMain.Name = "splitterMain";
			this.splitterMain.Size = new System.Drawing.Size(3, 500);
			this.splitterMain.TabIndex = 1;
			this.splitterMain.TabStop = false;
			// 
			// panelPlugin
			// 
			this.panelPlugin.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPlugin.Location = new System.Drawing.Point(243, 28);
			this.panelPlugin.Name = "panelPlugin";
			this.panelPlugin.Size = new System.Drawing.Size(549, 500);
			this.panelPlugin.TabIndex = 2;
			// 
			// toolBarMain
			// 
			this.toolBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarMain.DropDownArrows = true;
			this.toolBarMain.ImageList = this.imageListToolbar;
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ShowToolTips = true;
			this.toolBarMain.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBarMain.Size = new System.Drawing.Size(792, 28);
			this.toolBarMain.TabIndex = 4;
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
			// 
			// mainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 550);
			this.Controls.Add(this.panelPlugin);
			this.Controls.Add(this.splitterMain);
			this.Controls.Add(this.toolsTree);
			this.Controls.Add(this.toolBarMain);
			this.Controls.Add(this.statusBarMain);
			this.Menu = this.mainMenu;
			this.Name = "mainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Report Console";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.mainForm_Closing);
			this.Shown += new System.EventHandler(this.mainForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelState)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Tools tree
		/// <summary>
		/// Builds the tree from frameConfig.xml, loads each tool's plug-in, then lets
		/// every plug-in add its sub-nodes.
		/// </summary>
		private void LoadTools()
		{
			reporterCRMI.Framework fx = new reporterCRMI.Framework();
			for (FxTool tool = fx.MainTool.GetFirstChildTool(); tool != null; tool = fx.MainTool.GetNextChildTool())
				toolsTree.Nodes.Add(LoadTool(tool));

			// Copied to an array so the loop visits only the plug-ins loaded from the
			// configuration, not the entries that AddSubnodes appends while the requests run.
			FrameworkPlugin[] loaded = new FrameworkPlugin[frameworkComm.Plugins.Count];
			((System.Collections.ICollection)frameworkComm.Plugins).CopyTo(loaded, 0);
			foreach (FrameworkPlugin pie in loaded)
				pie.Instance.OnRequest(null, "addSubNodes");
			toolsTree.ExpandAll();
		}

		/// <summary>
		/// A tool with an empty dll property becomes a plain node with no Tag. AddPlugin returns
		/// null when the file is missing or holds no public, non-abstract IPlugin type; otherwise
		/// it returns the last such type it created, and that entry is tied to this node.
		/// </summary>
		private TreeNode LoadTool(FxTool tool)
		{
			TreeNode node = new TreeNode(tool.GetProperty("name"));
			string dll = tool.GetProperty("dll");
			if (dll.Length > 0)
			{
				FrameworkPlugin pie = frameworkComm.AddPlugin(tool.GetProperty("id"), dll, tool.GetProperty("parameters"));
				if (pie != null)
				{
					pie.TreeNode = node;
					node.Tag = pie;
					Bitmap icon = pie.Instance.Icon;
					if (icon != null)
					{
						imageListMain.Images.Add(icon);
						// Count - 1 is the icon just added: after the blank image and two earlier
						// icons, this icon lands at index 3.
						node.ImageIndex = node.SelectedImageIndex = imageListMain.Images.Count - 1;
					}
				}
				else
					LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "mainForm.LoadTool - cannot load {0}", dll);
			}
			for (FxTool child = tool.GetFirstChildTool(); child != null; child = tool.GetNextChildTool())
				node.Nodes.Add(LoadTool(child));
			return node;
		}

		private void mainForm_Shown(object sender, System.EventArgs e)
		{
			// Selecting the first root fires AfterSelect, so its plug-in is shown and initialized
			// as the window appears.
			if (toolsTree.Nodes.Count > 0)
				toolsTree.SelectedNode = toolsTree.Nodes[0];
		}

		private void toolsTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ShowPlugin(e.Node);
		}

		/// <summary>
		/// Shows the node's plug-in control (initializing the plug-in the first time) and its tool bar.
		/// </summary>
		private void ShowPlugin(TreeNode node)
		{
			// Removing the previous control does not dispose it; the plug-in still owns it and
			// gets it back on the next selection.
			panelPlugin.Controls.Clear();
			FrameworkPlugin pie = node == null ? null : node.Tag as FrameworkPlugin;
			if (pie != null && pie.Instance != null)
			{
				// Sub-node entries made by AddSubnodes share their parent's plug-in instance, so
				// the entry's PluginID is sent first to tell the plug-in which node it now serves.
				pie.Instance.OnRequest(null, "SetItemId", pie.PluginID);
				UserControl control = pie.Instance.PluginControl;
				if (control != null)
				{
					control.Dock = DockStyle.Fill;
					panelPlugin.Controls.Add(control);
				}
				if (!pie.Initialized)
				{
					pie.Instance.Initialize();
					pie.Initialized = true;
				}
			}
			BuildToolbar(pie);
		}

		public void RefreshNode(TreeNode node)
		{
			ShowPlugin(node);
		}

		public void toolsTree_Enter(object sender, System.EventArgs e)
		{
			BuildToolbar(toolsTree.SelectedNode == null ? null : toolsTree.SelectedNode.Tag as FrameworkPlugin);
		}

		private void toolsTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// A TreeView does not select on right-click, so the node under the mouse is
				// selected here; MouseUp then builds the menu for it, and AfterSelect shows its
				// plug-in.
				TreeNode node = toolsTree.GetNodeAt(e.X, e.Y);
				if (node != null)
					toolsTree.SelectedNode = node;
			}
		}

		private void toolsTree_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			FrameworkPlugin pie = toolsTree.SelectedNode == null ? null : toolsTree.SelectedNode.Tag as FrameworkPlugin;
			if (e.Button != MouseButtons.Right || pie == null || pie.Instance == null)
				return;
			ActionsCollection actions = pie.Instance.ContextMenuActions;
			if (actions == null || actions.Count == 0)
				return;
			ContextMenu menu = new ContextMenu();
			AddMenuItems(menu.MenuItems, actions);
			menu.Show(toolsTree, new Point(e.X, e.Y));
		}
		#endregion

		#region Tool bar and menus from actions
		private void BuildToolbar(FrameworkPlugin pie)
		{
			// one by one: under Mono, Buttons.Clear() leaves the painted, clickable buttons as they were
			while (toolBarMain.Buttons.Count > 0)
				toolBarMain.Buttons.RemoveAt(0);
			// Cleared so image indices restart at 0 and match only this plug-in's buttons.
			imageListToolbar.Images.Clear();
			ActionsCollection actions = pie == null || pie.Instance == null ? null : pie.Instance.ToolbarActions;
			if (actions == null)
				return;
			foreach (ActionItem action in actions)
			{
				if (action.StartsGroup && toolBarMain.Buttons.Count > 0)
				{
					ToolBarButton separator = new ToolBarButton();
					separator.Style = ToolBarButtonStyle.Separator;
					toolBarMain.Buttons.Add(separator);
				}
				ToolBarButton button = new ToolBarButton(action.Caption);
				button.ToolTipText = action.Hint.Length > 0 ? action.Hint : action.Caption;
				button.Enabled = action.Enabled;
				button.Pushed = action.Checked;
				button.Tag = action;
				if (action.ItemImage != null)
				{
					imageListToolbar.Images.Add(action.ItemImage);
					button.ImageIndex = imageListToolbar.Images.Count - 1;
				}
				if (action.SubActions.Count > 0)
				{
					button.Style = ToolBarButtonStyle.DropDownButton;
					button.DropDownMenu = new ContextMenu();
					AddMenuItems(button.DropDownMenu.MenuItems, action.SubActions);
				}
				toolBarMain.Buttons.Add(button);
			}
		}

		private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ActionItem action = e.Button.Tag as ActionItem;
			if (action != null)
				action.DoAction();
		}

		private void AddMenuItems(Menu.MenuItemCollection items, ActionsCollection actions)
		{
			foreach (ActionItem action in actions)
			{
				if (action.StartsGroup && items.Count > 0)
					items.Add("-");
				// Copied to a local so each delegate captures its own action even where the
				// foreach variable is shared by all iterations.
				ActionItem clicked = action;
				MenuItem item = new MenuItem(action.Caption, delegate { clicked.DoAction(); });
				item.Enabled = action.Enabled;
				item.Checked = action.Checked;
				item.DefaultItem = action.Default;
				AddMenuItems(item.MenuItems, action.SubActions);
				items.Add(item);
			}
		}

		/// <summary>
		/// The main menu from MainMenuConfig; an item with an action sends it to its tool.
		/// </summary>
		private void LoadMainMenu()
		{
			reporterCRMI.Framework fx = new reporterCRMI.Framework();
			AddMainMenuItems(mainMenu.MenuItems, fx.MainMenu);
		}

		private void AddMainMenuItems(Menu.MenuItemCollection items, FxMenu parent)
		{
			for (FxMenu menu = parent.GetFirstChildMenu(); menu != null; menu = parent.GetNextChildMenu())
			{
				MenuItem item = new MenuItem(menu.GetProperty("name"));
				if (menu.GetProperty("action").Length > 0)
				{
					MenuAction menuAction = new MenuAction();
					menuAction.Action = menu.GetProperty("action");
					menuAction.Parameters = menu.GetProperty("parameters");
					menuAction.ToolId = menu.GetProperty("toolId");
					// With bringToFront true, the target tool's node is selected, and its plug-in
					// shown, before OnRequest runs; a ToolId of MainApp goes to the main window's
					// own methods instead. Parameters travel as the single element of the
					// request's argument list.
					item.Click += delegate { frameworkComm.SendRequest(null, menuAction.ToolId, menuAction.Action, true, menuAction.Parameters); };
				}
				AddMainMenuItems(item.MenuItems, menu);
				items.Add(item);
			}
		}
		#endregion

		private void mainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			frameworkComm.ClosePlugins();
		}
	}
}
