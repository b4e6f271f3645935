/*
 * Provides the Period tab of a report filter, where the user picks one of five period modes: a
 * relative period, a single day, a month and year, a date range, or the scan selection. LoadData
 * reads the saved settings of the current tool from the XML filter framework into the controls.
 * SaveData writes every control value into the filter's "tabPeriod" section as en-US strings.
 * GetDataParam reads those strings back and builds a SQL condition on [Scans].[CreatedOn], in
 * Access or non-Access syntax. Control edits raise OnChange, and the scan-selection radio also
 * notifies the scan-selection tab through OnNotifyTab.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CRMIMODULELib;
using System.Globalization;
using reporterCRMI;
using System.Reflection;
using AppPlugin;

namespace LNSSPlugIn
{
	/// <summary>
	/// Summary description for TabPeriod.
	/// </summary>
	public class TabPeriod : System.Windows.Forms.UserControl, IEntityPlugin
	{
		#region Event declaration

        /// <summary>
        /// Raised by every control handler below, including during LoadData when control values are
        /// set in code, so a subscriber must be attached before LoadData runs or the Invoke calls
        /// throw.
        /// </summary>
        public event OnChangeEvent OnChange;
        /// <summary>
        /// Raised only by the scan-selection radio, carrying the target tab name, a message name
        /// and the radio's new checked state.
        /// </summary>
        public event OnNotifyTabEvent OnNotifyTab;

		#endregion

		#region Control declaration
		private System.Windows.Forms.DateTimePicker dateDay;
		private System.Windows.Forms.DateTimePicker dateToTime;
		private System.Windows.Forms.DateTimePicker dateToDate;
		private System.Windows.Forms.Label labelTo;
		private System.Windows.Forms.DateTimePicker dateFromTime;
		private System.Windows.Forms.DateTimePicker dateFromDate;
		private System.Windows.Forms.Label labelFrom;
		private System.Windows.Forms.Label labelYear;
		private System.Windows.Forms.RadioButton radioDateRange;
		private System.Windows.Forms.NumericUpDown numericUpDownYear;
		private System.Windows.Forms.ComboBox comboMonth;
		private System.Windows.Forms.RadioButton radioMonth;
		private System.Windows.Forms.RadioButton radioDay;
		private System.Windows.Forms.ComboBox comboRelative;
		private System.Windows.Forms.RadioButton radioRelative;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.RadioButton radioButtonUseScan;
        /// <summary>
        /// Set by both GetDataParam and LoadData; LoadData reads its template path, filter XML file
        /// name and item id.
        /// </summary>
        private AppPlugIn   m_appPlugin;
		private System.ComponentModel.Container components = null;
		#endregion

        #region Constructors and Destructors

		public TabPeriod()
		{
			InitializeComponent();
		}

        #endregion

        #region AppPlugins.IEntityPlugin Implementations

        UserControl IEntityPlugin.PluginControl
        {
            get
            {
                return this;
            }
        }

        public string GetLabel()
        {
            return "Period";
        }

        /// <summary>
        /// Contributes no parameter table; this tab only supplies the condition built by
        /// GetDataParam.
        /// </summary>
        public string[,] GetParametersValues(AppPlugIn p_appPlugIn, Filter p_filter)
        {
            return null;
        }

        /// <summary>
        /// Builds a SQL boolean expression on [Scans].[CreatedOn] from the values SaveData stored,
        /// or returns null when the selected type or relative value has no case. Dates are passed
        /// as OLE Automation day numbers, formatted with the invariant culture so the decimal point
        /// never becomes a comma.
        /// </summary>
        public string GetDataParam(AppPlugIn p_appPlugIn, Filter p_filter)
        {
            // The configured database type decides the syntax: Access uses int() to truncate a
            // date to its day, any other type uses floor(cast(... as float)).
            CRMIMODULELib.IDbConfig crmiDbConfig = new CRMIMODULELib.DbConfigClass();
            Boolean bDB_ACCESS = (crmiDbConfig.DataBaseType == (int)DB_TYPE.GFR_DB_ACCESS);

            m_appPlugin = p_appPlugIn;
            string sPeriod = "";

            int iRelative;

			p_filter.SelectTab("tabPeriod");
			// Reading selectedType after SelectTab("tabPeriod") means it comes from this tab's
			// section of the filter.
			int selectedType = Convert.ToInt32(p_filter.GetProperty("selectedType", true));

			//the picker controls are in the program's default culture,
			//but the filters are always in EN-US
			CultureInfo us_culture = new CultureInfo("en-US");
			// Must match the format SaveData writes and LoadData parses; changing a pattern in
			// only one of the three methods breaks the round trip of stored dates.
			DateTimeFormatInfo us_dtfInfo = new DateTimeFormatInfo();
			us_dtfInfo.DateSeparator = "/";
			us_dtfInfo.ShortDatePattern = "MM/dd/yyyy";
			us_dtfInfo.LongDatePattern = "dddd, MMMM dd, yyyy";
			us_dtfInfo.TimeSeparator = ":";
			us_dtfInfo.LongTimePattern = "h:mm:ss tt";
			us_culture.DateTimeFormat = us_dtfInfo;

			//convert to/from OADates to avoid problems with regional settings
				switch (selectedType)
				{
					case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_RELATIVE: //relative
						// The index of the relative combo as saved by SaveData: 0 Today, 1
						// Yesterday, 2 Last seven days, 3 This month, 4 Last month.
						iRelative = Convert.ToInt32(p_filter.GetProperty("relativeVal", true));
					
						// Every non-Access branch subtracts two days, because an OLE Automation
						// date counts from 30 Dec 1899 while a SQL Server datetime cast to float
						// counts from 1 Jan 1900. For example, 3 Jan 1900 is OADate 4, minus two
						// days gives 2, which equals cast('1900-01-03' as float).
						DateTime d = DateTime.Now;
						switch (iRelative)
						{
							case 0: //today
                                if (bDB_ACCESS)
                                {
                                    // Comparing truncated day numbers matches any time of day on
                                    // the current date.
                                    sPeriod += "(int([Scans].[CreatedOn])=int(" + d.ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                                }
                                else
                                {
                                    sPeriod += "(floor(cast([Scans].[CreatedOn] as float))=floor(" + d.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                                }
                                break;
							case 1: //yesterday
                                if (bDB_ACCESS)
                                {
                                    sPeriod += "(int([Scans].[CreatedOn])=int(" + d.AddDays(-1d).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                                }
                                else
                                {
                                    sPeriod += "(floor(cast([Scans].[CreatedOn] as float))=floor(" + d.AddDays(-3d).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                                }
								break;
							// Seven whole days counting today: the bounds are today minus 6 and
							// today, both inclusive.
							case 2: //last 7 days
                                if (bDB_ACCESS)
                                {
                                    sPeriod += "((int([Scans].[CreatedOn])>=int(" + d.AddDays(-6d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (int([Scans].[CreatedOn])<=int(" + d.ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
                                else
                                {
                                    sPeriod += "((floor(cast([Scans].[CreatedOn] as float))>=floor(" + d.AddDays(-8d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (floor(cast([Scans].[CreatedOn] as float))<=floor(" + d.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
								break;
							// Compares month and year separately, so all days of the current
							// calendar month match, including future ones.
							case 3: //this month
                                if (bDB_ACCESS)
                                {
                                    sPeriod += "((datepart(\"m\", [Scans].[CreatedOn]) = datepart(\"m\", " + d.ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = datepart(\"yyyy\", " + d.ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
                                else
                                {
                                    sPeriod += "((datepart(\"m\", [Scans].[CreatedOn]) = datepart(\"m\", " + d.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = datepart(\"yyyy\", " + d.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
								break;
							// AddMonths(-1) from a day such as 31 March lands on the last valid
							// day of February, which still gives the previous month and its year.
							case 4: //last month
                                if (bDB_ACCESS)
                                {
                                    sPeriod += "((datepart(\"m\", [Scans].[CreatedOn]) = datepart(\"m\", " + d.AddMonths(-1).ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = datepart(\"yyyy\", " + d.AddMonths(-1).ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
                                else
                                {
                                    sPeriod += "((datepart(\"m\", [Scans].[CreatedOn]) = datepart(\"m\", " + d.AddDays(-2d).AddMonths(-1).ToOADate().ToString(CultureInfo.InvariantCulture) + ")) AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = datepart(\"yyyy\", " + d.AddDays(-2d).AddMonths(-1).ToOADate().ToString(CultureInfo.InvariantCulture) + ")))";
                                }
								break;
							default:
								// An unknown relative value discards the text and returns null
								// rather than an empty condition.
								sPeriod = null;
								break;
						}
						break;
					case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_DAY: //day
                        if (bDB_ACCESS)
                        {
                            sPeriod += "(int([Scans].[CreatedOn])=int(" + Convert.ToDateTime(p_filter.GetProperty("dayDate", true), us_culture).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                        }
                        else
                        {
                            DateTime dtTemp = Convert.ToDateTime(p_filter.GetProperty("dayDate", true), us_culture);
                            sPeriod += "(floor(cast([Scans].[CreatedOn] as float))=floor(" + dtTemp.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                        }

						break;
					case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_MONTH: //month
						// The month combo index is zero-based, so adding one gives the SQL month
						// number; index 8 (September) becomes 9. This case needs no date
						// conversion, so it is the same for both database types.
						int iMonth = Convert.ToInt16(p_filter.GetProperty("monthMonth", true)) + 1;
                        sPeriod += "((datepart(\"m\", [Scans].[CreatedOn]) = " + iMonth.ToString() + ")"
							+ " AND (datepart(\"yyyy\", [Scans].[CreatedOn]) = "
							+ Convert.ToInt16(p_filter.GetProperty("monthYear", true)).ToString()
							+ "))";						
						break;
					// Unlike the other cases, the range compares the full timestamp with no
					// truncation, so the stored times of day bound the range and both ends are
					// inclusive.
					case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_RANGE: //range
                        if (bDB_ACCESS)
                        {
                            sPeriod += "(([Scans].[CreatedOn]>=" + Convert.ToDateTime(p_filter.GetProperty("rangeFirst", true), us_culture).ToOADate().ToString(CultureInfo.InvariantCulture) + ")"
                                + " AND ([Scans].[CreatedOn]<=" + Convert.ToDateTime(p_filter.GetProperty("rangeLast", true), us_culture).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                        }
                        else
                        {
                            DateTime dt1 = Convert.ToDateTime(p_filter.GetProperty("rangeFirst", true), us_culture);
                            DateTime dt2 = Convert.ToDateTime(p_filter.GetProperty("rangeLast", true), us_culture);
                            sPeriod += "(([Scans].[CreatedOn]>=" + dt1.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + ")"
                                + " AND ([Scans].[CreatedOn]<=" + dt2.AddDays(-2d).ToOADate().ToString(CultureInfo.InvariantCulture) + "))";
                        }
						break;
					default:
						// Any other selected type also yields null, meaning this tab adds no
						// condition.
						sPeriod = null;
						break;
				}
			
            return sPeriod;
        }

        /// <summary>
        /// Stores all modes' values, not only the selected one, so LoadData can restore every
        /// control when the user switches mode later.
        /// </summary>
        public void SaveData(Filter p_filter)
        {

			p_filter.SelectTab("tabPeriod");
			// Stays 0 when none of the four tested radios is checked, that is, when the relative
			// radio is chosen.
			int selectedType = 0;
			p_filter.SetProperty("relativeVal", true, comboRelative.SelectedIndex.ToString());
            p_filter.SetProperty("monthMonth", true, comboMonth.SelectedIndex.ToString());
            p_filter.SetProperty("monthYear", true, numericUpDownYear.Value.ToString());

			if (radioDay.Checked)
				selectedType = (int) LANDETRO_PERIOD_FILTERS.LANDETRO_DAY;
			else if (radioMonth.Checked)
				selectedType = (int) LANDETRO_PERIOD_FILTERS.LANDETRO_MONTH;
			else if (radioDateRange.Checked)
                selectedType = (int)LANDETRO_PERIOD_FILTERS.LANDETRO_RANGE;
            else if (radioButtonUseScan.Checked)
                selectedType = (int)LANDETRO_PERIOD_FILTERS.LANDETRO_USE_SCANS;

			//the picker controls are in the program's default culture,
			//but the filters are always in EN-US
			CultureInfo us_culture = new CultureInfo("en-US");
			DateTimeFormatInfo us_dtfInfo = new DateTimeFormatInfo();
			us_dtfInfo.DateSeparator = "/";
			us_dtfInfo.ShortDatePattern = "MM/dd/yyyy";
			us_dtfInfo.LongDatePattern = "dddd, MMMM dd, yyyy";
			us_dtfInfo.TimeSeparator = ":";
			us_dtfInfo.LongTimePattern = "h:mm:ss tt";
			us_culture.DateTimeFormat = us_dtfInfo;


			//convert to/from OADates to avoid problems with regional settings

			p_filter.SetProperty("selectedType", true, selectedType.ToString());
			// Written with the custom en-US format above, for example "09/16/2004 10:53:22 AM",
			// which GetDataParam and LoadData parse with the same culture.
			p_filter.SetProperty("dayDate", true, dateDay.Value.ToString(us_culture)); 
					
			// The date picker holds only the date and the time picker only the time, so the two
			// are merged into the time picker, and its full value is stored as the range start.
			// The assignment also raises OnChange.
			dateFromTime.Value = dateFromDate.Value.Date.Add(dateFromTime.Value.TimeOfDay);
			p_filter.SetProperty("rangeFirst", true, dateFromTime.Value.ToString(us_culture));

			dateToTime.Value = dateToDate.Value.Date.Add(dateToTime.Value.TimeOfDay);
			p_filter.SetProperty("rangeLast", true, dateToTime.Value.ToString(us_culture));
		}

        /// <summary>
        /// Fails only in date-range mode when the merged start is later than the merged end; equal
        /// timestamps pass. Silent suppresses the warning box, so callers can check without user
        /// interaction.
        /// </summary>
        public bool ValidateData(bool Silent)
        {
            bool bResult = true;

            // Merged the same way SaveData merges them, so validation checks exactly what will be
            // saved.
            DateTime from = dateFromDate.Value.Date.Add(dateFromTime.Value.TimeOfDay),
                to = dateToDate.Value.Date.Add(dateToTime.Value.TimeOfDay);

            if (from.CompareTo(to) > 0 && radioDateRange.Checked)
            {
                if (!Silent)
                    MessageBox.Show(null, "The starting date must always be earlier than the ending date", "GalleRo", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Resets every control to today's defaults, then, when a filter is given, loads the stored
        /// values of the current tool's filter and enables the matching group. Setting control
        /// values here raises OnChange through the handlers.
        /// </summary>
        public void LoadData(AppPlugIn p_appPlugIn, Filter p_filter)
        {
            m_appPlugin = p_appPlugIn;
            Framework frame = new Framework();
            // The filter framework is read from the template path joined with the filter XML name,
            // and positioned on this tool's entry before any filter is fetched.
            frame.SetXMLFileName(m_appPlugin.m_strTemplatesPath + m_appPlugin.m_strXMLFilter);
            FilterFramework LNSSData = frame.LNSSData;

            LNSSData.MoveToTool(m_appPlugin.m_strItemId);

            // Selecting default values
            numericUpDownYear.Value = DateTime.Now.Year;
			comboRelative.SelectedIndex = 0;
			comboMonth.SelectedIndex = DateTime.Today.Month - 1;
			radioRelative.Checked = true;
			numericUpDownYear.Value = DateTime.Today.Year;
			dateDay.Value = DateTime.Today;
			dateFromDate.Value = DateTime.Today;
			dateFromTime.Value = DateTime.Today;
			dateToDate.Value = DateTime.Today;
			dateToTime.Value = DateTime.Today;
            
            // A null filter leaves the defaults in place with relative mode active.
            if (p_filter == null)
            {
                EnablePeriodGroups(true, false, false, false);
                return;
            }

            // The incoming filter is only tested for null; the values actually loaded come from
            // the framework, as the tool filter for items whose id starts with "repPlugIn", or
            // else the filter found by the item id.
            if (m_appPlugin.m_strItemId.StartsWith("repPlugIn"))
            {
                p_filter = LNSSData.GetToolFilter();
            }
            else
            {
                p_filter = LNSSData.FindFilter(m_appPlugin.m_strItemId);
            }

			p_filter.SelectTab("tabPeriod");

			// loading the date/time values
			CultureInfo us_culture = new CultureInfo("en-US");
			DateTimeFormatInfo us_dtfInfo = new DateTimeFormatInfo();
			us_dtfInfo.DateSeparator = "/";
			us_dtfInfo.ShortDatePattern = "MM/dd/yyyy";
			us_dtfInfo.LongDatePattern = "dddd, MMMM dd, yyyy";
			us_dtfInfo.TimeSeparator = ":";
			us_dtfInfo.LongTimePattern = "h:mm:ss tt";
			us_culture.DateTimeFormat = us_dtfInfo;

			//convert to/from OADates to avoid problems with regional settings
			switch (Convert.ToInt16(p_filter.GetProperty("selectedType", true))) 
			{
				case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_RELATIVE: //relative
					comboRelative.SelectedIndex = Convert.ToInt16(p_filter.GetProperty("relativeVal", true));
					radioRelative.Checked = true;
					EnablePeriodGroups(true, false, false, false);
					break;
				case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_DAY: //day
					dateDay.Value = Convert.ToDateTime(p_filter.GetProperty("dayDate", true), us_culture);
					radioDay.Checked = true;
					EnablePeriodGroups(false, true, false, false);
					break;
				case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_MONTH: //month
					comboMonth.SelectedIndex = Convert.ToInt16(p_filter.GetProperty("monthMonth", true));
					// The year control accepts only 1700 to 2200 (set in the designer), so a
					// stored year outside that range throws here.
					numericUpDownYear.Value = Convert.ToInt16(p_filter.GetProperty("monthYear", true));
					radioMonth.Checked = true;
					EnablePeriodGroups(false, false, true, false);
					break;
				case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_RANGE: //range
					// The same stored timestamp goes to both pickers of a pair; the date picker
					// shows its date part and the time picker its time part.
					dateFromDate.Value = Convert.ToDateTime(p_filter.GetProperty("rangeFirst", true), us_culture);
					dateFromTime.Value = Convert.ToDateTime(p_filter.GetProperty("rangeFirst", true), us_culture);
					dateToDate.Value = Convert.ToDateTime(p_filter.GetProperty("rangeLast", true), us_culture);
					dateToTime.Value = Convert.ToDateTime(p_filter.GetProperty("rangeLast", true), us_culture);
					radioDateRange.Checked = true;

					EnablePeriodGroups(false, false, false, true);
					break;
                case (int) LANDETRO_PERIOD_FILTERS.LANDETRO_USE_SCANS:
                    radioButtonUseScan.Checked = true;
                    // Scan-selection mode enables none of the period groups, since the period
                    // comes from the scan selection.
                    EnablePeriodGroups(false, false, false, false);
                    break;
				default:
					break;
			}
        }
        #endregion

        #region Helper functions
		/// <summary>
		/// Enables only the controls of one mode; the four flags map to relative, day, month (with
		/// its year label and box) and date range. Passing all false, as scan-selection mode does,
		/// disables every group.
		/// </summary>
		private void EnablePeriodGroups(Boolean p_bRelative, Boolean p_bDay, Boolean p_bMonth, Boolean p_bDateRange)
		{
			comboRelative.Enabled = p_bRelative;

			dateDay.Enabled = p_bDay;

			comboMonth.Enabled = p_bMonth;
			labelYear.Enabled = p_bMonth;
			numericUpDownYear.Enabled = p_bMonth;

			labelFrom.Enabled = p_bDateRange;
			labelTo.Enabled = p_bDateRange;
			dateFromDate.Enabled = p_bDateRange;
			dateFromTime.Enabled = p_bDateRange;
			dateToDate.Enabled = p_bDateRange;
			dateToTime.Enabled = p_bDateRange;
		}
        #endregion

        #region Oher overriden functions
        /// <summary>
        /// Disposes the designer container when disposing; base.Dispose then releases the child
        /// controls.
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

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TabPeriod));
			this.dateDay = new System.Windows.Forms.DateTimePicker();
			this.dateToTime = new System.Windows.Forms.DateTimePicker();
			this.dateToDate = new System.Windows.Forms.DateTimePicker();
			this.labelTo = new System.Windows.Forms.Label();
			this.dateFromTime = new System.Windows.Forms.DateTimePicker();
			this.dateFromDate = new System.Windows.Forms.DateTimePicker();
			this.labelFrom = new System.Windows.Forms.Label();
			this.labelYear = new System.Windows.Forms.Label();
			this.radioDateRange = new System.Windows.Forms.RadioButton();
			this.numericUpDownYear = new System.Windows.Forms.NumericUpDown();
			this.comboMonth = new System.Windows.Forms.ComboBox();
			this.radioMonth = new System.Windows.Forms.RadioButton();
			this.radioDay = new System.Windows.Forms.RadioButton();
			this.comboRelative = new System.Windows.Forms.ComboBox();
			this.radioRelative = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.radioButtonUseScan = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).BeginInit();
			this.SuspendLayout();
			// 
			// dateDay
			// 
			this.dateDay.Location = new System.Drawing.Point(80, 120);
			this.dateDay.Name = "dateDay";
			this.dateDay.Size = new System.Drawing.Size(296, 20);
			this.dateDay.TabIndex = 6;
			this.dateDay.Value = new System.DateTime(2004, 9, 16, 10, 53, 22, 265);
			this.dateDay.ValueChanged += new System.EventHandler(this.dateDay_ValueChanged);
			// 
			// dateToTime
			// 
			this.dateToTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateToTime.Location = new System.Drawing.Point(216, 248);
			this.dateToTime.Name = "dateToTime";
			this.dateToTime.Size = new System.Drawing.Size(88, 20);
			this.dateToTime.TabIndex = 15;
			this.dateToTime.Value = new System.DateTime(2004, 9, 16, 10, 53, 22, 281);
			this.dateToTime.ValueChanged += new System.EventHandler(this.dateToTime_ValueChanged);
			// 
			// dateToDate
			// 
			this.dateToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateToDate.Location = new System.Drawing.Point(120, 248);
			this.dateToDate.Name = "dateToDate";
			this.dateToDate.Size = new System.Drawing.Size(88, 20);
			this.dateToDate.TabIndex = 14;
			this.dateToDate.Value = new System.DateTime(2004, 9, 16, 10, 53, 22, 281);
			this.dateToDate.ValueChanged += new System.EventHandler(this.dateToDate_ValueChanged);
			// 
			// labelTo
			// 
			this.labelTo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.labelTo.Location = new System.Drawing.Point(80, 248);
			this.labelTo.Name = "labelTo";
			this.labelTo.Size = new System.Drawing.Size(32, 20);
			this.labelTo.TabIndex = 13;
			this.labelTo.Text = "To:";
			this.labelTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateFromTime
			// 
			this.dateFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateFromTime.Location = new System.Drawing.Point(216, 216);
			this.dateFromTime.Name = "dateFromTime";
			this.dateFromTime.Size = new System.Drawing.Size(88, 20);
			this.dateFromTime.TabIndex = 12;
			this.dateFromTime.Value = new System.DateTime(2004, 9, 16, 10, 53, 22, 296);
			this.dateFromTime.ValueChanged += new System.EventHandler(this.dateFromTime_ValueChanged);
			// 
			// dateFromDate
			// 
			this.dateFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateFromDate.Location = new System.Drawing.Point(120, 216);
			this.dateFromDate.Name = "dateFromDate";
			this.dateFromDate.Size = new System.Drawing.Size(88, 20);
			this.dateFromDate.TabIndex = 11;
			this.dateFromDate.Value = new System.DateTime(2004, 9, 16, 10, 53, 22, 296);
			this.dateFromDate.ValueChanged += new System.EventHandler(this.dateFromDate_ValueChanged);
			// 
			// labelFrom
			// 
			this.labelFrom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.labelFrom.Location = new System.Drawing.Point(80, 216);
			this.labelFrom.Name = "labelFrom";
			this.labelFrom.Size = new System.Drawing.Size(40, 20);
			this.labelFrom.TabIndex = 10;
			this.labelFrom.Text = "From:";
			this.labelFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelYear
			// 
			this.labelYear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.labelYear.Location = new System.Drawing.Point(272, 152);
			this.labelYear.Name = "labelYear";
			this.labelYear.Size = new System.Drawing.Size(32, 20);
			this.labelYear.TabIndex = 8;
			this.labelYear.Text = "Year:";
			this.labelYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioDateRange
			// 
			this.radioDateRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDateRange.Location = new System.Drawing.Point(8, 184);
			this.radioDateRange.Name = "radioDateRange";
			this.radioDateRange.Size = new System.Drawing.Size(88, 21);
			this.radioDateRange.TabIndex = 3;
			this.radioDateRange.TabStop = true;
			this.radioDateRange.Text = "Date ran&ge";
			this.radioDateRange.CheckedChanged += new System.EventHandler(this.radioDateRange_CheckedChanged);
			// 
			// numericUpDownYear
			// 
			this.numericUpDownYear.Location = new System.Drawing.Point(304, 152);
			this.numericUpDownYear.Maximum = new System.Decimal(new int[] {
																			  2200,
																			  0,
																			  0,
																			  0});
			this.numericUpDownYear.Minimum = new System.Decimal(new int[] {
																			  1700,
																			  0,
																			  0,
																			  0});
			this.numericUpDownYear.Name = "numericUpDownYear";
			this.numericUpDownYear.Size = new System.Drawing.Size(72, 20);
			this.numericUpDownYear.TabIndex = 9;
			this.numericUpDownYear.Value = new System.Decimal(new int[] {
																			1700,
																			0,
																			0,
																			0});
			this.numericUpDownYear.ValueChanged += new System.EventHandler(this.numericUpDownYear_ValueChanged);
			// 
			// comboMonth
			// 
			this.comboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMonth.Items.AddRange(new object[] {
															"January",
															"February",
															"March",
															"April",
															"May",
															"June",
															"July",
															"August",
															"September",
															"October",
															"November",
															"December"});
			this.comboMonth.Location = new System.Drawing.Point(80, 152);
			this.comboMonth.Name = "comboMonth";
			this.comboMonth.Size = new System.Drawing.Size(184, 21);
			this.comboMonth.TabIndex = 7;
			this.comboMonth.SelectedIndexChanged += new System.EventHandler(this.comboMonth_SelectedIndexChanged);
			// 
			// radioMonth
			// 
			this.radioMonth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioMonth.Location = new System.Drawing.Point(8, 152);
			this.radioMonth.Name = "radioMonth";
			this.radioMonth.Size = new System.Drawing.Size(64, 21);
			this.radioMonth.TabIndex = 2;
			this.radioMonth.TabStop = true;
			this.radioMonth.Text = "Mont&h";
			this.radioMonth.CheckedChanged += new System.EventHandler(this.radioMonth_CheckedChanged);
			// 
			// radioDay
			// 
			this.radioDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDay.Location = new System.Drawing.Point(8, 120);
			this.radioDay.Name = "radioDay";
			this.radioDay.Size = new System.Drawing.Size(64, 21);
			this.radioDay.TabIndex = 1;
			this.radioDay.TabStop = true;
			this.radioDay.Text = "Da&y";
			this.radioDay.CheckedChanged += new System.EventHandler(this.radioDay_CheckedChanged);
			// 
			// comboRelative
			// 
			this.comboRelative.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboRelative.Items.AddRange(new object[] {
															   "Today",
															   "Yesterday",
															   "Last seven days",
															   "This month",
															   "Last month"});
			this.comboRelative.Location = new System.Drawing.Point(80, 88);
			this.comboRelative.Name = "comboRelative";
			this.comboRelative.Size = new System.Drawing.Size(296, 21);
			this.comboRelative.TabIndex = 5;
			this.comboRelative.SelectedIndexChanged += new System.EventHandler(this.comboRelative_SelectedIndexChanged);
			// 
			// radioRelative
			// 
			this.radioRelative.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioRelative.Location = new System.Drawing.Point(8, 88);
			this.radioRelative.Name = "radioRelative";
			this.radioRelative.Size = new System.Drawing.Size(64, 21);
			this.radioRelative.TabIndex = 0;
			this.radioRelative.TabStop = true;
			this.radioRelative.Text = "Relati&ve";
			this.radioRelative.CheckedChanged += new System.EventHandler(this.radioRelative_CheckedChanged);
			// 
			// label10
			// 
			this.label10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label10.Location = new System.Drawing.Point(8, 56);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(368, 28);
			this.label10.TabIndex = 18;
			this.label10.Text = "Events occuring within the date/time period you specify will be included in this" +
				" report.";
			// 
			// label9
			// 
			this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label9.Location = new System.Drawing.Point(0, 48);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(384, 2);
			this.label9.TabIndex = 17;
			this.label9.Text = "label9";
			// 
			// label8
			// 
			this.label8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label8.Location = new System.Drawing.Point(48, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(232, 16);
			this.label8.TabIndex = 16;
			this.label8.Text = "Select the date range for the current report";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(8, 8);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 20;
			this.pictureBox3.TabStop = false;
			// 
			// radioButtonUseScan
			// 
			this.radioButtonUseScan.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonUseScan.Location = new System.Drawing.Point(8, 280);
			this.radioButtonUseScan.Name = "radioButtonUseScan";
			this.radioButtonUseScan.Size = new System.Drawing.Size(136, 21);
			this.radioButtonUseScan.TabIndex = 4;
			this.radioButtonUseScan.TabStop = true;
			this.radioButtonUseScan.Text = "&Use Scan Selection";
			this.radioButtonUseScan.CheckedChanged += new System.EventHandler(this.radioButtonUseScan_CheckedChanged);
			// 
			// TabPeriod
			// 
			this.Controls.Add(this.radioButtonUseScan);
			this.Controls.Add(this.dateDay);
			this.Controls.Add(this.dateToTime);
			this.Controls.Add(this.dateToDate);
			this.Controls.Add(this.labelTo);
			this.Controls.Add(this.dateFromTime);
			this.Controls.Add(this.dateFromDate);
			this.Controls.Add(this.labelFrom);
			this.Controls.Add(this.labelYear);
			this.Controls.Add(this.radioDateRange);
			this.Controls.Add(this.numericUpDownYear);
			this.Controls.Add(this.comboMonth);
			this.Controls.Add(this.radioMonth);
			this.Controls.Add(this.radioDay);
			this.Controls.Add(this.comboRelative);
			this.Controls.Add(this.radioRelative);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.pictureBox3);
			this.Name = "TabPeriod";
			this.Size = new System.Drawing.Size(384, 360);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        #region Other events
		/// <summary>
		/// Each radio handler acts only when its button becomes checked, because checking one radio
		/// also fires CheckedChanged on the radio being unchecked; it enables that mode's group and
		/// raises OnChange.
		/// </summary>
		private void radioRelative_CheckedChanged(object sender, System.EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				EnablePeriodGroups(true, false, false, false);
				OnChange.Invoke();
			}
		}

		private void radioDay_CheckedChanged(object sender, System.EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				EnablePeriodGroups(false, true, false, false);
				OnChange.Invoke();
			}
		}

		private void radioMonth_CheckedChanged(object sender, System.EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				EnablePeriodGroups(false, false, true, false);
				OnChange.Invoke();
			}
		}

		private void radioDateRange_CheckedChanged(object sender, System.EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				EnablePeriodGroups(false, false, false, true);
				OnChange.Invoke();
			}
		}

		/// <summary>
		/// The value and selection handlers raise OnChange on every change, including the changes
		/// made in code by LoadData and SaveData.
		/// </summary>
		private void comboRelative_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void dateDay_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void comboMonth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void numericUpDownYear_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void dateFromDate_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void dateFromTime_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void dateToDate_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		private void dateToTime_ValueChanged(object sender, System.EventArgs e)
		{
			OnChange.Invoke();
		}

		/// <summary>
		/// OnChange is raised only on checking, but the scan-selection tab is notified on both
		/// checking and unchecking, so it learns when another radio takes over.
		/// </summary>
		private void radioButtonUseScan_CheckedChanged(object sender, System.EventArgs e)
		{
            if ((sender as RadioButton).Checked)
            {
                EnablePeriodGroups(false, false, false, false);
                OnChange.Invoke();
            }
            // The checked state is sent as the single element of the argument array.
            OnNotifyTab.Invoke("TabScanSelection", "UseSelection", new object[] { (sender as RadioButton).Checked });
		}

		#endregion

        /// <summary>
        /// Accepts and ignores every message.
        /// </summary>
        public void ProcessMessage(string p_strMessage, params Object[] list)
        {
            return;
        }
    }
}
