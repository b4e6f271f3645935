/*
 * Shows the scan sessions stored in a Scans table, newest first, as a page the host can enable or
 * disable, and keeps the user's choice in a Filter object under the tabScanSelection section.
 * LoadData fills the list, clears any earlier rows and restores the saved choice. ValidateData
 * runs before SaveData, and SaveData writes the checkbox state and selected session back.
 * GetDataParam rereads the filter, and the database when "use last scan" is set, to build a
 * WHERE-clause fragment on the session. The list's enabled state depends on the period page's
 * selectedType, on ProcessMessage and on the checkbox. Each list item's Tag carries its ScanItem.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AppPlugin;
using ADODB;
using CRMIMODULELib;
using CommInterface;
using GarreNo;
using reporterCRMI;

namespace LNSSPlugIn
{
	public class TabScanSelection : System.Windows.Forms.UserControl, IEntityPlugin
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewScans;
        private System.Windows.Forms.CheckBox checkUseLastScan;
        private System.Windows.Forms.PictureBox pictureBox1;

        #region Member variables

        /// <summary>
        /// Set from the host's argument by LoadData and GetDataParam.
        /// </summary>
        private AppPlugIn m_appPlugin;

        private System.Windows.Forms.ColumnHeader columnTarget;
        private System.Windows.Forms.ColumnHeader columnProfile;
        private System.Windows.Forms.ColumnHeader columnDate;
        private System.Windows.Forms.ColumnHeader columnCompleted;

        /// <summary>
        /// Holds the same ScanItem values as the list, in database order, and is cleared and
        /// refilled by each LoadData; selection matching reads the list items' Tags instead.
        /// </summary>
        ArrayList m_arrayConditions;
        private System.Windows.Forms.ImageList imageList;

        /// <summary>
        /// Index of the last column sorted on; -1 means no column yet, so the first click on any
        /// column sorts ascending.
        /// </summary>
        int m_nSortColumn;
        #endregion

        #region Events

        /// <summary>
        /// Raised on selection changes and when the checkbox is cleared, so the host can recheck
        /// the page.
        /// </summary>
        public event AppPlugin.OnChangeEvent OnChange;
        public event OnNotifyTabEvent OnNotifyTab;

        #endregion

        #region IEntityPlugin Members

        // Get the user control
        System.Windows.Forms.UserControl IEntityPlugin.PluginControl
        {
            get { return (UserControl)this; }
        }

        #endregion

        #region Ctors and Dtors

        public TabScanSelection()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Setup
            m_nSortColumn = -1;

            m_arrayConditions = new ArrayList();

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		//// Write to Filter Object all the data of this page ////
		public void SaveData( Filter p_filter )
		{
            p_filter.SelectTab("tabScanSelection");
            // The flag is stored as the text bool.ToString gives ("True"/"False"), which LoadData
            // and GetDataParam read back with Convert.ToBoolean.
            p_filter.SetProperty("useLastScan", true, checkUseLastScan.Checked.ToString());

            // MultiSelect is false, so at most one row is selected. With none, an empty session is
            // written, and GetDataParam turns that into no criteria.
            if (listViewScans.SelectedItems.Count == 1)
            {
                ScanItem scanitem = (ScanItem)listViewScans.SelectedItems[0].Tag;

                p_filter.SetProperty("scanSession", true, scanitem.strScanId);
            }
            else
            {
                p_filter.SetProperty("scanSession", true, "");
            }
        }

		//// Validate user date. This is called before the Save method
		public bool ValidateData( bool Silent )
		{
			// True means the page passes; false stops the save after the warning.
			bool bError = true;
            // Warns only when all four hold: the choice is open to the user, there are scans, "use
            // last scan" is off and no row is picked.
            if (checkUseLastScan.Enabled && listViewScans.Items.Count > 0 && !checkUseLastScan.Checked && listViewScans.SelectedItems.Count == 0)
            {
                MessageBox.Show(null, "At least one scan should be selected or the Use Last Scan option", "Report Viewer", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bError = false;
            }
			return bError;
		}

		//// Load Filter object presentation data to page controlls ////
		public void LoadData( AppPlugIn p_appPlugIn, Filter p_filter ) 
		{
            //// Get the Filter object
            m_appPlugin = p_appPlugIn;
            // Both collections are emptied so repeated loads do not duplicate rows.
            listViewScans.Items.Clear();
            if (m_arrayConditions != null)
            {
                m_arrayConditions.Clear();
            }

            // Connect to database
            try
            {
                DbConfigClass dbConfig = new DbConfigClass();
                string strConnect = dbConfig.GetConnectionString("7C5B7940-3BC4-4888-A8E4-F948A163BD20");
                ConnectionClass objConnection = new ConnectionClass();
                objConnection.Open(strConnect, "", "", 0);

                RecordsetClass objRecord = new RecordsetClass();
                // Newest CreatedOn first, the same order GetDataParam uses when it takes the first
                // row as the last scan.
                objRecord.Open("Select * From Scans ORDER By [CreatedOn] Desc", objConnection, CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, 1);

                objRecord.MoveFirst();
                while (!objRecord.EOF)
                {
                    ScanItem scanitem = new ScanItem();

                    // Read data
                    scanitem.strScanId = objRecord.Fields["Session"].Value.ToString();
                    scanitem.strScanTarget = objRecord.Fields["ScanTarget"].Value.ToString();
                    scanitem.strProfile = objRecord.Fields["Profile"].Value.ToString();
                    scanitem.dtScanDate = Convert.ToDateTime(objRecord.Fields["CreatedOn"].Value.ToString());
                    string strCompleted = objRecord.Fields["ScansEnded"].Value.ToString();
                    // Only a ScansEnded value of 1 marks the scan completed, so "1" gives true and
                    // "0" gives false. Non-numeric text throws, which ends the loop in the catch
                    // below.
                    if (strCompleted != null && Convert.ToInt32(strCompleted) == 1)
                        scanitem.bCompleted = true;
                    else
                        scanitem.bCompleted = false;

                    // added whole, with its scan: a sorted list places (and compares) it as it is added
                    ListViewItem item = new ListViewItem(scanitem.strScanTarget, 0);
                    item.SubItems.Add(scanitem.strProfile);
                    item.SubItems.Add(scanitem.dtScanDate.ToString());
                    item.SubItems.Add(scanitem.bCompleted.ToString());
                    // The Tag keeps the scan with its row, so SaveData and the selection loop find
                    // the session id whatever order the list is sorted in.
                    item.Tag = scanitem;
                    listViewScans.Items.Add(item);

                    m_arrayConditions.Add(scanitem);

                    objRecord.MoveNext();
                }
                objRecord.Close();
                objConnection.Close();
            }
            catch (Exception exSQL)
            {
                // Any failure while opening or reading is logged, and the rows added before it
                // stay in the list.
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, exSQL.Message);
            }


          // Without a filter the list is still shown, but both controls are disabled and no saved
          // state is restored.
          if (p_filter == null) 
          {
            checkUseLastScan.Enabled = false;
            listViewScans.Enabled = false;
            return; 
          }

            /* Enable/disable the tab based on Period */
            p_filter.SelectTab("tabPeriod");
            int ntype = Convert.ToInt32(p_filter.GetProperty("selectedType", true));
            // Scan selection applies only when the period page chose scans. Otherwise the controls
            // are disabled, though the saved values are still restored below.
            if (ntype != (int) LANDETRO_PERIOD_FILTERS.LANDETRO_USE_SCANS)
            {
                checkUseLastScan.Enabled = false;
                listViewScans.Enabled = false;
            }

            p_filter.SelectTab("tabScanSelection");

            string strUseLastScan = p_filter.GetProperty("useLastScan", true);
            string strScanSession = p_filter.GetProperty("scanSession", true);
            // A missing or empty value leaves the checkbox as it is. Checking it here raises
            // CheckedChanged, which disables the list and selects the first row.
            if (strUseLastScan != null && strUseLastScan.Length > 0 && Convert.ToBoolean(strUseLastScan))
            {
                checkUseLastScan.Checked = true;
            }

            /*********
            * Select the Correct Scan
            *********/
            if (m_arrayConditions != null)
            {
                // The first row whose session equals the saved one is selected, which raises
                // SelectedIndexChanged. If none match, for example because the saved value is
                // empty, nothing is selected.
                for (int i = 0; i < listViewScans.Items.Count; i++)
                {
                    if (((ScanItem)listViewScans.Items[i].Tag).strScanId.Equals(strScanSession))
                    {
                        listViewScans.Items[i].Selected = true;
                        break;
                    }
                }
            }

        }

		//// Get Page Label name ////
		public string GetLabel()
		{
			return "Scan Selection";
		}

		//// Fill Sql Statement ////
		public string[,] GetParametersValues( AppPlugIn p_appPlugIn, Filter p_filter )
		{
			//// Return null
			return null;
		}

		//// Function to check if report uses scan results and if yes add scan session criteria in where clause
		public string GetDataParam( AppPlugIn p_appPlugIn, Filter p_filter )
		{
            m_appPlugin = p_appPlugIn;
            string strParam = "";

            try
            {
                p_filter.SelectTab("tabPeriod");
                int ntype = Convert.ToInt32(p_filter.GetProperty("selectedType", true));
                // Any period type other than scans yields an empty string, so no session criteria
                // are added.
                if (ntype != (int) LANDETRO_PERIOD_FILTERS.LANDETRO_USE_SCANS)
                {
                    return strParam;
                }

                p_filter.SelectTab("tabScanSelection");
                string strUseLastScan = p_filter.GetProperty("useLastScan", true);
                string strScanSession;
                // "Use last scan" queries the database again and takes the first row by descending
                // CreatedOn, independent of what the list shows.
                if (strUseLastScan != null && strUseLastScan.Length > 0 && Convert.ToBoolean(strUseLastScan))
                {
                    // Load from Database
                    DbConfigClass dbConfig = new DbConfigClass();
                    string strConnect = dbConfig.GetConnectionString("7C5B7940-3BC4-4888-A8E4-F948A163BD20");
                    ConnectionClass objConnection = new ConnectionClass();
                    objConnection.Open(strConnect, "", "", 0);

                    RecordsetClass objRecord = new RecordsetClass();
                    objRecord.Open("Select * From Scans ORDER By [CreatedOn] Desc", objConnection, CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, 1);

                    objRecord.MoveFirst();
                    if (!objRecord.EOF)
                        strScanSession = objRecord.Fields["Session"].Value.ToString();
                    else
                        strScanSession = "";
                    objRecord.Close();
                    objConnection.Close();
                }
                else
                    strScanSession = p_filter.GetProperty("scanSession", true);

                // A null or empty session leaves strParam empty.
                if (strScanSession != null && strScanSession.Length > 0)
                {
                    // Single quotes are doubled inside the literal. For example, session a'b gives
                    // ([Scans].[Session]='a''b').
                    strParam = "([Scans].[Session]='" + strScanSession.Replace("'", "''") + "')";
                }
            }
            catch (Exception exSQL)
            {
                // strParam is assigned only at the last step, so a failure anywhere returns an
                // empty string.
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, exSQL.Message);
            }
            return strParam;
		}

        //// Process initial message ////
        public void ProcessMessage(string p_strMessage, params object[] list)
        {
            // Only "UseSelection" with at least one argument is handled; any other message is
            // ignored.
            if (p_strMessage != null && p_strMessage.Equals("UseSelection") && list != null && list.Length > 0)
            {
                bool p_bEnabled = Convert.ToBoolean(list[0]);
               
                if(!p_bEnabled)
                {
                    checkUseLastScan.Enabled = false;
                    listViewScans.Enabled = false;
                }
                else
                {
                    checkUseLastScan.Enabled = true;

                    // When the page is enabled with nothing selected, "use last scan" is forced
                    // on. If this changes the checkbox, CheckedChanged then selects the first row.
                    if (listViewScans.SelectedItems.Count == 0)
                    {
                        checkUseLastScan.Checked = true;
                    }

                    // The list can be used only when the last-scan option is off.
                    listViewScans.Enabled = !checkUseLastScan.Checked;
                }
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TabScanSelection));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.listViewScans = new System.Windows.Forms.ListView();
            this.columnTarget = new System.Windows.Forms.ColumnHeader();
            this.columnProfile = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.columnCompleted = new System.Windows.Forms.ColumnHeader();
            this.checkUseLastScan = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(48, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(232, 32);
            this.label2.TabIndex = 21;
            this.label2.Text = "Select the scan results to use for report.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(0, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(384, 2);
            this.label1.TabIndex = 19;
            this.label1.Text = "label1";
            // 
            // listViewScans
            // 
            this.listViewScans.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTarget,
            this.columnProfile,
            this.columnDate,
            this.columnCompleted});
            this.listViewScans.FullRowSelect = true;
            this.listViewScans.HideSelection = false;
            this.listViewScans.LargeImageList = this.imageList;
            this.listViewScans.Location = new System.Drawing.Point(8, 80);
            this.listViewScans.MultiSelect = false;
            this.listViewScans.Name = "listViewScans";
            this.listViewScans.Size = new System.Drawing.Size(368, 272);
            this.listViewScans.SmallImageList = this.imageList;
            this.listViewScans.TabIndex = 22;
            this.listViewScans.View = System.Windows.Forms.View.Details;
            this.listViewScans.EnabledChanged += new System.EventHandler(this.listViewScans_EnabledChanged);
            this.listViewScans.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewScans_ColumnClick);
            this.listViewScans.SelectedIndexChanged += new System.EventHandler(this.listViewScans_SelectedIndexChanged);
            // 
            // columnTarget
            // 
            this.columnTarget.Text = "Target";
            this.columnTarget.Width = 90;
            // 
            // columnProfile
            // 
            this.columnProfile.Text = "Profile";
            this.columnProfile.Width = 88;
            // 
            // columnDate
            // 
            this.columnDate.Text = "Date";
            this.columnDate.Width = 108;
            // 
            // columnCompleted
            // 
            this.columnCompleted.Text = "Completed";
            this.columnCompleted.Width = 71;
            // 
            // checkUseLastScan
            // 
            this.checkUseLastScan.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkUseLastScan.Location = new System.Drawing.Point(8, 56);
            this.checkUseLastScan.Name = "checkUseLastScan";
            this.checkUseLastScan.TabIndex = 23;
            this.checkUseLastScan.Text = "&Use Last Scan";
            this.checkUseLastScan.CheckedChanged += new System.EventHandler(this.checkUseLastScan_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TabScanSelection
            // 
            this.Controls.Add(this.checkUseLastScan);
            this.Controls.Add(this.listViewScans);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "TabScanSelection";
            this.Size = new System.Drawing.Size(384, 360);
            this.Load += new System.EventHandler(this.TabScanSelection_Load);
            this.ResumeLayout(false);

        }
		#endregion

        #region Events Handling

        //// Scan Session Selected changed
        private void listViewScans_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            //// Call the OnChange event to enable/disable next button
            OnChange();
        }

        private void checkUseLastScan_CheckedChanged(object sender, System.EventArgs e)
        {
            // The list is locked while the last scan is used, and unlocked when the option is
            // cleared.
            listViewScans.Enabled = !checkUseLastScan.Checked;
            if (checkUseLastScan.Checked)
            {
                if (listViewScans.Items.Count > 0)
                {
                    // Selecting the first row raises SelectedIndexChanged, and through it
                    // OnChange. Because MultiSelect is off, the earlier selection is cleared.
                    listViewScans.Items[0].Selected = true;
                }
            }
            else
            {
                // When the option is cleared, no selection event fires, so OnChange is raised
                // directly.
                OnChange();
            }
        }

        #endregion

        private void listViewScans_EnabledChanged(object sender, System.EventArgs e)
        {
            // Grey background when disabled and the normal window color when enabled, as a visual
            // cue.
            if (listViewScans.Enabled == true)
                listViewScans.BackColor = System.Drawing.SystemColors.Window;
            else
                listViewScans.BackColor = System.Drawing.SystemColors.Control;
        }

        #region Helpers

        private void listViewScans_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // A new column starts ascending, and clicking the same column again toggles the order.
            // For example: Date gives ascending, Date again gives descending, then Target gives
            // ascending.
            if (e.Column != m_nSortColumn)
            {
                // Sort Ascending
                m_nSortColumn = e.Column;
                listViewScans.Sorting = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                if (listViewScans.Sorting == System.Windows.Forms.SortOrder.Ascending)
                    listViewScans.Sorting = System.Windows.Forms.SortOrder.Descending;
                else
                    listViewScans.Sorting = System.Windows.Forms.SortOrder.Ascending;
            }
            // The chosen column and order are passed to ListViewItemComparer.SortList after the
            // Sorting property is set.
            ListViewItemComparer.SortList(listViewScans, e.Column, listViewScans.Sorting);
        }

        private void TabScanSelection_Load(object sender, System.EventArgs e)
        {
        }

        private void TabScanSelection_VisibleChanged(object sender, System.EventArgs e)
        {
        }

        #endregion
    }

    /// <summary>
    /// One row of the Scans table. strScanId comes from the Session column and is the key matched
    /// in LoadData and written into the filter and the WHERE fragment.
    /// </summary>
    internal struct ScanItem
    {
        public string strScanId;
        public string strScanTarget;
        public string strProfile;
        public DateTime dtScanDate;
        public bool bCompleted;
    }
}
