/*
 * Shows the scheduled reports of a scheduler settings file in a check-box list and keeps their
 * enabled flags in step with that file. RefreshInfo rebuilds the list from a freshly loaded
 * Framework. Ticking an item writes "enabled" back to the file at once. Double-clicking an item
 * opens ScheduledPropertyPage for that report and reloads the list if the page closes with OK.
 * m_bLoading is shared between the reload and the check handler so that filling the list writes
 * nothing back.
 */
using System;
using System.Windows.Forms;
using reporterCRMI;

namespace ScheduleReport
{
	/// <summary>
	/// The page of the Scheduled Reports node: the scheduled reports of toolcfg_scheduler.xml,
	/// each with its name, description, next date and whether it is enabled.
	/// </summary>
	public class ScheduleReportForm : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The leading backslash is needed because Framework appends this name directly to its data
		/// folder path.
		/// </summary>
		private const string m_strConfigFile = "\\toolcfg_scheduler.xml";
		private System.Windows.Forms.ListView listReports;
		private System.Windows.Forms.ColumnHeader columnReport;
		private System.Windows.Forms.ColumnHeader columnDescription;
		private System.Windows.Forms.ColumnHeader columnDate;
		private System.ComponentModel.Container components = null;

		private ScheduleReport m_schedReport;
		/// <summary>
		/// Set on double-click and read by GetReportEnabled; while it is null, or names a report no
		/// longer listed, GetReportEnabled returns "false".
		/// </summary>
		private string m_strEditedReportId = null;
		private bool m_bLoading = false;

		public ScheduleReportForm(ScheduleReport p_schedReport)
		{
			InitializeComponent();
			m_schedReport = p_schedReport;
			RefreshInfo();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.listReports = new System.Windows.Forms.ListView();
			this.columnReport = new System.Windows.Forms.ColumnHeader();
			this.columnDescription = new System.Windows.Forms.ColumnHeader();
			this.columnDate = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listReports
			// 
			this.listReports.CheckBoxes = true;
			this.listReports.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnReport,
				this.columnDescription,
				this.columnDate});
			this.listReports.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listReports.FullRowSelect = true;
			this.listReports.MultiSelect = false;
			this.listReports.Name = "listReports";
			this.listReports.TabIndex = 0;
			this.listReports.View = System.Windows.Forms.View.Details;
			this.listReports.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listReports_ItemChecked);
			this.listReports.DoubleClick += new System.EventHandler(this.listReports_DoubleClick);
			// 
			// columnReport
			// 
			this.columnReport.Text = "Report";
			this.columnReport.Width = 200;
			// 
			// columnDescription
			// 
			this.columnDescription.Text = "Description";
			this.columnDescription.Width = 240;
			// 
			// columnDate
			// 
			this.columnDate.Text = "Next report";
			this.columnDate.Width = 160;
			// 
			// ScheduleReportForm
			// 
			this.Controls.Add(this.listReports);
			this.Name = "ScheduleReportForm";
			this.Size = new System.Drawing.Size(600, 400);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reloads the list (also from the plug-in's timer thread).
		/// </summary>
		public void RefreshInfo()
		{
			// A call from another thread is marshalled to the control's thread, and Invoke waits
			// until the reload has finished there.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(RefreshInfo));
				return;
			}
			m_bLoading = true;
			listReports.Items.Clear();
			// A new Framework is created on every reload, so the list always reflects the file as
			// it is now on disk rather than a cached copy.
			Framework fx = new Framework();
			fx.SetXMLFileName(m_strConfigFile);
			ScheduleSettings reports = fx.ScheduleReports;
			for (bool bMore = reports.MoveFirstReport(); bMore; bMore = reports.MoveNextReport())
			{
				ListViewItem item = new ListViewItem(new string[] {
					reports.GetProperty("reportname"), reports.GetProperty("description"), reports.GetProperty("date") });
				// The id kept in Tag is how the check and double-click handlers find this report
				// in the file again.
				item.Tag = reports.GetProperty("id");
				// Only the exact text "true" ticks the box; any other value leaves it unticked.
				item.Checked = reports.GetProperty("enabled").Equals("true");
				listReports.Items.Add(item);
			}
			m_bLoading = false;
		}

		public void AddNewScheduledReport()
		{
			RefreshInfo();
		}

		/// <summary>
		/// "true" or "false": the check box of the report being edited.
		/// </summary>
		public string GetReportEnabled()
		{
			foreach (ListViewItem item in listReports.Items)
			{
				if (item.Tag.Equals(m_strEditedReportId))
					return item.Checked ? "true" : "false";
			}
			return "false";
		}

		private void listReports_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			if (m_bLoading)
				return;
			Framework fx = new Framework();
			fx.SetXMLFileName(m_strConfigFile);
			ScheduleSettings reports = fx.ScheduleReports;
			// The file is reread before the write, so the saved copy keeps changes made elsewhere;
			// if the id is gone, nothing is saved.
			if (reports.MoveToReport((string)e.Item.Tag))
			{
				reports.SetProperty("enabled", e.Item.Checked ? "true" : "false");
				reports.SaveConfigFile(m_strConfigFile);
			}
		}

		private void listReports_DoubleClick(object sender, System.EventArgs e)
		{
			if (listReports.SelectedItems.Count != 1)
				return;
			// the list view ticks or unticks a double-clicked item: opening it to edit leaves it as it was
			listReports.SelectedItems[0].Checked = !listReports.SelectedItems[0].Checked;
			// The id is stored before the dialog opens, so GetReportEnabled answers for this
			// report while the page is shown and afterwards.
			m_strEditedReportId = (string)listReports.SelectedItems[0].Tag;
			ScheduledPropertyPage page = new ScheduledPropertyPage(m_strEditedReportId, m_schedReport);
			// A cancelled page leaves the list as it is.
			if (page.ShowDialog() == DialogResult.OK)
				RefreshInfo();
		}
	}
}
