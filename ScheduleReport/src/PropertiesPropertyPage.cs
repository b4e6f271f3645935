/*
 * Shows the default email and folder delivery settings read from the scheduler configuration and
 * writes them back. The constructor fills the controls, every edit enables Apply, and OK and Apply
 * both save all fields at once, OK also closing the dialog; Cancel closes with DialogResult.Cancel
 * and saves nothing. Email and folder values live under separate working nodes of one settings
 * object, read and written in the same order.
 */
using System;
using System.Windows.Forms;
using reporterCRMI;

namespace ScheduleReport
{
	/// <summary>
	/// The "Properties" dialog of the Scheduled Reports node: the default email and folder
	/// options (Configuration/Settings/Default of toolcfg_scheduler.xml) that a scheduled
	/// report starts from and falls back on.
	/// </summary>
	public class PropertiesPropertyPage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used for both reading and saving, so the dialog writes back the file it loaded.
		/// </summary>
		private const string m_strConfigFile = "\\toolcfg_scheduler.xml";
		private System.Windows.Forms.TabControl tabControlData;
		private System.Windows.Forms.TabPage tabPageEmail;
		private System.Windows.Forms.TabPage tabPageFolder;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textTo;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox textCC;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox textFrom;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textServer;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textPort;
		private System.Windows.Forms.CheckBox checkBoxSMTP;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textUserName;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textPassword;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboBoxEmailFormat;
		private System.Windows.Forms.CheckBox checkFolder;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox textFolder;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.ComboBox comboBoxFolderFormat;
		private System.ComponentModel.Container components = null;

