/*
 * Shows a tabbed dialog for creating or editing one scheduled report entry in the scheduler XML
 * configuration: its application, category and report, description, one-time or repeating timing,
 * and optional email and folder overrides. The constructor either writes a fresh entry node or
 * takes an existing id, then LoadData fills the application list and, for an existing entry,
 * selects the saved application, category and report, whose selection handlers cascade to fill the
 * dependent lists. Report lists and report filters come from plugins reached through SendRequest
 * on the ScheduleReport object's framework. SaveData writes every control back to the entry; OK
 * and Apply call it, while Cancel deletes an entry this dialog created, together with its filter.
 * Every edit calls OnChange, which enables Apply.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using reporterCRMI;

namespace ScheduleReport
{
	public class ScheduledPropertyPage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Scheduler configuration file name, passed to SetXMLFileName and SaveConfigFile by the
		/// constructor, LoadData, SaveData and the Cancel handler, so all of them read and write
		/// the same entries.
		/// </summary>
		private const string m_strConfigFile = "\\toolcfg_scheduler.xml";

		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboApplication;
		private System.Windows.Forms.ComboBox comboReportCategory;
		private System.Windows.Forms.ComboBox comboReport;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.RadioButton radioOneTime;
		private System.Windows.Forms.RadioButton radioEvery;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.DateTimePicker dateTimeDate;
		private System.Windows.Forms.DateTimePicker dateTimeTime;
		private System.Windows.Forms.TextBox textBoxCuantum;
		private System.Windows.Forms.ComboBox comboBoxUnit;
		private System.Windows.Forms.TabControl tabControlData;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button buttonProperties;
		private System.Windows.Forms.TabPage tabPageEmail;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboBoxEmailFormat;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textUserName;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox checkBoxSMTP;
		private System.Windows.Forms.TextBox textPort;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textServer;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textFrom;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox textCC;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox textTo;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.TabPage tabPageFolder;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.ComboBox comboBoxFolderFormat;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.TextBox textFolder;
		private System.Windows.Forms.CheckBox checkFolder;
		private System.Windows.Forms.TextBox textPassword;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True when the constructor got no id. It decides whether Cancel deletes the entry and
		/// whether saving marks the entry as not enabled.
		/// </summary>
		private bool m_bIsNew;
		private ScheduleReport m_schedReport;
		/// <summary>
		/// Ids of the listed applications, categories and reports: position i holds the id for item
		/// i of the matching combo box. Each array is sized by the parent's full child count, but
		/// only matching children are stored, so slots past the item count stay null.
		/// </summary>
		private string[] m_strSelectedAppId;
		private string[] m_strSelectedCategory;
		private string[] m_strSelectedReport;
		/// <summary>
		/// Id of the entry being edited; for a new entry, the id of the node the constructor
		/// created.
		/// </summary>
		private string m_strSchedReportId;
		/// <summary>
		/// True once a filter exists for this entry on the category plugin. It is set at once for
		/// existing entries and on the first CreateFilter for new ones; Cancel and report changes
		/// use it to know a filter must be removed.
		/// </summary>
		private bool m_bFilterCreated;
		private int m_nLastCategorySelected;
		/// <summary>
		/// Index of the report shown before the current one; -1 means the next report change must
		/// not swap filters.
		/// </summary>
		private int m_nLastReportSelected;
		private bool m_bIsModified;
		
		/// <summary>
		/// The order matters here: m_schedReport must be set before LoadData, because selecting an
		/// application or category there runs LoadReports, which sends requests through it. Any
		/// exception is only logged, which can leave the dialog partly filled.
		/// </summary>
		public ScheduledPropertyPage(string p_strSchedReportId, ScheduleReport p_schedReport)
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				m_nLastCategorySelected = -1;
				m_nLastReportSelected = -1;
				m_bIsModified = false;
				m_strSchedReportId = p_strSchedReportId;
				// A null id and an empty string both count as a new entry.
				if (p_strSchedReportId == null || p_strSchedReportId.Length <= 0)
				{
					m_bIsNew = true;
				}
				else
				{
					m_bIsNew = false;
				}
			
				if (m_bIsNew)
				{
					Framework fx = new Framework();
	
					// A new entry is written to the file at once, so its id exists for filter
					// requests before the user saves; Cancel removes it again.
					fx.SetXMLFileName(m_strConfigFile);
					ScheduleSettings schedSettings = fx.ScheduleReports;
					schedSettings.CreateScheduledReportNode();
					m_strSchedReportId = schedSettings.GetProperty("id");
					schedSettings.SaveConfigFile(m_strConfigFile);
				}
				else
				{
					// Just filter exists already.
					m_bFilterCreated = true;
				}
				this.m_schedReport = p_schedReport;
				LoadData();
				// LoadData changes controls whose handlers call OnChange, so Apply is disabled
				// afterwards to show an unmodified state.
				this.buttonApply.Enabled = false;
			}
			catch(Exception e) 
			{
				GarreNo.LANDETROLog.LogEntry(GarreNo.LANDETROLogType.gfilogInformation,
					"ScheduledPropertyPage.ScheduledPropertyPage - An exception has occured: {0}", e.Message);
			}
		}

		/// <summary>
		/// Fills the controls from the config file: applications first, then either defaults for a
		/// new or missing entry, or the saved values. Selecting the saved application and category
		/// fires their SelectedIndexChanged handlers, which fill m_strSelectedCategory and
		/// m_strSelectedReport before the next loop reads them, so the three lookups must stay in
		/// this order.
		/// </summary>
		private void LoadData()
		{
			Framework fx = new Framework();
			FxTool mainTool =  fx.MainTool.GetFirstChildTool();
			FxTool childTool = null;

			if (mainTool != null)
			{
				childTool = mainTool.GetFirstChildTool();
				this.m_strSelectedAppId = new string[mainTool.ChildToolsCount];
			}

			int i = 0;
			while (childTool != null)
			{
				// Only children whose id starts with mainPlugin become applications; i counts
				// matches, so it stays in step with the combo items.
				if (childTool.GetProperty("id").StartsWith("mainPlugin"))
				{
					this.comboApplication.Items.Add(childTool.GetProperty("name"));
					this.m_strSelectedAppId[i++] = childTool.GetProperty("id");
				}
				childTool = mainTool.GetNextChildTool();
			}
			fx = null;
			ScheduleSettings scheduledReportSettings = null;
			ScheduleSettings settings = null;
			if (!m_bIsNew)
			{
				fx = new Framework();
				fx.SetXMLFileName(m_strConfigFile);
				scheduledReportSettings = fx.ScheduleReports;
				// An id not found in the file is handled like a new entry: defaults are shown, but
				// settings stays null, so the stored default email and folder values are not
				// loaded and the designer's texts remain.
				if (!scheduledReportSettings.MoveToReport(m_strSchedReportId))
				{
					scheduledReportSettings = null;
				}
			}
			else
			{
				fx = new Framework();
				fx.SetXMLFileName(m_strConfigFile);
				settings = fx.ScheduleSettings;
			}
			if (m_bIsNew || scheduledReportSettings == null)
			{
				this.radioOneTime.Checked = true;
				// Defaults are a one-time run, unit index 1 (Hours in the unit list) and a
				// quantity of 1.
				this.comboBoxUnit.SelectedIndex = 1;
				this.textBoxCuantum.Text = "1";
			}
			else
			{
				string tmpString = scheduledReportSettings.GetProperty("applicationid");
				for (i=0; i<this.m_strSelectedAppId.Length; i++)
				{
					// Comparing against the null slots at the end of the array returns false; with
					// no match the combo keeps no selection.
					if (tmpString.Equals(this.m_strSelectedAppId[i]))
					{
						this.comboApplication.SelectedIndex = i;
						break;
					}
				}
				tmpString = scheduledReportSettings.GetProperty("categoryid");
				for (i=0; i<this.m_strSelectedCategory.Length; i++)
				{
					if (tmpString.Equals(this.m_strSelectedCategory[i]))
					{
						this.comboReportCategory.SelectedIndex = i;
						break;
					}
				}
				tmpString = scheduledReportSettings.GetProperty("reportid");
				m_nLastReportSelected = -1; // showing the saved report is no change of report: its filter stays
				for (i=0; i<this.m_strSelectedReport.Length; i++)
				{
					if (tmpString.Equals(this.m_strSelectedReport[i]))
					{
						this.comboReport.SelectedIndex = i;
						break;
					}
				}
				this.textBoxDescription.Text = scheduledReportSettings.GetProperty("description");
				tmpString = scheduledReportSettings.GetProperty("onetime");
				// Any value other than "0" checks the button; onetime and every are stored and
				// read independently.
				if (tmpString.Equals("0"))
				{
					this.radioOneTime.Checked = false;
				}
				else
				{
					this.radioOneTime.Checked = true;
				}
				tmpString = scheduledReportSettings.GetProperty("every");
				if (tmpString.Equals("0"))
				{
					this.radioEvery.Checked = false;
				}
				else
				{
					this.radioEvery.Checked = true;
				}
				this.textBoxCuantum.Text = scheduledReportSettings.GetProperty("cuantum");
				// unit and both format values are stored as combo indexes, so the order of the
				// designer's item lists must not change; a stored value outside the list's range
				// makes the SelectedIndex setter throw.
				this.comboBoxUnit.SelectedIndex = Convert.ToInt32(scheduledReportSettings.GetProperty("unit"));
				// Dates are parsed with en-US and explicit patterns, so the text SaveData writes
				// with the same culture reads back whatever the machine's locale.
				System.Globalization.CultureInfo myCI = new System.Globalization.CultureInfo("en-US");
				System.Globalization.DateTimeFormatInfo myDTFI = new System.Globalization.DateTimeFormatInfo();
				myDTFI.DateSeparator = "/";
				myDTFI.ShortDatePattern = "MM/dd/yyyy";
				myDTFI.LongDatePattern = "dddd, MMMM dd, yyyy";
				myDTFI.TimeSeparator = ":";
				myDTFI.LongTimePattern = "h:mm:ss tt";
				myCI.DateTimeFormat = myDTFI;
				// Both pickers get the whole stored value; the date picker shows only its date
				// part and the time picker only its time, and SaveData joins them again.
				this.dateTimeDate.Value = Convert.ToDateTime(scheduledReportSettings.GetProperty("date"), myCI);
				this.dateTimeTime.Value = Convert.ToDateTime(scheduledReportSettings.GetProperty("date"), myCI);
			}
			if (m_bIsNew || scheduledReportSettings == null)
			{
				// Set default values
				this.checkEmail_CheckedChanged(null, null);
				this.comboBoxEmailFormat.SelectedIndex = 0;
				// settings is set only for a new entry; its email node supplies the general
				// defaults shown here.
				if (settings != null)
				{
					settings.SetWorkingNode("email");
					this.textTo.Text = settings.GetProperty("to");
					this.textCC.Text = settings.GetProperty("cc");
					this.textFrom.Text = settings.GetProperty("from");
					this.textServer.Text = settings.GetProperty("server");
					this.textPort.Text = settings.GetProperty("port");
					this.textUserName.Text = settings.GetProperty("username");
					this.textPassword.Text = settings.GetProperty("password");
					if (settings.GetProperty("isSMTP").Equals("1"))
					{
						this.checkBoxSMTP.Checked = true;
					}
					else
					{
						this.checkBoxSMTP.Checked = false;
					}
					this.comboBoxEmailFormat.SelectedIndex = Convert.ToInt32(settings.GetProperty("format"));
				}
			}
			else
			{
				scheduledReportSettings.SetScheduledWorkingNode("email");
				// Only "1" counts as used. Setting checkEmail and checkBoxSMTP below also fires
				// their handlers, and the explicit Enabled assignments that follow fix the final
				// state, since the SMTP handler alone would enable user name and password even
				// with the override off.
				bool bIsUsed = scheduledReportSettings.GetProperty("isUsed").Equals("1");

				this.checkEmail.Checked = bIsUsed;
				this.textTo.Text = scheduledReportSettings.GetProperty("to");
				this.textTo.Enabled = bIsUsed;
				this.textCC.Text = scheduledReportSettings.GetProperty("cc");
				this.textCC.Enabled = bIsUsed;
				this.textFrom.Text = scheduledReportSettings.GetProperty("from");
				this.textFrom.Enabled = bIsUsed;
				this.textServer.Text = scheduledReportSettings.GetProperty("server");
				this.textServer.Enabled = bIsUsed;
				this.textPort.Text = scheduledReportSettings.GetProperty("port");
				this.textPort.Enabled = bIsUsed;
				this.textUserName.Text = scheduledReportSettings.GetProperty("username");
				this.textPassword.Text = scheduledReportSettings.GetProperty("password");
				if (scheduledReportSettings.GetProperty("isSMTP").Equals("1"))
				{
					this.checkBoxSMTP.Checked = true;
					this.textUserName.Enabled = bIsUsed;
					this.textPassword.Enabled = bIsUsed;
				}
				else
				{
					this.checkBoxSMTP.Checked = false;
					this.textUserName.Enabled = false;
					this.textPassword.Enabled = false;
				}
				this.checkBoxSMTP.Enabled = bIsUsed;
				this.comboBoxEmailFormat.SelectedIndex = Convert.ToInt32(scheduledReportSettings.GetProperty("format"));
				this.comboBoxEmailFormat.Enabled = bIsUsed;
			}

			if (m_bIsNew || scheduledReportSettings == null)
			{
				// Set default values
				this.checkFolder_CheckedChanged(null, null);
				this.comboBoxFolderFormat.SelectedIndex = 0;
				if (settings != null)
				{
					settings.SetWorkingNode("folder");
					this.textFolder.Text = settings.GetProperty("folder");
					this.comboBoxFolderFormat.SelectedIndex = Convert.ToInt32(settings.GetProperty("format"));
				}
			}
			else
			{
				// The folder node keeps its own isUsed and format values, separate from the email
				// node's keys of the same names.
				scheduledReportSettings.SetScheduledWorkingNode("folder");
				bool bIsUsed = scheduledReportSettings.GetProperty("isUsed").Equals("1");

				this.checkFolder.Checked = bIsUsed;
				this.textFolder.Text = scheduledReportSettings.GetProperty("folder");
				this.textFolder.Enabled = bIsUsed;
				this.buttonBrowse.Enabled = bIsUsed;
				this.comboBoxFolderFormat.SelectedIndex = Convert.ToInt32(scheduledReportSettings.GetProperty("format"));
				this.comboBoxFolderFormat.Enabled = bIsUsed;
			}
		}

		/// <summary>
		/// Writes every control into the entry and saves the file. Callers must have an application
		/// and a report selected, since those indexes look up the id arrays directly. For a new
		/// entry the filter is created here if buttonProperties_Click has not already done so.
		/// </summary>
		private void SaveData()
		{
			string [] tmpArray = new string[2];
			tmpArray[0] = this.m_strSelectedReport[this.comboReport.SelectedIndex];
			tmpArray[1] = this.m_strSchedReportId;
			if (m_bIsNew && !m_bFilterCreated)
			{
				m_bFilterCreated = true;
				// tmpArray carries the report id and the entry id; the request goes to the
				// selected category's plugin.
				this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
					"CreateFilter", false, tmpArray);
			}
			Framework fx = new Framework();
			fx.SetXMLFileName(m_strConfigFile);
			ScheduleSettings schedSettings = fx.ScheduleReports;
			if (m_bIsNew)
			{
				if (m_strSchedReportId != null && m_strSchedReportId.Length > 0)
				{
					schedSettings.MoveToReport(m_strSchedReportId);
				}
				// A new entry is saved with enabled set to false; an existing one takes whatever
				// GetReportEnabled returns.
				schedSettings.SetProperty("enabled", "false");
			}
			else
			{
				schedSettings.MoveToReport(m_strSchedReportId);
				schedSettings.SetProperty("enabled", this.m_schedReport.GetReportEnabled());
			}
			schedSettings.SetProperty("applicationid", this.m_strSelectedAppId[this.comboApplication.SelectedIndex]);
			schedSettings.SetProperty("applicationname", this.comboApplication.Text);
			schedSettings.SetProperty("categoryid", this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex]);
			schedSettings.SetProperty("categoryname", this.comboReportCategory.Text);
			schedSettings.SetProperty("reportid", this.m_strSelectedReport[this.comboReport.SelectedIndex]);
			schedSettings.SetProperty("reportname", this.comboReport.Text);
			schedSettings.SetProperty("description",  this.textBoxDescription.Text);

			// One time only
			if (this.radioOneTime.Checked)
			{
				schedSettings.SetProperty("onetime", "1");
			}
			else
			{
				schedSettings.SetProperty("onetime", "0");
			}
			// Every
			if (this.radioEvery.Checked)
			{
				schedSettings.SetProperty("every", "1");
			}
			else
			{
				schedSettings.SetProperty("every", "0");
			}
			schedSettings.SetProperty("cuantum", this.textBoxCuantum.Text);
			schedSettings.SetProperty("unit", this.comboBoxUnit.SelectedIndex.ToString());
			System.Globalization.CultureInfo myCI = new System.Globalization.CultureInfo("en-US");
			System.Globalization.DateTimeFormatInfo myDTFI = new System.Globalization.DateTimeFormatInfo();
			myDTFI.DateSeparator = "/";
			myDTFI.ShortDatePattern = "MM/dd/yyyy";
			myDTFI.LongDatePattern = "dddd, MMMM dd, yyyy";
			myDTFI.TimeSeparator = ":";
			myDTFI.LongTimePattern = "h:mm:ss tt";
			myCI.DateTimeFormat = myDTFI;

			// Joins the date part of one picker with the time of day of the other: a date picker
			// at some day 00:00 and a time picker at 14:30 give that day at 14:30. Writing it back
			// fires ValueChanged, so Apply is enabled until the caller disables it.
			this.dateTimeDate.Value = this.dateTimeDate.Value.Date.Add(this.dateTimeTime.Value.TimeOfDay);
			// With this culture the default format is the short date pattern followed by the long
			// time pattern, giving text shaped like MM/dd/yyyy h:mm:ss tt, which LoadData parses
			// back.
			schedSettings.SetProperty("date", this.dateTimeDate.Value.ToString(myCI));
			
			//Email Settings:
			schedSettings.SetScheduledWorkingNode("email");
			// SetScheduledWorkingNode on the line above points the following SetProperty calls at
			// the entry's email sub-node.
			if (this.checkEmail.Checked)
			{
				schedSettings.SetProperty("isUsed", "1");
			}
			else
			{
				schedSettings.SetProperty("isUsed", "0");
			}
			schedSettings.SetProperty("to", this.textTo.Text);
			schedSettings.SetProperty("cc", this.textCC.Text);
			schedSettings.SetProperty("from", this.textFrom.Text);
			schedSettings.SetProperty("server", this.textServer.Text);
			schedSettings.SetProperty("port", this.textPort.Text);
			schedSettings.SetProperty("username", this.textUserName.Text);
			schedSettings.SetProperty("password", this.textPassword.Text);
			if (this.checkBoxSMTP.Checked)
			{
				schedSettings.SetProperty("isSMTP", "1");
			}
			else
			{
				schedSettings.SetProperty("isSMTP", "0");
			}
			schedSettings.SetProperty("format", this.comboBoxEmailFormat.SelectedIndex.ToString());

			// Folder Settings:
			schedSettings.SetScheduledWorkingNode("folder");
			// From here the keys go to the folder sub-node, so format is written once for each
			// node.
			if (this.checkFolder.Checked)
			{
				schedSettings.SetProperty("isUsed", "1");
			}
			else
			{
				schedSettings.SetProperty("isUsed", "0");
			}
			schedSettings.SetProperty("folder", this.textFolder.Text);
			schedSettings.SetProperty("format", this.comboBoxFolderFormat.SelectedIndex.ToString());
			// A single save at the end persists the entry and both sub-nodes.
			schedSettings.SaveConfigFile(m_strConfigFile);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer's component container only on explicit disposal; the base form
			// then releases its controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduledPropertyPage));
			this.tabControlData = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.buttonProperties = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.dateTimeTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimeDate = new System.Windows.Forms.DateTimePicker();
			this.label8 = new System.Windows.Forms.Label();
			this.comboBoxUnit = new System.Windows.Forms.ComboBox();
			this.textBoxCuantum = new System.Windows.Forms.TextBox();
			this.radioEvery = new System.Windows.Forms.RadioButton();
			this.radioOneTime = new System.Windows.Forms.RadioButton();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.comboReport = new System.Windows.Forms.ComboBox();
			this.comboReportCategory = new System.Windows.Forms.ComboBox();
			this.comboApplication = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tabPageEmail = new System.Windows.Forms.TabPage();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.label15 = new System.Windows.Forms.Label();
			this.comboBoxEmailFormat = new System.Windows.Forms.ComboBox();
			this.checkEmail = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.textUserName = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.checkBoxSMTP = new System.Windows.Forms.CheckBox();
			this.textPort = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textServer = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textFrom = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.textCC = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.textTo = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.tabPageFolder = new System.Windows.Forms.TabPage();
			this.label22 = new System.Windows.Forms.Label();
			this.comboBoxFolderFormat = new System.Windows.Forms.ComboBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textFolder = new System.Windows.Forms.TextBox();
			this.checkFolder = new System.Windows.Forms.CheckBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.tabControlData.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.tabPageEmail.SuspendLayout();
			this.tabPageFolder.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlData
			// 
			this.tabControlData.Controls.Add(this.tabPageGeneral);
			this.tabControlData.Controls.Add(this.tabPageEmail);
			this.tabControlData.Controls.Add(this.tabPageFolder);
			this.tabControlData.Location = new System.Drawing.Point(8, 8);
			this.tabControlData.Name = "tabControlData";
			this.tabControlData.SelectedIndex = 0;
			this.tabControlData.Size = new System.Drawing.Size(392, 384);
			this.tabControlData.TabIndex = 0;
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.buttonProperties);
			this.tabPageGeneral.Controls.Add(this.label9);
			this.tabPageGeneral.Controls.Add(this.dateTimeTime);
			this.tabPageGeneral.Controls.Add(this.dateTimeDate);
			this.tabPageGeneral.Controls.Add(this.label8);
			this.tabPageGeneral.Controls.Add(this.comboBoxUnit);
			this.tabPageGeneral.Controls.Add(this.textBoxCuantum);
			this.tabPageGeneral.Controls.Add(this.radioEvery);
			this.tabPageGeneral.Controls.Add(this.radioOneTime);
			this.tabPageGeneral.Controls.Add(this.label7);
			this.tabPageGeneral.Controls.Add(this.textBoxDescription);
			this.tabPageGeneral.Controls.Add(this.label6);
			this.tabPageGeneral.Controls.Add(this.comboReport);
			this.tabPageGeneral.Controls.Add(this.comboReportCategory);
			this.tabPageGeneral.Controls.Add(this.comboApplication);
			this.tabPageGeneral.Controls.Add(this.label5);
			this.tabPageGeneral.Controls.Add(this.label4);
			this.tabPageGeneral.Controls.Add(this.label3);
			this.tabPageGeneral.Controls.Add(this.label1);
			this.tabPageGeneral.Controls.Add(this.label2);
			this.tabPageGeneral.Controls.Add(this.pictureBox1);
			this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.Size = new System.Drawing.Size(384, 358);
			this.tabPageGeneral.TabIndex = 0;
			this.tabPageGeneral.Text = "General";
			// 
			// buttonProperties
			// 
			this.buttonProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonProperties.Location = new System.Drawing.Point(352, 163);
			this.buttonProperties.Name = "buttonProperties";
			this.buttonProperties.Size = new System.Drawing.Size(24, 20);
			this.buttonProperties.TabIndex = 9;
			this.buttonProperties.Text = "...";
			this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(8, 163);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(344, 24);
			this.label9.TabIndex = 8;
			this.label9.Text = "You can configure the report parameter depending on the report you have selected &" +
				"by pressing the near button:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateTimeTime
			// 
			this.dateTimeTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimeTime.Location = new System.Drawing.Point(218, 264);
			this.dateTimeTime.Name = "dateTimeTime";
			this.dateTimeTime.Size = new System.Drawing.Size(104, 20);
			this.dateTimeTime.TabIndex = 17;
			this.dateTimeTime.ValueChanged += new System.EventHandler(this.dateTimeTime_ValueChanged);
			// 
			// dateTimeDate
			// 
			this.dateTimeDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimeDate.Location = new System.Drawing.Point(112, 264);
			this.dateTimeDate.Name = "dateTimeDate";
			this.dateTimeDate.Size = new System.Drawing.Size(104, 20);
			this.dateTimeDate.TabIndex = 16;
			this.dateTimeDate.ValueChanged += new System.EventHandler(this.dateTimeDate_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 264);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 21);
			this.label8.TabIndex = 15;
			this.label8.Text = "Ne&xt report:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxUnit
			// 
			this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxUnit.Items.AddRange(new object[] {
															  "Minutes",
															  "Hours",
															  "Days"});
			this.comboBoxUnit.Location = new System.Drawing.Point(218, 240);
			this.comboBoxUnit.Name = "comboBoxUnit";
			this.comboBoxUnit.Size = new System.Drawing.Size(104, 21);
			this.comboBoxUnit.TabIndex = 14;
			this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnit_SelectedIndexChanged);
			// 
			// textBoxCuantum
			// 
			this.textBoxCuantum.Location = new System.Drawing.Point(112, 240);
			this.textBoxCuantum.Name = "textBoxCuantum";
			this.textBoxCuantum.Size = new System.Drawing.Size(104, 20);
			this.textBoxCuantum.TabIndex = 13;
			this.textBoxCuantum.Text = "";
			this.textBoxCuantum.TextChanged += new System.EventHandler(this.textBoxCuantum_TextChanged);
			// 
			// radioEvery
			// 
			this.radioEvery.Location = new System.Drawing.Point(24, 240);
			this.radioEvery.Name = "radioEvery";
			this.radioEvery.Size = new System.Drawing.Size(56, 20);
			this.radioEvery.TabIndex = 12;
			this.radioEvery.Text = "Ever&y:";
			this.radioEvery.CheckedChanged += new System.EventHandler(this.radioEvery_CheckedChanged);
			// 
			// radioOneTime
			// 
			this.radioOneTime.Location = new System.Drawing.Point(24, 216);
			this.radioOneTime.Name = "radioOneTime";
			this.radioOneTime.Size = new System.Drawing.Size(104, 20);
			this.radioOneTime.TabIndex = 11;
			this.radioOneTime.Text = "&One time only";
			this.radioOneTime.CheckedChanged += new System.EventHandler(this.radioOneTime_CheckedChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 192);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 21);
			this.label7.TabIndex = 10;
			this.label7.Text = "Generate a report:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(112, 133);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(264, 20);
			this.textBoxDescription.TabIndex = 7;
			this.textBoxDescription.Text = "";
			this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 133);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 21);
			this.label6.TabIndex = 6;
			this.label6.Text = "&Description:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboReport
			// 
			this.comboReport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboReport.Location = new System.Drawing.Point(112, 107);
			this.comboReport.Name = "comboReport";
			this.comboReport.Size = new System.Drawing.Size(264, 21);
			this.comboReport.TabIndex = 5;
			this.comboReport.SelectedIndexChanged += new System.EventHandler(this.comboReport_SelectedIndexChanged);
			// 
			// comboReportCategory
			// 
			this.comboReportCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboReportCategory.Location = new System.Drawing.Point(112, 82);
			this.comboReportCategory.Name = "comboReportCategory";
			this.comboReportCategory.Size = new System.Drawing.Size(264, 21);
			this.comboReportCategory.TabIndex = 3;
			this.comboReportCategory.SelectedIndexChanged += new System.EventHandler(this.comboReportCategory_SelectedIndexChanged);
			// 
			// comboApplication
			// 
			this.comboApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboApplication.Location = new System.Drawing.Point(112, 56);
			this.comboApplication.Name = "comboApplication";
			this.comboApplication.Size = new System.Drawing.Size(264, 21);
			this.comboApplication.TabIndex = 1;
			this.comboApplication.SelectedIndexChanged += new System.EventHandler(this.comboApplication_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 108);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 21);
			this.label5.TabIndex = 4;
			this.label5.Text = "&Report:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 83);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 21);
			this.label4.TabIndex = 2;
			this.label4.Text = "Report cate&gory:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 21);
			this.label3.TabIndex = 0;
			this.label3.Text = "Appl&ication:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 32);
			this.label2.TabIndex = 18;
			this.label2.Text = "Configure the scheduled report";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 18;
			this.pictureBox1.TabStop = false;
			// 
			// tabPageEmail
			// 
			this.tabPageEmail.Controls.Add(this.label18);
			this.tabPageEmail.Controls.Add(this.label19);
			this.tabPageEmail.Controls.Add(this.pictureBox2);
			this.tabPageEmail.Controls.Add(this.label15);
			this.tabPageEmail.Controls.Add(this.comboBoxEmailFormat);
			this.tabPageEmail.Controls.Add(this.checkEmail);
			this.tabPageEmail.Controls.Add(this.label10);
			this.tabPageEmail.Controls.Add(this.textPassword);
			this.tabPageEmail.Controls.Add(this.textUserName);
			this.tabPageEmail.Controls.Add(this.label11);
			this.tabPageEmail.Controls.Add(this.checkBoxSMTP);
			this.tabPageEmail.Controls.Add(this.textPort);
			this.tabPageEmail.Controls.Add(this.label12);
			this.tabPageEmail.Controls.Add(this.textServer);
			this.tabPageEmail.Controls.Add(this.label13);
			this.tabPageEmail.Controls.Add(this.textFrom);
			this.tabPageEmail.Controls.Add(this.label14);
			this.tabPageEmail.Controls.Add(this.textCC);
			this.tabPageEmail.Controls.Add(this.label16);
			this.tabPageEmail.Controls.Add(this.textTo);
			this.tabPageEmail.Controls.Add(this.label17);
			this.tabPageEmail.Location = new System.Drawing.Point(4, 22);
			this.tabPageEmail.Name = "tabPageEmail";
			this.tabPageEmail.Size = new System.Drawing.Size(384, 358);
			this.tabPageEmail.TabIndex = 1;
			this.tabPageEmail.Text = "Email Options";
			// 
			// label18
			// 
			this.label18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label18.Location = new System.Drawing.Point(0, 48);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(384, 2);
			this.label18.TabIndex = 62;
			this.label18.Text = "label18";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(48, 8);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(320, 32);
			this.label19.TabIndex = 61;
			this.label19.Text = "You cand override the default email options for this scheduled report.";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(8, 8);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.TabIndex = 60;
			this.pictureBox2.TabStop = false;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(12, 248);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(76, 21);
			this.label15.TabIndex = 15;
			this.label15.Text = "R&eport format:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxEmailFormat
			// 
			this.comboBoxEmailFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxEmailFormat.Items.AddRange(new object[] {
																	 "Adobe Acrobat (*.pdf)",
																	 "Microsoft Excel (*.xls)",
																	 "Microsoft Word (*.doc)",
																	 "Rich Text Format (*.rtf)"});
			this.comboBoxEmailFormat.Location = new System.Drawing.Point(100, 248);
			this.comboBoxEmailFormat.Name = "comboBoxEmailFormat";
			this.comboBoxEmailFormat.Size = new System.Drawing.Size(272, 21);
			this.comboBoxEmailFormat.TabIndex = 16;
			this.comboBoxEmailFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxEmailFormat_SelectedIndexChanged);
			// 
			// checkEmail
			// 
			this.checkEmail.Location = new System.Drawing.Point(12, 56);
			this.checkEmail.Name = "checkEmail";
			this.checkEmail.Size = new System.Drawing.Size(308, 20);
			this.checkEmail.TabIndex = 57;
			this.checkEmail.Text = "O&verride the default email option for this report:";
			this.checkEmail.CheckedChanged += new System.EventHandler(this.checkEmail_CheckedChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(24, 224);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 20);
			this.label10.TabIndex = 13;
			this.label10.Text = "Pass&word:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textPassword
			// 
			this.textPassword.Enabled = false;
			this.textPassword.Location = new System.Drawing.Point(100, 224);
			this.textPassword.Name = "textPassword";
			this.textPassword.PasswordChar = '*';
			this.textPassword.Size = new System.Drawing.Size(272, 20);
			this.textPassword.TabIndex = 14;
			this.textPassword.Text = "";
			this.textPassword.TextChanged += new System.EventHandler(this.textPassword_TextChanged);
			// 
			// textUserName
			// 
			this.textUserName.Enabled = false;
			this.textUserName.Location = new System.Drawing.Point(100, 200);
			this.textUserName.Name = "textUserName";
			this.textUserName.Size = new System.Drawing.Size(272, 20);
			this.textUserName.TabIndex = 12;
			this.textUserName.Text = "";
			this.textUserName.TextChanged += new System.EventHandler(this.textUserName_TextChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(24, 200);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(64, 20);
			this.label11.TabIndex = 11;
			this.label11.Text = "&User name:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxSMTP
			// 
			this.checkBoxSMTP.Location = new System.Drawing.Point(20, 176);
			this.checkBoxSMTP.Name = "checkBoxSMTP";
			this.checkBoxSMTP.Size = new System.Drawing.Size(256, 20);
			this.checkBoxSMTP.TabIndex = 10;
			this.checkBoxSMTP.Text = "S&MTP Server requires login";
			this.checkBoxSMTP.CheckedChanged += new System.EventHandler(this.checkBoxSMTP_CheckedChanged);
			// 
			// textPort
			// 
			this.textPort.Location = new System.Drawing.Point(284, 152);
			this.textPort.Name = "textPort";
			this.textPort.Size = new System.Drawing.Size(88, 20);
			this.textPort.TabIndex = 9;
			this.textPort.Text = "25";
			this.textPort.TextChanged += new System.EventHandler(this.textPort_TextChanged);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(252, 152);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(32, 20);
			this.label12.TabIndex = 8;
			this.label12.Text = "&Port:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textServer
			// 
			this.textServer.Location = new System.Drawing.Point(68, 152);
			this.textServer.Name = "textServer";
			this.textServer.Size = new System.Drawing.Size(168, 20);
			this.textServer.TabIndex = 7;
			this.textServer.Text = "127.0.0.1";
			this.textServer.TextChanged += new System.EventHandler(this.textServer_TextChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(20, 152);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(48, 20);
			this.label13.TabIndex = 6;
			this.label13.Text = "&Server:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textFrom
			// 
			this.textFrom.Location = new System.Drawing.Point(68, 128);
			this.textFrom.Name = "textFrom";
			this.textFrom.Size = new System.Drawing.Size(304, 20);
			this.textFrom.TabIndex = 5;
			this.textFrom.Text = "reporter@127.0.0.1";
			this.textFrom.TextChanged += new System.EventHandler(this.textFrom_TextChanged);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(20, 128);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(48, 20);
			this.label14.TabIndex = 4;
			this.label14.Text = "&From:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textCC
			// 
			this.textCC.Location = new System.Drawing.Point(68, 104);
			this.textCC.Name = "textCC";
			this.textCC.Size = new System.Drawing.Size(304, 20);
			this.textCC.TabIndex = 3;
			this.textCC.Text = "";
			this.textCC.TextChanged += new System.EventHandler(this.textCC_TextChanged);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(20, 104);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(48, 20);
			this.label16.TabIndex = 2;
			this.label16.Text = "&CC:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textTo
			// 
			this.textTo.Location = new System.Drawing.Point(68, 80);
			this.textTo.Name = "textTo";
			this.textTo.Size = new System.Drawing.Size(304, 20);
			this.textTo.TabIndex = 1;
			this.textTo.Text = "administrator@localhost";
			this.textTo.TextChanged += new System.EventHandler(this.textTo_TextChanged);
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(20, 80);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(48, 20);
			this.label17.TabIndex = 0;
			this.label17.Text = "&To:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabPageFolder
			// 
			this.tabPageFolder.Controls.Add(this.label22);
			this.tabPageFolder.Controls.Add(this.comboBoxFolderFormat);
			this.tabPageFolder.Controls.Add(this.buttonBrowse);
			this.tabPageFolder.Controls.Add(this.textFolder);
			this.tabPageFolder.Controls.Add(this.checkFolder);
			this.tabPageFolder.Controls.Add(this.label20);
			this.tabPageFolder.Controls.Add(this.label21);
			this.tabPageFolder.Controls.Add(this.pictureBox3);
			this.tabPageFolder.Location = new System.Drawing.Point(4, 22);
			this.tabPageFolder.Name = "tabPageFolder";
			this.tabPageFolder.Size = new System.Drawing.Size(384, 358);
			this.tabPageFolder.TabIndex = 2;
			this.tabPageFolder.Text = "Folder Options";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(28, 104);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(80, 21);
			this.label22.TabIndex = 3;
			this.label22.Text = "Report &format:";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFolderFormat
			// 
			this.comboBoxFolderFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFolderFormat.Enabled = false;
			this.comboBoxFolderFormat.Items.AddRange(new object[] {
																	  "Adobe Acrobat (*.pdf)",
																	  "Microsoft Excel (*.xls)",
																	  "Microsoft Word (*.doc)",
																	  "Rich Text Format (*.rtf)"});
			this.comboBoxFolderFormat.Location = new System.Drawing.Point(108, 104);
			this.comboBoxFolderFormat.Name = "comboBoxFolderFormat";
			this.comboBoxFolderFormat.Size = new System.Drawing.Size(264, 21);
			this.comboBoxFolderFormat.TabIndex = 4;
			this.comboBoxFolderFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxFolderFormat_SelectedIndexChanged);
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Enabled = false;
			this.buttonBrowse.Location = new System.Drawing.Point(348, 80);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(24, 20);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "...";
			// 
			// textFolder
			// 
			this.textFolder.Enabled = false;
			this.textFolder.Location = new System.Drawing.Point(28, 80);
			this.textFolder.Name = "textFolder";
			this.textFolder.Size = new System.Drawing.Size(312, 20);
			this.textFolder.TabIndex = 1;
			this.textFolder.Text = "C:\\Program Files\\LANDETRO\\LANDETRO Reporter\\Data\\Reports";
			this.textFolder.TextChanged += new System.EventHandler(this.textFolder_TextChanged);
			// 
			// checkFolder
			// 
			this.checkFolder.Location = new System.Drawing.Point(12, 56);
			this.checkFolder.Name = "checkFolder";
			this.checkFolder.Size = new System.Drawing.Size(312, 20);
			this.checkFolder.TabIndex = 0;
			this.checkFolder.Text = "O&verride the default folder options for this report:";
			this.checkFolder.CheckedChanged += new System.EventHandler(this.checkFolder_CheckedChanged);
			// 
			// label20
			// 
			this.label20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label20.Location = new System.Drawing.Point(0, 48);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(384, 2);
			this.label20.TabIndex = 65;
			this.label20.Text = "label20";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(48, 8);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(320, 32);
			this.label21.TabIndex = 64;
			this.label21.Text = "You cand override the default folder options for this scheduled report.";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(8, 8);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 63;
			this.pictureBox3.TabStop = false;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(325, 400);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Text = "&Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(246, 400);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(166, 400);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ScheduledPropertyPage
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(406, 427);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.tabControlData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScheduledPropertyPage";
			this.ShowInTaskbar = false;
			this.Text = "Scheduled Report ...";
			this.tabControlData.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageEmail.ResumeLayout(false);
			this.tabPageFolder.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// DialogResult is set before saving and closing so the caller sees OK. Without both an
		/// application and a report selected, nothing is saved and the dialog stays open.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if (this.comboApplication.SelectedIndex >= 0 && this.comboReport.SelectedIndex >= 0)
			{
				this.DialogResult = DialogResult.OK;
				SaveData();
				this.Close();
			}
			else
			{
				MessageBox.Show("You must select a report first, before saving the scheduled report.", "LANDETRO Reporter");
			}
		}

		/// <summary>
		/// For a new entry, removes the node the constructor wrote and, if a filter was created,
		/// asks the category plugin to remove it for the current report. An existing entry keeps
		/// its last saved state, including changes already applied.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			if (m_bIsNew)
			{
				Framework fx = new Framework();
				fx.SetXMLFileName(m_strConfigFile);
				ScheduleSettings schedSettings = fx.ScheduleReports;
				schedSettings.RemoveReport(m_strSchedReportId);
				schedSettings.SaveConfigFile(m_strConfigFile);
				if (m_bFilterCreated && m_bIsNew)
				{
					string [] tmpArray = new string[2];
					tmpArray[0] = this.m_strSelectedReport[this.comboReport.SelectedIndex];
					tmpArray[1] = this.m_strSchedReportId;
					this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
						"RemoveFilter", false, tmpArray);
				}
			}
			this.Close();
		}

		/// <summary>
		/// Saves without closing and disables Apply until the next OnChange.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			if (this.comboApplication.SelectedIndex >= 0 && this.comboReport.SelectedIndex >= 0)
			{
				SaveData();
				this.buttonApply.Enabled = false;
			}
			else
			{
				MessageBox.Show("You must select a report first, before applying the new settings.", "LANDETRO Reporter");
			}
		}

		/// <summary>
		/// Rebuilds the category and report lists for the chosen application; only children whose
		/// id starts with appPlugIn count as categories. For a new entry the first category is
		/// selected, which loads its reports through comboReportCategory_SelectedIndexChanged; for
		/// an existing one LoadData selects the saved category instead.
		/// </summary>
		private void comboApplication_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int nPos = this.comboApplication.SelectedIndex;
			this.comboReportCategory.Items.Clear();
			this.comboReport.Items.Clear();
			if (nPos >= 0)
			{
				Framework fx = new Framework();
				FxTool mainTool =  fx.MainTool.GetFirstChildTool();
				// The application is looked up by the id stored at the same index as the selected
				// item.
				mainTool = mainTool.FindTool(this.m_strSelectedAppId[nPos]);
				FxTool childTool = null;

				if (mainTool != null)
				{
					childTool = mainTool.GetFirstChildTool();
					this.m_strSelectedCategory = new string[mainTool.ChildToolsCount];
				}

				int i = 0;
				while (childTool != null)
				{
					GarreNo.LANDETROLog.LogEntry(GarreNo.LANDETROLogType.gfilogInformation, childTool.GetProperty("id"));
					if (childTool.GetProperty("id").StartsWith("appPlugIn"))
					{
						this.comboReportCategory.Items.Add(childTool.GetProperty("name"));
						this.m_strSelectedCategory[i++] = childTool.GetProperty("id");
					}
					childTool = mainTool.GetNextChildTool();
				}
				if (m_bIsNew && this.comboReportCategory.Items.Count > 0)
				{
					this.comboReportCategory.SelectedIndex = 0;
				}
			}
			// With no categories the combo is disabled and LoadReports fills it from the
			// application's repPlugIn children instead.
			if (this.comboReportCategory.Items.Count == 0)
			{
				this.comboReportCategory.Enabled = false;
				LoadReports();
			}
			this.OnChange();
		}

		/// <summary>
		/// Fills comboReport for the selected category. With an empty category list it first adds
		/// the application's repPlugIn children as categories and, for a new entry, selects the
		/// first, which raises the category handler and calls LoadReports again, now with a
		/// category. Otherwise it asks the category plugin for its config file and lists the
		/// reports in it.
		/// </summary>
		private void LoadReports()
		{
			this.comboReport.Items.Clear();
			Framework fx = new Framework();
			FxTool mainTool =  fx.MainTool.GetFirstChildTool();
			if ( this.comboReportCategory.Items.Count <= 0)
			{
				mainTool = mainTool.FindTool(this.m_strSelectedAppId[this.comboApplication.SelectedIndex]);
				FxTool childTool = null;
				if (mainTool != null)
				{
					childTool = mainTool.GetFirstChildTool();
					this.m_strSelectedCategory = new string[mainTool.ChildToolsCount];
				}
				int i = 0;
				while (childTool != null)
				{
					if (childTool.GetProperty("id").StartsWith("repPlugIn"))
					{
						this.comboReportCategory.Items.Add(childTool.GetProperty("name"));
						this.m_strSelectedCategory[i++] = childTool.GetProperty("id");
					}
					childTool = mainTool.GetNextChildTool();
				}
				if (m_bIsNew && this.comboReportCategory.Items.Count > 0)
				{
					this.comboReportCategory.SelectedIndex = 0;
				}
			}
			else
			{
				// The getConfigFile reply is read from m_communicationList[0]; an empty or missing
				// reply leaves the report list empty and the combo disabled.
				this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
					"getConfigFile", false, null);
				string tmpConfigFile = "";
				if (m_schedReport.m_communicationList != null && m_schedReport.m_communicationList.Length > 0)
				{
					tmpConfigFile = m_schedReport.m_communicationList[0].ToString();
				}
				if (tmpConfigFile.Length > 0)
				{
					fx.SetXMLFileName(tmpConfigFile);
					FxTool tool = null;
					tool = fx.MainTool.GetFirstChildTool();
					// The array is sized by all children in the file, but only repPlugIn tools
					// whose parentId matches the selected category id are listed.
					this.m_strSelectedReport = new string[fx.MainTool.ChildToolsCount];
					int i = 0;
					while (tool != null)
					{
						if (tool.GetProperty("id").StartsWith("repPlugIn") && tool.GetProperty("parentId").Equals(this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex]))
						{
							this.comboReport.Items.Add(tool.GetProperty("name"));
							this.m_strSelectedReport[i++] = tool.GetProperty("id");
						}
						tool = fx.MainTool.GetNextChildTool();
					}
					if (this.comboReport.Items.Count > 0)
					{
						this.comboReport.SelectedIndex = 0;
					}
				}
			}
			if (this.comboReport.Items.Count > 0)
			{
				this.comboReport.Enabled = true;
				// Setting the same index again raises no second SelectedIndexChanged, since the
				// ComboBox raises it only when the index changes.
				this.comboReport.SelectedIndex = 0;
			}
			else
			{
				this.comboReport.Enabled = false;
			}
		}

		/// <summary>
		/// Reloads the reports for the new category; the reload selects the first report, which
		/// goes through comboReport_SelectedIndexChanged.
		/// </summary>
		private void comboReportCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LoadReports();
			m_nLastCategorySelected = this.comboReportCategory.SelectedIndex;
			this.OnChange();
		}

		/// <summary>
		/// Unchecking Every and disabling the interval controls happen only here; radioEvery's
		/// handler only enables them again.
		/// </summary>
		private void radioOneTime_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioOneTime.Checked)
			{
				this.radioEvery.Checked = false;
				this.textBoxCuantum.Enabled = false;
				this.comboBoxUnit.Enabled = false;
			}
			this.OnChange();
		}

		private void radioEvery_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioEvery.Checked)
			{
				this.textBoxCuantum.Enabled = true;
				this.comboBoxUnit.Enabled = true;
			}
			this.OnChange();
		}

		/// <summary>
		/// Enables the override fields to match the check box. User name and password also need the
		/// SMTP box checked, so the second assignment to textUserName decides its state. LoadData
		/// also calls this with null arguments.
		/// </summary>
		private void checkEmail_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bIsUsed = this.checkEmail.Checked;
			this.textTo.Enabled = bIsUsed;
			this.textCC.Enabled = bIsUsed;
			this.textFrom.Enabled = bIsUsed;
			this.textServer.Enabled = bIsUsed;
			this.textPort.Enabled = bIsUsed;
			this.textUserName.Enabled = bIsUsed;
			bool bIsSMTP = this.checkBoxSMTP.Checked;
			this.textUserName.Enabled = (bIsSMTP ? bIsUsed : false);
			this.textPassword.Enabled = (bIsSMTP ? bIsUsed : false);
			this.checkBoxSMTP.Enabled = bIsUsed;
			this.comboBoxEmailFormat.Enabled = bIsUsed;
			this.OnChange();
		}

		/// <summary>
		/// Enables user name and password by the SMTP box alone; the user can toggle it only while
		/// the email override is on, because checkEmail_CheckedChanged disables it otherwise.
		/// </summary>
		private void checkBoxSMTP_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bIsUsed = this.checkBoxSMTP.Checked;
			this.textUserName.Enabled = bIsUsed;
			this.textPassword.Enabled = bIsUsed;
			this.OnChange();
		}

		/// <summary>
		/// The folder path, browse button and format follow the check box together.
		/// </summary>
		private void checkFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bIsUsed = this.checkFolder.Checked;
			this.textFolder.Enabled = bIsUsed;
			this.buttonBrowse.Enabled = bIsUsed;
			this.comboBoxFolderFormat.Enabled = bIsUsed;
			this.OnChange();
		}

		/// <summary>
		/// Sends LoadFilter for the selected report and this entry to the category plugin, first
		/// sending CreateFilter if this new entry has no filter yet.
		/// </summary>
		private void buttonProperties_Click(object sender, System.EventArgs e)
		{
			if (this.comboReport.SelectedIndex >= 0)
			{
				string [] tmpArray = new string[2];
				tmpArray[0] = this.m_strSelectedReport[this.comboReport.SelectedIndex];
				tmpArray[1] = this.m_strSchedReportId;
				if (m_bIsNew && !m_bFilterCreated)
				{
					m_bFilterCreated = true;
					this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
						"CreateFilter", false, tmpArray);
				}
				this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
					"LoadFilter", false, tmpArray);
				this.OnChange();
			}
			else
			{
				MessageBox.Show("You must select a report first, before loading a filter.", "LANDETRO Reporter");
			}
		}

		/// <summary>
		/// Once a filter exists, it moves to the newly picked report: going from index 0 to 2 sends
		/// RemoveFilter with report 0's id, then CreateFilter with report 2's id, each with the
		/// entry id, to the selected category. Storing the index afterwards makes the next change
		/// remove the right report's filter.
		/// </summary>
		private void comboReport_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bFilterCreated && m_nLastReportSelected != -1)
			{
				// the previous report's filter goes, and the picked report gets one
				string [] tmpArray = new string[2];
				tmpArray[0] = this.m_strSelectedReport[m_nLastReportSelected];
				tmpArray[1] = this.m_strSchedReportId;
				this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
					"RemoveFilter", false, tmpArray);
				tmpArray[0] = this.m_strSelectedReport[this.comboReport.SelectedIndex];
				this.m_schedReport.Framework.SendRequest(this.m_schedReport, this.m_strSelectedCategory[this.comboReportCategory.SelectedIndex],
					"CreateFilter", false, tmpArray);
			}
			m_nLastReportSelected = this.comboReport.SelectedIndex;
			this.OnChange();
		}

		/// <summary>
		/// Public; sets m_bIsModified and enables Apply, which SaveData's callers and the
		/// constructor disable again.
		/// </summary>
		public  void OnChange()
		{
			this.m_bIsModified = true;
			this.buttonApply.Enabled = true;
		}

		/// <summary>
		/// This handler and each one after it only calls OnChange, so any edit enables Apply.
		/// </summary>
		private void textBoxDescription_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textBoxCuantum_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void comboBoxUnit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		/// <summary>
		/// The date and time pickers change separately but SaveData stores them as one value.
		/// </summary>
		private void dateTimeDate_ValueChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void dateTimeTime_ValueChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textTo_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textCC_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textFrom_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textServer_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		/// <summary>
		/// The port text is stored as typed; this class makes no number check on it.
		/// </summary>
		private void textPort_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textUserName_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		private void textPassword_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		}

		/// <summary>
		/// Email format changes count as edits even while the email override is off.
		/// </summary>
		private void comboBoxEmailFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnChange();
		
		}

		private void textFolder_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChange();		
		}

		/// <summary>
		/// Folder format is saved as its index, like the email format.
		/// </summary>
		private void comboBoxFolderFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnChange();		
		}
				


	}
}
