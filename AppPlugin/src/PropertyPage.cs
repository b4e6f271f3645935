/*
 * A dialog that hosts one tab per IEntityPlugin, all editing a single Filter. AddTabPage builds
 * each tab, subscribes the dialog to the plugin's events and loads the plugin's data. Ok and Apply
 * validate the tabs in order. For a new report they then create the framework node and the filter;
 * otherwise they re-point the framework at the item's tool and may rename it. They save only when
 * a change was recorded. Apply also reloads the tabs and stays open, so m_bNewReport,
 * m_bIsModified and m_filter carry over between clicks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using reporterCRMI;
using generalInfo;

namespace AppPlugin
{
	/// <summary>
	/// PropertyPage Class it show a form whit the properties
	/// </summary>
	public class PropertyPage : System.Windows.Forms.Form
	{
		#region CollectionNotification

		/// <summary>
		/// Dispatchs the notification messages 
		/// </summary>
		/// <param name="p_strTabName">Identifier of Tab</param>
		/// <param name="p_strMessage">Message to notify</param>
		/// <param name="list">Additional data for the notification</param>
		public void OnNotifyTab(string p_strTabName, string p_strMessage, params object[] list)
		{
			// Only the first tab whose plugin's ToString() contains p_strTabName gets the message,
			// by substring match, so "Gen" would match a plugin whose text starts with "General".
			// No other tab is notified.
			for (int iPos=0; iPos < tabPropertyPage.TabPages.Count; iPos++)
			{
				IEntityPlugin thePlugin;
				// GetNextControl(null, true) returns the first child control in tab order, which
				// AddTabPage set to the plugin's control. The cast throws if that control does not
				// implement IEntityPlugin.
				thePlugin = (IEntityPlugin)tabPropertyPage.TabPages[iPos].GetNextControl(null, true);
				if (thePlugin != null)
				{
					string strIdTab = thePlugin.ToString();
					if (strIdTab.IndexOf(p_strTabName) >=0 )
					{
						thePlugin.ProcessMessage(p_strMessage, list);
						return;
					}
				}
			}
		}

		#endregion


		#region Methods

		#region public 

		/// <summary>
		/// Constructor of PropertyPage Class
		/// </summary>
		public PropertyPage(AppPlugIn p_appPlugin, FilterFramework p_filterFramework, Filter p_filter)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Apply stays disabled until some tab raises OnChange.
			buttonApply.Enabled = false;

			this.m_bIsModified = false;
			this.m_filter	   = p_filter;
			// A null filter marks a new report. Ok or Apply later creates the filter through
			// AddNewFilter.
			this.m_bNewReport  = (p_filter == null);
			this.m_filterFramework = p_filterFramework;
			this.m_appPlugin       = p_appPlugin;
		}
		
		/// <summary>
		/// Add a new tabpage to the tab control
		/// </summary>
		/// <param name="p_tabPage">User control implementing IEntityPlugin interface</param>
		public void AddTabPage(IEntityPlugin p_tabPage)
		{
			// A null plugin is ignored and no tab is added.
			if (p_tabPage != null)
			{				
				this.tabPropertyPage.SuspendLayout();

				TabPage pTabPage;
				pTabPage = new TabPage(p_tabPage.GetLabel());
				this.tabPropertyPage.Controls.Add(pTabPage);
		
				pTabPage.Controls.Add(p_tabPage.PluginControl);
				// The handlers are attached before LoadData, so change events raised while loading
				// still reach OnChange. They are dropped only while Loading is true.
				p_tabPage.OnChange += new OnChangeEvent(OnChange);
				p_tabPage.OnNotifyTab += new OnNotifyTabEvent(OnNotifyTab);
				// m_filter is still null here for a new report.
				p_tabPage.LoadData(m_appPlugin, m_filter);

				this.tabPropertyPage.ResumeLayout(false);
			}
		}
		#endregion
		
		#region protected

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region private
		/// <summary>
		/// Save the control datums of all tab pages in the report
		/// </summary>
		public void SaveData()
		{
			// Each tab writes into the same m_filter, and then the whole filter set is written
			// once. The target path is m_strTemplatesPath joined directly to m_strXMLFilter.
			// m_filter must be non-null, which is why the new-report branches call AddNewFilter
			// first.
			for (int iPos=0; iPos < tabPropertyPage.TabPages.Count; iPos++)
			{
				IEntityPlugin thePlugin;
				thePlugin = (IEntityPlugin)tabPropertyPage.TabPages[iPos].GetNextControl(null, true);
				thePlugin.SaveData(this.m_filter);
			}

			this.m_filter.SaveFilters(m_appPlugin.m_strTemplatesPath + m_appPlugin.m_strXMLFilter);
		}

		public void AddNewFilter(string p_strFilterName, bool p_bVisible)
		{
			// AddNewFilter replaces m_filter. The id is "filterPlugIn" + item id + name, so item
			// "T1" with name "Sales" gives "filterPlugInT1Sales". That matches the node id passed
			// to AddSubnodes.
			this.m_filter = this.m_filterFramework.AddFilter(p_strFilterName);
			this.m_filter.SetProperty("id", false, "filterPlugIn" + this.m_appPlugin.m_strItemId + p_strFilterName);
			if (p_bVisible)
			{
				this.m_filter.SetProperty("visible", false, "1");
			}
			else
			{
				this.m_filter.SetProperty("visible", false, "0");
			}
		}

		public void MoveToTool(string p_strTool)
		{
			// Does nothing when no framework was supplied.
			if (m_filterFramework != null)
			{
				m_filterFramework.MoveToTool(p_strTool);
			}
		}

		#endregion

		#region internals
		/// <summary>
		/// Control event handlers
		/// </summary>
		#region buttonOk_Click
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			#region validate data
			// The first tab that fails validation is selected and the click is abandoned, so
			// nothing is created or saved. Silent is passed as false.
			for (int iPos=0; iPos < tabPropertyPage.TabPages.Count; iPos++)
			{
				IEntityPlugin thePlugin;
				thePlugin = (IEntityPlugin)tabPropertyPage.TabPages[iPos].GetNextControl(null, true);
				if (!thePlugin.ValidateData(false))
				{
					tabPropertyPage.SelectedTab = tabPropertyPage.TabPages[iPos];
					return;
				}
			}
			#endregion

			// A new report creates the framework node and the filter. It then forces the modified
			// flag so SaveData runs even if no tab changed.
			if (m_bNewReport)
			{
				this.m_appPlugin.GetFramework().AddSubnodes(this.m_appPlugin, this.m_appPlugin.m_strItemId, this.m_appPlugin.m_strFiltername, "filterPlugIn" + this.m_appPlugin.m_strItemId + this.m_appPlugin.m_strFiltername, null, null);
		
				m_filterFramework.MoveToTool(m_appPlugin.m_strItemId);

				AddNewFilter(this.m_appPlugin.m_strFiltername, true);

				this.m_bIsModified = true;
			}
			else
			{
				m_filterFramework.MoveToTool(m_appPlugin.m_strItemId);
				// For an item whose id starts with "filterPlugIn", the node is renamed to the
				// current filter name. The id is then rebuilt from the framework's "toolId"
				// property plus that name, so later lookups use the new name.
				if (m_appPlugin.m_strItemId.StartsWith("filterPlugIn"))
				{
					m_appPlugin.GetFramework().RenameNode(m_appPlugin.m_strItemId, m_appPlugin.m_strFiltername);
					//THIS IS USED TO FIX THE ITEMID OF THE CURRENT INFOTOOL
					m_appPlugin.m_strItemId = "filterPlugIn" + m_filterFramework.GetProperty("toolId") + this.m_appPlugin.m_strFiltername;
				}
			}

			// Unchanged data is not rewritten.
			if (this.m_bIsModified)
			{
				SaveData();
			}
			this.DialogResult=DialogResult.OK;
			this.Close();
		}
		#endregion 

		#region buttonCancel_Click
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is saved. Edits made in the tabs are discarded.
			this.DialogResult=DialogResult.Cancel;
			this.Close();
		}
		#endregion

		#region buttonApply_Click
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			#region validate data
			for (int iPos=0; iPos < tabPropertyPage.TabPages.Count; iPos++)
			{
				IEntityPlugin thePlugin;
				thePlugin = (IEntityPlugin)tabPropertyPage.TabPages[iPos].GetNextControl(null, true);
				if (!thePlugin.ValidateData(false))
				{
					tabPropertyPage.SelectedTab = tabPropertyPage.TabPages[iPos];
					return;
				}
			}
			#endregion

			// Same as Ok, except it clears m_bNewReport. A second Apply then takes the
			// existing-item branch instead of adding the node and filter again.
			if (m_bNewReport)
			{
				this.m_appPlugin.GetFramework().AddSubnodes(this.m_appPlugin, this.m_appPlugin.m_strItemId, this.m_appPlugin.m_strFiltername, "filterPlugIn" + this.m_appPlugin.m_strItemId + this.m_appPlugin.m_strFiltername, null, null);
		
				m_filterFramework.MoveToTool(m_appPlugin.m_strItemId);

				AddNewFilter(this.m_appPlugin.m_strFiltername, true);

				this.m_bIsModified = true;
				this.m_bNewReport = false;
			}
			else
			{
				m_filterFramework.MoveToTool(m_appPlugin.m_strItemId);
				if (m_appPlugin.m_strItemId.StartsWith("filterPlugIn"))
				{
					m_appPlugin.GetFramework().RenameNode(m_appPlugin.m_strItemId, m_appPlugin.m_strFiltername);
					//THIS IS USED TO FIX THE ITEMID OF THE CURRENT INFOTOOL
					m_appPlugin.m_strItemId = "filterPlugIn" + m_filterFramework.GetProperty("toolId") + this.m_appPlugin.m_strFiltername;
				}
			}

			// Sends a "Select" request for the item once its node exists or has been renamed,
			// before anything is saved.
			m_appPlugin.GetFramework().SendRequest(m_appPlugin, m_appPlugin.m_strItemId, "Select", true);
			#region FiltersSave
			if (this.m_bIsModified)
			{
				SaveData();
				// After saving, every tab reloads from the saved filter. The modified flag is then
				// cleared so the next Apply saves only on new changes.
				for (int iPos=0; iPos < tabPropertyPage.TabPages.Count; iPos++)
				{
					IEntityPlugin thePlugin;
					thePlugin = (IEntityPlugin)tabPropertyPage.TabPages[iPos].GetNextControl(null, true);
					if (thePlugin != null)
					{
						thePlugin.LoadData(m_appPlugin, m_filter);
					}
				}
				this.m_bIsModified = false;
			}
			#endregion

			// Apply is re-enabled only by the next OnChange.
			buttonApply.Enabled = false;
		}

		#endregion

		#region  OnChange() event
		public void OnChange()
		{
			// Changes during loading are ignored. Any other change marks the dialog modified and
			// enables Apply.
			if (!m_bIsLoading)
			{
				this.m_bIsModified = true;
				buttonApply.Enabled = true;
			}
		}
		#endregion
		#endregion
		#endregion

		#region Attributes
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;
		/// <summary>
		/// Record if the user has made a change in the data of the tab pages
		/// </summary>
		private bool m_bIsModified;
	
		/// <summary>
		/// We need to know if the properties window is loading data from a report or not.
		/// It informs each tabpage that don't send messages while loading
		/// </summary>
		private bool m_bIsLoading;
		/// <summary>
		/// We will know if we are creating a new report
		/// </summary>
		private bool m_bNewReport;

		/// <summary>
		/// Set the content of m_bIsLoading
		/// </summary>
		public bool Loading
		{
			// The host sets this around loading so that OnChange ignores change events raised
			// while tabs fill in.
			set { m_bIsLoading = value; }
			get { return m_bIsLoading; }
		}
		/// <summary>
		/// Working filter only for referencing
		/// </summary>
		private FilterFramework m_filterFramework;
		/// <summary>
		/// Shared by all tabs through LoadData and SaveData. It is null until AddNewFilter runs for
		/// a new report.
		/// </summary>
		private Filter m_filter;
		/// <summary>
		/// Reference to AppPlugin
		/// </summary>
		private AppPlugIn m_appPlugin;
		#endregion

	
		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.TabControl tabPropertyPage;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Ok is the AcceptButton (Enter) and Cancel is the CancelButton (Esc).
		/// </summary>
		private void InitializeComponent()
		{
			this.tabPropertyPage = new System.Windows.Forms.TabControl();
			buttonOk = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			buttonApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tabPropertyPage
			// 
			this.tabPropertyPage.Location = new System.Drawing.Point(8, 8);
			this.tabPropertyPage.Name = "tabPropertyPage";
			this.tabPropertyPage.SelectedIndex = 0;
			this.tabPropertyPage.Size = new System.Drawing.Size(392, 386);
			this.tabPropertyPage.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOk.Location = new System.Drawing.Point(168, 400);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(248, 400);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonApply
			// 
			this.buttonApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonApply.Location = new System.Drawing.Point(328, 400);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Text = "&Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// PropertyPage
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(408, 429);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.tabPropertyPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertyPage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "General Property Page";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