		public PropertiesPropertyPage()
		{
			InitializeComponent();
			LoadData();
			// Filling the controls raises their changed events, which enable Apply, so Apply is
			// disabled only after LoadData.
			this.buttonApply.Enabled = false;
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
		private void InitializeComponent()
		{
			object[] formats = new object[] {
				"Adobe Acrobat (*.pdf)",
				"Microsoft Excel (*.xls)",
				"Microsoft Word (*.doc)",
				"Rich Text Format (*.rtf)"};
			this.tabControlData = new System.Windows.Forms.TabControl();
			this.tabPageEmail = new System.Windows.Forms.TabPage();
			this.tabPageFolder = new System.Windows.Forms.TabPage();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.checkEmail = new System.Windows.Forms.CheckBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textTo = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.textCC = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.textFrom = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textServer = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textPort = new System.Windows.Forms.TextBox();
			this.checkBoxSMTP = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.textUserName = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.comboBoxEmailFormat = new System.Windows.Forms.ComboBox();
			this.checkFolder = new System.Windows.Forms.CheckBox();
			this.label21 = new System.Windows.Forms.Label();
			this.textFolder = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.comboBoxFolderFormat = new System.Windows.Forms.ComboBox();
			this.tabControlData.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlData
			// 
			this.tabControlData.Controls.Add(this.tabPageEmail);
			this.tabControlData.Controls.Add(this.tabPageFolder);
			this.tabControlData.Location = new System.Drawing.Point(8, 8);
			this.tabControlData.Name = "tabControlData";
			this.tabControlData.SelectedIndex = 0;
			this.tabControlData.Size = new System.Drawing.Size(392, 280);
			// 
			// tabPageEmail
			// 
			this.tabPageEmail.Name = "tabPageEmail";
			this.tabPageEmail.Text = "Email Options";
			// 
			// tabPageFolder
			// 
			this.tabPageFolder.Name = "tabPageFolder";
			this.tabPageFolder.Text = "Folder Options";
			// 
			// checkEmail
			// 
			this.checkEmail.Location = new System.Drawing.Point(12, 16);
			this.checkEmail.Name = "checkEmail";
			this.checkEmail.Size = new System.Drawing.Size(308, 20);
			this.checkEmail.Text = "Send the scheduled reports by &email:";
			this.checkEmail.CheckedChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.checkEmail);
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(20, 48);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(48, 20);
			this.label17.Text = "&To:";
			this.tabPageEmail.Controls.Add(this.label17);
			// 
			// textTo
			// 
			this.textTo.Location = new System.Drawing.Point(68, 48);
			this.textTo.Name = "textTo";
			this.textTo.Size = new System.Drawing.Size(304, 20);
			this.textTo.Text = "";
			this.textTo.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textTo);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(20, 72);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(48, 20);
			this.label16.Text = "&CC:";
			this.tabPageEmail.Controls.Add(this.label16);
			// 
			// textCC
			// 
			this.textCC.Location = new System.Drawing.Point(68, 72);
			this.textCC.Name = "textCC";
			this.textCC.Size = new System.Drawing.Size(304, 20);
			this.textCC.Text = "";
			this.textCC.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textCC);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(20, 96);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(48, 20);
			this.label14.Text = "&From:";
			this.tabPageEmail.Controls.Add(this.label14);
			// 
			// textFrom
			// 
			this.textFrom.Location = new System.Drawing.Point(68, 96);
			this.textFrom.Name = "textFrom";
			this.textFrom.Size = new System.Drawing.Size(304, 20);
			this.textFrom.Text = "";
			this.textFrom.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textFrom);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(20, 120);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(48, 20);
			this.label13.Text = "&Server:";
			this.tabPageEmail.Controls.Add(this.label13);
			// 
			// textServer
			// 
			this.textServer.Location = new System.Drawing.Point(68, 120);
			this.textServer.Name = "textServer";
			this.textServer.Size = new System.Drawing.Size(168, 20);
			this.textServer.Text = "";
			this.textServer.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textServer);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(252, 120);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(32, 20);
			this.label12.Text = "&Port:";
			this.tabPageEmail.Controls.Add(this.label12);
			// 
			// textPort
			// 
			this.textPort.Location = new System.Drawing.Point(284, 120);
			this.textPort.Name = "textPort";
			this.textPort.Size = new System.Drawing.Size(88, 20);
			this.textPort.Text = "";
			this.textPort.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textPort);
			// 
			// checkBoxSMTP
			// 
			this.checkBoxSMTP.Location = new System.Drawing.Point(20, 144);
			this.checkBoxSMTP.Name = "checkBoxSMTP";
			this.checkBoxSMTP.Size = new System.Drawing.Size(256, 20);
			this.checkBoxSMTP.Text = "S&MTP Server requires login";
			this.checkBoxSMTP.CheckedChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.checkBoxSMTP);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(24, 168);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(64, 20);
			this.label11.Text = "&User name:";
			this.tabPageEmail.Controls.Add(this.label11);
			// 
			// textUserName
			// 
			this.textUserName.Location = new System.Drawing.Point(100, 168);
			this.textUserName.Name = "textUserName";
			this.textUserName.Size = new System.Drawing.Size(272, 20);
			this.textUserName.Text = "";
			this.textUserName.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textUserName);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(24, 192);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 20);
			this.label10.Text = "Pass&word:";
			this.tabPageEmail.Controls.Add(this.label10);
			// 
			// textPassword
			// 
			this.textPassword.Location = new System.Drawing.Point(100, 192);
			this.textPassword.Name = "textPassword";
			this.textPassword.Size = new System.Drawing.Size(272, 20);
			this.textPassword.Text = "";
			this.textPassword.PasswordChar = '*';
			this.textPassword.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.textPassword);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(12, 216);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(76, 21);
			this.label15.Text = "R&eport format:";
			this.tabPageEmail.Controls.Add(this.label15);
			// 
			// comboBoxEmailFormat
			// 
			this.comboBoxEmailFormat.Location = new System.Drawing.Point(100, 216);
			this.comboBoxEmailFormat.Name = "comboBoxEmailFormat";
			this.comboBoxEmailFormat.Size = new System.Drawing.Size(272, 21);
			this.comboBoxEmailFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxEmailFormat.Items.AddRange(formats);
			this.comboBoxEmailFormat.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
			this.tabPageEmail.Controls.Add(this.comboBoxEmailFormat);
			// 
			// checkFolder
			// 
			this.checkFolder.Location = new System.Drawing.Point(12, 16);
			this.checkFolder.Name = "checkFolder";
			this.checkFolder.Size = new System.Drawing.Size(308, 20);
			this.checkFolder.Text = "Save the scheduled reports in a &folder:";
			this.checkFolder.CheckedChanged += new System.EventHandler(this.data_Changed);
			this.tabPageFolder.Controls.Add(this.checkFolder);
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(28, 48);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(80, 21);
			this.label21.Text = "F&older:";
			this.tabPageFolder.Controls.Add(this.label21);
			// 
			// textFolder
			// 
			this.textFolder.Location = new System.Drawing.Point(108, 48);
			this.textFolder.Name = "textFolder";
			this.textFolder.Size = new System.Drawing.Size(264, 20);
			this.textFolder.Text = "";
			this.textFolder.TextChanged += new System.EventHandler(this.data_Changed);
			this.tabPageFolder.Controls.Add(this.textFolder);
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(28, 72);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(80, 21);
			this.label22.Text = "Report &format:";
			this.tabPageFolder.Controls.Add(this.label22);
			// 
			// comboBoxFolderFormat
			// 
			this.comboBoxFolderFormat.Location = new System.Drawing.Point(108, 72);
			this.comboBoxFolderFormat.Name = "comboBoxFolderFormat";
			this.comboBoxFolderFormat.Size = new System.Drawing.Size(264, 21);
			this.comboBoxFolderFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFolderFormat.Items.AddRange(formats);
			this.comboBoxFolderFormat.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
			this.tabPageFolder.Controls.Add(this.comboBoxFolderFormat);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(160, 296);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(240, 296);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(320, 296);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Text = "&Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// PropertiesPropertyPage
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(408, 328);
			this.Controls.Add(this.tabControlData);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesPropertyPage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scheduled Reports Properties";
			this.tabControlData.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void LoadData()
		{
			Framework fx = new Framework();
			fx.SetXMLFileName(m_strConfigFile);
			ScheduleSettings settings = fx.ScheduleSettings;

			// GetProperty reads from the working node; isUsed and format exist under both email
			// and folder, so the switch must come before the folder reads.
			settings.SetWorkingNode("email");
			// Flags are stored as "1" or "0"; any other text reads as unchecked.
			this.checkEmail.Checked = settings.GetProperty("isUsed").Equals("1");
			this.textTo.Text = settings.GetProperty("to");
			this.textCC.Text = settings.GetProperty("cc");
			this.textFrom.Text = settings.GetProperty("from");
			this.textServer.Text = settings.GetProperty("server");
			this.textPort.Text = settings.GetProperty("port");
			this.textUserName.Text = settings.GetProperty("username");
			this.textPassword.Text = settings.GetProperty("password");
			this.checkBoxSMTP.Checked = settings.GetProperty("isSMTP").Equals("1");
			// The format is stored as the combo index, so it follows the order of the formats
			// array, 0 being its first entry. Empty reads as 0; text that is not a number makes
			// Convert.ToInt32 throw, and a number outside 0 to 3 makes SelectedIndex throw.
			this.comboBoxEmailFormat.SelectedIndex = settings.GetProperty("format").Length > 0 ? Convert.ToInt32(settings.GetProperty("format")) : 0;

			settings.SetWorkingNode("folder");
			this.checkFolder.Checked = settings.GetProperty("isUsed").Equals("1");
			this.textFolder.Text = settings.GetProperty("folder");
			this.comboBoxFolderFormat.SelectedIndex = settings.GetProperty("format").Length > 0 ? Convert.ToInt32(settings.GetProperty("format")) : 0;
		}

		private void SaveData()
		{
			Framework fx = new Framework();
			fx.SetXMLFileName(m_strConfigFile);
			ScheduleSettings settings = fx.ScheduleSettings;

			settings.SetWorkingNode("email");
			settings.SetProperty("isUsed", this.checkEmail.Checked ? "1" : "0");
			settings.SetProperty("to", this.textTo.Text);
			settings.SetProperty("cc", this.textCC.Text);
			settings.SetProperty("from", this.textFrom.Text);
			settings.SetProperty("server", this.textServer.Text);
			settings.SetProperty("port", this.textPort.Text);
			settings.SetProperty("username", this.textUserName.Text);
			settings.SetProperty("password", this.textPassword.Text);
			settings.SetProperty("isSMTP", this.checkBoxSMTP.Checked ? "1" : "0");
			// Saved as the selected index, the same number LoadData turns back into a selection.
			settings.SetProperty("format", this.comboBoxEmailFormat.SelectedIndex.ToString());

			settings.SetWorkingNode("folder");
			settings.SetProperty("isUsed", this.checkFolder.Checked ? "1" : "0");
			settings.SetProperty("folder", this.textFolder.Text);
			settings.SetProperty("format", this.comboBoxFolderFormat.SelectedIndex.ToString());
			// The file is written once, after both nodes are set.
			settings.SaveConfigFile(m_strConfigFile);
		}

		private void data_Changed(object sender, System.EventArgs e)
		{
			this.buttonApply.Enabled = true;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			SaveData();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			SaveData();
			// Apply stays disabled until the next edit.
			this.buttonApply.Enabled = false;
		}
	}
}
