/*
 * Dialog that lets the user pick a filter property from the queries loaded out of queries.xml,
 * then pick one of that property's conditions and enter a value, with a summary line built from
 * the condition's description. The constructor fills the property list and opens on the first
 * panel when no name is given, or straight on the second panel when editing an existing filter.
 * The second panel's Paint handler rebuilds the condition combo from the list selection, and combo
 * or text changes refresh the summary. Add runs ValidateUserInput and closes with OK only when the
 * value passes the checks chosen by the selected property's list position.
 */
using System;
using System.Drawing;
using reporterCRMI;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LNSSPlugIn
{
	public class LNSSFilterQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelSummary;
		public System.Windows.Forms.ComboBox comboCondition;
		public System.Windows.Forms.TextBox textValue;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Navigated by position: MoveToQuery and MoveToCondition move it, and the GetFirst/GetNext
		/// calls walk the children at the current position.
		/// </summary>
		private FilterQuery m_filterQuery;
		/// <summary>
		/// Position in comboCondition of the chosen condition; reset to 0 whenever a different
		/// property is selected.
		/// </summary>
		private int m_nLastConditionIndex;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Panel panelSecond;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Panel panelFirst;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ColumnHeader columnConditions;
		private System.Windows.Forms.Button buttonCancelSecond;
		private System.Windows.Forms.Button buttonCancelFirst;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.ListView listFilterConditions;
		public System.Windows.Forms.Label labelCondition;
		private System.Windows.Forms.ImageList imageListConditions;

		protected bool[] m_bListUseScan;
		/// <summary>
		/// Position in listFilterConditions of the chosen property; ValidateUserInput compares it
		/// against the sets below.
		/// </summary>
		protected int m_nLastCondition;
        [DllImport("user32.dll")]
        public static extern void MessageBeep(int value);

		/// <summary>
		/// Rebuilds the combo from the conditions of the property named in labelCondition and
		/// selects p_nCondition, which must be below the number of conditions or WinForms throws;
		/// the selection fires comboCondition_SelectedIndexChanged, which refreshes the summary.
		/// </summary>
		private void LoadConditions(int p_nCondition)
		{			
			if(m_filterQuery.MoveToQuery(labelCondition.Text))
			{
				comboCondition.Items.Clear();
				string strCondition = m_filterQuery.GetFirstCondition();
				while(strCondition != null)
				{
					comboCondition.Items.Add(strCondition);
					strCondition=m_filterQuery.GetNextCondition();
				}
				comboCondition.SelectedIndex = p_nCondition;				
			}
			comboCondition.Enabled = true;
		}
		/// <summary>
		/// Shows the chosen condition's description in the summary, enabling the value box only
		/// when the description contains [Value]; for example "Port equals [Value]" with text 80
		/// becomes "Port equals [80]", while an empty value leaves the placeholder visible. An
		/// empty description or unknown condition leaves everything unchanged.
		/// </summary>
		private void LoadConditionDescription()
		{
			if(m_filterQuery.MoveToCondition(comboCondition.Text))
			{
				string strDescription = m_filterQuery.GetConditionProperty("Description");
				if(strDescription != null && strDescription.Length > 0)
				{
					if(strDescription.IndexOf("[Value]") == -1)
					{
						//don't display value control if it's not needed
						textValue.Enabled = false;
					}
					else
					{
						textValue.Enabled = true;
					}
					// substitute value parameter
					if(textValue.Text != null && textValue.Text.Length > 0)
					{
						strDescription = strDescription.Replace("[Value]", "[" + textValue.Text + "]");
					}
					labelSummary.Text = strDescription;
				}
			}
		}
		/// <summary>
		/// These sets hold positions in listFilterConditions, not condition indexes; a position in
		/// several sets gets every matching check.
		/// </summary>
		protected int[] m_setNumberic = new int[] {7, 40, 41};
		protected int[] m_setCharsNotAllowed = new int[] {2, 3, 4};
		protected int[] m_setPorts = new int[] {40, 41}; // port numbers
		public LNSSFilterQuery(string p_strName, int p_nCondition, string p_strValue, string p_strTemplatesPath)
		{
			InitializeComponent();
			// Replaces the first-panel Cancel that InitializeComponent assigns as CancelButton.
			this.CancelButton = this.buttonCancelSecond;		// let Esc key to abandon filter query without doing anything

			// first load all available filter queries
            Framework o_rptCRMIdll = new Framework();
            o_rptCRMIdll.SetXMLFileName(p_strTemplatesPath + "\\queries.xml");

            m_filterQuery = o_rptCRMIdll.LNSSFilterQuery;
			string strName = m_filterQuery.GetFirstQuery();
			int nIndex = 0;
			int nCondition = 0;
			// Requires at least one query, since item nIndex (0 when no name matches) is selected
			// unconditionally below.
			m_bListUseScan = new bool[m_filterQuery.ChildQueriesCount];
			while(strName != null)
			{	
				int nImage = System.Convert.ToInt32(m_filterQuery.GetQueryProperty("ImageIndex"));
				listFilterConditions.Items.Add(strName, nImage);
				// select the item
				if(strName.Equals(p_strName))
				{
					nIndex = nCondition;
				}
				strName = m_filterQuery.GetNextQuery();
				nCondition++;
			}
			// restore selection state
			listFilterConditions.Items[nIndex].Selected = true;
			listFilterConditions.Items[nIndex].EnsureVisible();
			m_nLastCondition = nIndex; // to keep track of current index we can trace back the name from this

			// load values (if we're in edit mode)
			this.textValue.Text = p_strValue;			
			m_nLastConditionIndex = p_nCondition;

			// A null name means a new filter, so the user starts by choosing the property;
			// otherwise the property is already known and the second panel opens directly.
			panelFirst.Visible = (p_strName == null);
			comboCondition.Enabled = false;
			panelSecond.Visible = !(p_strName == null);
		}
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LNSSFilterQuery));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboCondition = new System.Windows.Forms.ComboBox();
            this.textValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCondition = new System.Windows.Forms.Label();
            this.labelSummary = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancelSecond = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelSecond = new System.Windows.Forms.Panel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.panelFirst = new System.Windows.Forms.Panel();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancelFirst = new System.Windows.Forms.Button();
            this.listFilterConditions = new System.Windows.Forms.ListView();
            this.columnConditions = new System.Windows.Forms.ColumnHeader();
            this.imageListConditions = new System.Windows.Forms.ImageList(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panelSecond.SuspendLayout();
            this.panelFirst.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Property:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Conditions:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "&Value";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboCondition
            // 
            this.comboCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCondition.Location = new System.Drawing.Point(88, 56);
            this.comboCondition.Name = "comboCondition";
            this.comboCondition.Size = new System.Drawing.Size(200, 21);
            this.comboCondition.TabIndex = 3;
            this.comboCondition.SelectedIndexChanged += new System.EventHandler(this.comboCondition_SelectedIndexChanged);
            // 
            // textValue
            // 
            this.textValue.AcceptsReturn = true;
            this.textValue.Location = new System.Drawing.Point(88, 88);
            this.textValue.Name = "textValue";
            this.textValue.Size = new System.Drawing.Size(200, 20);
            this.textValue.TabIndex = 5;
            this.textValue.Text = "";
            this.textValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textValue_KeyPress);
            this.textValue.TextChanged += new System.EventHandler(this.textValue_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Summary:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelCondition);
            this.groupBox1.Controls.Add(this.labelSummary);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textValue);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboCondition);
            this.groupBox1.Location = new System.Drawing.Point(8, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(304, 208);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter Property Information";
            // 
            // labelCondition
            // 
            this.labelCondition.Location = new System.Drawing.Point(88, 24);
            this.labelCondition.Name = "labelCondition";
            this.labelCondition.Size = new System.Drawing.Size(200, 21);
            this.labelCondition.TabIndex = 1;
            this.labelCondition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSummary
            // 
            this.labelSummary.Location = new System.Drawing.Point(8, 144);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(288, 48);
            this.labelSummary.TabIndex = 7;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(155, 272);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "&Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancelSecond
            // 
            this.buttonCancelSecond.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancelSecond.Location = new System.Drawing.Point(237, 272);
            this.buttonCancelSecond.Name = "buttonCancelSecond";
            this.buttonCancelSecond.TabIndex = 6;
            this.buttonCancelSecond.Text = "Cancel";
            this.buttonCancelSecond.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(48, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 32);
            this.label5.TabIndex = 1;
            this.label5.Text = "Filter properties";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(8, 8);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.TabIndex = 11;
            this.pictureBox2.TabStop = false;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Location = new System.Drawing.Point(0, 48);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(320, 3);
            this.label6.TabIndex = 2;
            this.label6.Text = "label6";
            // 
            // panelSecond
            // 
            this.panelSecond.Controls.Add(this.buttonBack);
            this.panelSecond.Controls.Add(this.label6);
            this.panelSecond.Controls.Add(this.pictureBox2);
            this.panelSecond.Controls.Add(this.label5);
            this.panelSecond.Controls.Add(this.buttonAdd);
            this.panelSecond.Controls.Add(this.buttonCancelSecond);
            this.panelSecond.Controls.Add(this.groupBox1);
            this.panelSecond.Location = new System.Drawing.Point(8, 8);
            this.panelSecond.Name = "panelSecond";
            this.panelSecond.Size = new System.Drawing.Size(320, 296);
            this.panelSecond.TabIndex = 0;
            this.panelSecond.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSecond_Paint);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(73, 272);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.TabIndex = 4;
            this.buttonBack.Text = "&Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // panelFirst
            // 
            this.panelFirst.Controls.Add(this.buttonNext);
            this.panelFirst.Controls.Add(this.buttonCancelFirst);
            this.panelFirst.Controls.Add(this.listFilterConditions);
            this.panelFirst.Controls.Add(this.label7);
            this.panelFirst.Location = new System.Drawing.Point(8, 8);
            this.panelFirst.Name = "panelFirst";
            this.panelFirst.Size = new System.Drawing.Size(320, 296);
            this.panelFirst.TabIndex = 1;
            this.panelFirst.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFirst_Paint);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(155, 272);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = "&Next";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancelFirst
            // 
            this.buttonCancelFirst.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancelFirst.Location = new System.Drawing.Point(237, 272);
            this.buttonCancelFirst.Name = "buttonCancelFirst";
            this.buttonCancelFirst.TabIndex = 3;
            this.buttonCancelFirst.Text = "Cancel";
            this.buttonCancelFirst.Click += new System.EventHandler(this.buttonCancelFirst_Click);
            // 
            // listFilterConditions
            // 
            this.listFilterConditions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnConditions});
            this.listFilterConditions.FullRowSelect = true;
            this.listFilterConditions.HideSelection = false;
            this.listFilterConditions.Location = new System.Drawing.Point(8, 32);
            this.listFilterConditions.MultiSelect = false;
            this.listFilterConditions.Name = "listFilterConditions";
            this.listFilterConditions.Size = new System.Drawing.Size(304, 232);
            this.listFilterConditions.SmallImageList = this.imageListConditions;
            this.listFilterConditions.TabIndex = 1;
            this.listFilterConditions.View = System.Windows.Forms.View.Details;
            this.listFilterConditions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listFilterConditions_KeyDown);
            this.listFilterConditions.DoubleClick += new System.EventHandler(this.listFilterConditions_DoubleClick);
            this.listFilterConditions.SelectedIndexChanged += new System.EventHandler(this.listFilterConditions_SelectedIndexChanged);
            // 
            // columnConditions
            // 
            this.columnConditions.Text = "Filter Conditions";
            this.columnConditions.Width = 299;
            // 
            // imageListConditions
            // 
            this.imageListConditions.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListConditions.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListConditions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListConditions.ImageStream")));
            this.imageListConditions.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(0, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(328, 16);
            this.label7.TabIndex = 0;
            this.label7.Text = "Select the filter property on which you want to make a restriction:";
            // 
            // LNSSFilterQuery
            // 
            this.AcceptButton = this.buttonAdd;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancelFirst;
            this.ClientSize = new System.Drawing.Size(338, 311);
            this.Controls.Add(this.panelFirst);
            this.Controls.Add(this.panelSecond);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LNSSFilterQuery";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Filter Property ...";
            this.groupBox1.ResumeLayout(false);
            this.panelSecond.ResumeLayout(false);
            this.panelFirst.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		private void comboProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
			m_filterQuery.MoveToQuery(labelCondition.Text);
			LoadConditions(0);
		}
		/// <summary>
		/// A selection of -1, as when the items are cleared, is replaced by the remembered index so
		/// a condition stays chosen.
		/// </summary>
		private void comboCondition_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboCondition.SelectedIndex >= 0)
			{
				m_nLastConditionIndex = comboCondition.SelectedIndex;
			}
			else
			{
				comboCondition.SelectedIndex = m_nLastConditionIndex;
			}
			LoadConditionDescription();
		}
		/// <summary>
		/// Typing is capped by textValue_KeyPress, so this catches pasted text: 130 pasted
		/// characters are cut to the first 128, and the resulting second TextChanged sees exactly
		/// 128 and does not truncate again.
		/// </summary>
		private void textValue_TextChanged(object sender, System.EventArgs e)
		{
			// value of proposed filter condition cannot be larger that 128 characters
			if(textValue.Text.Length > 128)
			{
				LNSSFilterQuery.MessageBeep(int.MaxValue);	// trigger an error
				textValue.Text = textValue.Text.Substring(0, 128);
			}
			LoadConditionDescription();
		}
		private bool InSet(int nValue, int[] p_nSet)
		{
			for(int i = 0; i < p_nSet.Length; i++)
			{
				if(nValue == p_nSet[i])
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A disabled value box means the condition takes no value, so nothing is checked.
		/// Otherwise the trimmed value goes through the numeric, character and port checks in that
		/// order, and the first failure shows a warning and returns false; the box itself keeps the
		/// untrimmed text.
		/// </summary>
		private bool ValidateUserInput()
		{
			if(!textValue.Enabled)
				return true;

			string strValue = textValue.Text;
			strValue = strValue.Trim();	// remove leading and trailing blank characters
			if(strValue.Length == 0)	// 1 or more characters must be present
			{
				MessageBox.Show(
                    null, 
                    "The condition value cannot be empty", 
                    "LANDETRO Reporter", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning, 
                    MessageBoxDefaultButton.Button1);
				return false;
			}

			int nCondition = m_nLastCondition;
			if(InSet(nCondition, m_setNumberic))	// all numeric
			{
				for(int i = 0; i < strValue.Length; i++)
				{
					// Any sign or separator fails here, so "-5" is rejected before the port range
					// check runs for positions in both sets.
					if(!char.IsNumber(strValue[i]))
					{
						MessageBox.Show(
                            null, 
                            "Value is not a valid number", 
                            "LANDETRO Reporter", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning, 
                            MessageBoxDefaultButton.Button1);
						return false;
					}
				}
			}
			if(InSet(nCondition, m_setCharsNotAllowed))
			{
				string strInvalidCharacters = "[!@#$%^&*~<>?/:.{}+=']";
				for(int i = 0; i < strValue.Length; i++)
				{
					if(strInvalidCharacters.IndexOf(strValue[i]) >= 0)
					{
						MessageBox.Show(
                            null, 
                            "Value contains an invalid character", 
                            "LANDETRO Reporter", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning, 
                            MessageBoxDefaultButton.Button1);
						return false;
					}
				}
			}

			if(InSet(nCondition, m_setPorts))
			{
				int nPortNumber;
				// For example "0" and "70000" are rejected and "65535" is accepted.
				if(!int.TryParse(strValue, out nPortNumber) || nPortNumber < 1 || nPortNumber > 65535)
				{
					MessageBox.Show(
                        null, 
                        "Value must be greater than 0 and smaller that 65536", 
                        "LANDETRO Reporter", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button1);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// On failure the dialog stays open so the user can correct the value.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			if(ValidateUserInput() == true)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			panelFirst.Visible = true;
			panelFirst.Focus();
			panelSecond.Visible = false;
		}
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			panelFirst.Visible = false;
			panelSecond.Visible = true;
			panelSecond.Focus();
		}
		private void buttonCancelFirst_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		/// <summary>
		/// Runs on every repaint, so the combo is rebuilt from the current list selection each time
		/// the panel is drawn.
		/// </summary>
		private void panelSecond_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			labelCondition.Text = listFilterConditions.Items[m_nLastCondition].Text;
			LoadConditions(m_nLastConditionIndex);
		}
		private void listFilterConditions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only a switch to a different single property resets the condition index; clearing
			// the selection keeps the last property but disables Next.
			if(listFilterConditions.SelectedItems.Count == 1 && listFilterConditions.SelectedIndices[0] != m_nLastCondition)
			{
				// don't remember the last selected (index of) comboCondition if the property changes
				m_nLastConditionIndex = 0;
				m_nLastCondition = listFilterConditions.SelectedIndices[0];
			}
			if(listFilterConditions.SelectedIndices.Count > 0)	
			{
				buttonNext.Enabled = true;
			}
			else
			{
				buttonNext.Enabled = false;
			}
		}
		private void listFilterConditions_DoubleClick(object sender, System.EventArgs e)
		{
			if(listFilterConditions.SelectedIndices.Count > 0)
			{
				buttonNext_Click(sender, e);
			}
		}
		private void textValue_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Backspace is still let through so the user can shorten a full value.
			if(textValue.Text.Length >= 128 && e.KeyChar != '\b')
			{
				LNSSFilterQuery.MessageBeep(int.MaxValue);
				e.Handled = true;
			}
		}
		private void listFilterConditions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key value 13 is Enter; buttonNext_Click does not use its EventArgs, so null is
			// passed.
			if(e.KeyValue == 13 && listFilterConditions.SelectedItems.Count == 1)
			{
				buttonNext_Click(sender, null);
			}
		}
		private void panelFirst_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(listFilterConditions.SelectedItems.Count > 0)
			{
				listFilterConditions.SelectedItems[0].EnsureVisible();
			}
		}

	}
}
