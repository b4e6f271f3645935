/*
 * Provides the General tab of a filter editor: a filter name and an ordered list of conditions,
 * each joined to the one before by AND or OR and optionally evaluated per scan. LoadData fills the
 * control from a Filter's tabGeneral queries. The button, list and radio handlers edit an
 * in-memory list of FilterCondition values, kept index-for-index with the list view rows, and
 * SaveData writes that list back as queries. GetDataParam reads the saved Filter rather than the
 * controls and turns each query into a bracketed SQL fragment. LoadData or GetDataParam must run
 * first, because they set the host plug-in reference that the other methods use.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AppPlugin;
using reporterCRMI;

namespace LNSSPlugIn
{
	/// <summary>
	/// Summary description for TabGeneral.
	/// </summary>
	public class TabGeneral : System.Windows.Forms.UserControl, IEntityPlugin
	{
		System.Windows.Forms.TextBox textFilterName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioOr;
		private System.Windows.Forms.RadioButton radioAnd;
		private System.Windows.Forms.Button buttonRemoveAll;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.ListView listConditions;
		private System.Windows.Forms.ColumnHeader columnQueries;
		private System.Windows.Forms.Label labelAndOrCond;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by LoadData. When it starts with "filterPlugIn" and is longer than that, SaveData
		/// stores the host's item id as the filter id instead.
		/// </summary>
		public string m_strFilterId;
		/// <summary>
		/// Holds FilterCondition values in the same order as the rows of listConditions, so a
		/// selected row index is also an index into this list.
		/// </summary>
		ArrayList m_arrayConditions;
		System.Windows.Forms.ImageList imageListQueries;
		System.Windows.Forms.CheckBox checkPerScan;
		/// <summary>
		/// Assigned in LoadData and GetDataParam. The add, edit, validate and save paths read it,
		/// so they need one of those calls to have run first.
		/// </summary>
		AppPlugIn m_appPlugin;
		// Event Handling
		public event OnChangeEvent OnChange;
		public event OnNotifyTabEvent OnNotifyTab;

		#region IEntityPlugin Members

		/// <summary>
		/// Hands the host this control itself to display.
		/// </summary>
		System.Windows.Forms.UserControl IEntityPlugin.PluginControl
		{
			get
			{
				return this;
			}
		}
		
		/// <summary>
		/// Builds the row text, for example "AND Size Greater 10". When the operator is empty the
		/// text starts with a space.
		/// </summary>
		private string GetDisplayString(string strOp,
			string strProp, string strCond, string strVal)
		{
			return strOp + " " + strProp + " " + strCond + " " + strVal;
		}

		public TabGeneral()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			m_arrayConditions = new ArrayList();
		}

		public string GetLabel()
		{
			return "General";
		}

		// Private functions
		private string FormatQueryString(bool p_bPerScan, string p_strQuery, 
			string p_strCondition, string p_strValue, string p_strOperator,
			FilterQuery p_filterQuery)
		{
			// Positions the template reader on the named query and then on its condition. Returns
			// null if either is missing, and GetDataParam skips such queries.
			if(!p_filterQuery.MoveToQuery(p_strQuery))
				return null;

			if(!p_filterQuery.MoveToCondition(p_strCondition))
				return null;

			string m_strSQLQuery = null;
			// A per-scan condition uses the TestScanSQL template if it is non-empty. Otherwise,
			// and for every normal condition, TestSQL is used.
			if(p_bPerScan)
				m_strSQLQuery = p_filterQuery.GetConditionProperty("TestScanSQL");

			if (!p_bPerScan || m_strSQLQuery == null || m_strSQLQuery.Length == 0)
				m_strSQLQuery = p_filterQuery.GetConditionProperty("TestSQL");
			
			// Prefixes the joining operator, giving "AND (" or "OR (", or just "(" for the first
			// condition, which stores an empty operator.
			if (p_strOperator != null && 
				p_strOperator.Length > 0)
				m_strSQLQuery = p_strOperator + " (" + m_strSQLQuery;
			else
				m_strSQLQuery = "(" + m_strSQLQuery;
			
			// Escapes the value before it is placed in the template. Each "[" is first turned into
			// the marker "[[*" so that the "]" step cannot re-escape the "]" in "[[]". The marker
			// then becomes "[[]". Quotes are doubled, and "*", "%" and "#" are wrapped in
			// brackets. Example: "a[b]'" goes to "a[[*b]'", then "a[[*b[]]'", then "a[[]b[]]''".
			p_strValue = p_strValue.Replace("[","[[*");
			p_strValue = p_strValue.Replace("]","[]]");
			p_strValue = p_strValue.Replace("[[*","[[]");
			p_strValue = p_strValue.Replace("'","''");
			p_strValue = p_strValue.Replace("*","[*]");
			p_strValue = p_strValue.Replace("%","[%]");
			p_strValue = p_strValue.Replace("#","[#]");
			
			// Every "$value" in the template is replaced with the escaped value, and the group
			// opened above is closed.
			m_strSQLQuery = m_strSQLQuery.Replace("$value", p_strValue);
			m_strSQLQuery += ")";
			return m_strSQLQuery;
		}

		public string[,] GetParametersValues(AppPlugIn p_appPlugIn, Filter p_filter)
		{
			return null;
		}
		
		/// <summary>
		/// Joins the SQL for every query on the tabGeneral tab of the saved filter. Example: "(A)"
		/// and "AND (B)" give "(A)AND (B)", which is wrapped as "((A)AND (B))" because more than
		/// one query was used. Returns "" when no query produces SQL.
		/// </summary>
		public string GetDataParam(AppPlugIn p_appPlugIn, Filter p_filter)
		{
			m_appPlugin = p_appPlugIn;
			string m_strDataWhere = "";
			p_filter.SelectTab("tabGeneral");

			// Connect with framework
			Framework m_framework = new Framework();
			m_framework.SetXMLFileName(m_appPlugin.m_strTemplatesPath + "\\queries.xml");

			FilterQuery m_filterQuery = m_framework.LNSSFilterQuery;

			int nNumQueries = 0;

			for (bool b = p_filter.MoveFirstQuery() ; b ; b = p_filter.MoveNextQuery())
			{
				bool bPerScanFilter = false;
				try 
				{ 
					// A missing or unparsable perscan value throws and is ignored, so the
					// condition counts as not per scan.
					bPerScanFilter = Convert.ToBoolean(p_filter.GetQueryProperty("perscan")); 
				} 
				catch (Exception) 
				{
				}

				string strQuery = FormatQueryString(bPerScanFilter, p_filter.GetQueryProperty("name"),
					p_filter.GetQueryProperty("stringcondition"),p_filter.GetQueryProperty(null),
					p_filter.GetQueryProperty("operator"), m_filterQuery);

				if(strQuery != null && strQuery.Length > 0)
				{
					m_strDataWhere += strQuery;
					nNumQueries++;
				}
			}
			if(nNumQueries > 1)
				m_strDataWhere = "(" + m_strDataWhere + ")";
			
			return m_strDataWhere;
		}

		/// <summary>
		/// Overwrites the filter's queries with the current condition list, in list order, so rows
		/// removed in the editor disappear from the filter too. It needs m_strFilterId and
		/// m_appPlugin, which LoadData sets.
		/// </summary>
		public void SaveData(Filter p_filter)
		{
			p_filter.SetProperty("name", false, textFilterName.Text);
			p_filter.SelectTab("tabGeneral");
			if(m_strFilterId.StartsWith("filterPlugIn") && !m_strFilterId.Equals("filterPlugIn"))
				p_filter.SetProperty("id", false, m_appPlugin.m_strItemId);
			p_filter.RemoveAllQueries();
			for (int i=0 ; i<m_arrayConditions.Count ; i++)
			{
				p_filter.AddQuery();
				FilterCondition m_filterCondition = (FilterCondition)m_arrayConditions[i];
				p_filter.SetQueryProperty("perscan", m_filterCondition.bPerScan.ToString());
				p_filter.SetQueryProperty("name", m_filterCondition.strName);
				p_filter.SetQueryProperty("condition", m_filterCondition.nCondition.ToString());
				p_filter.SetQueryProperty("stringcondition", m_filterCondition.strCondition);
				p_filter.SetQueryProperty("operator", m_filterCondition.strOperator);
				p_filter.SetQueryProperty(null, m_filterCondition.strValue);
			}
		}

		/// <summary>
		/// Runs the checks only while the name box is enabled, since LoadData disables it for
		/// report items. A name already used by another filter of the same item fails first. Only a
		/// name that passes that check is copied into the host's m_strFiltername. The empty-name
		/// check runs only if the first check passed.
		/// </summary>
		public bool ValidateData(bool Silent)
		{
			bool bRet = true;
			if(textFilterName.Enabled)
			{
				Framework m_frameworkValidation = new Framework();
				m_frameworkValidation.SetXMLFileName(m_appPlugin.m_strTemplatesPath + m_appPlugin.m_strXMLFilter);
				FilterFramework m_filterFW = m_frameworkValidation.LNSSData;
				m_filterFW.MoveToTool(m_appPlugin.m_strItemId);
				if(m_filterFW.NodeExists(textFilterName.Text,m_strFilterId,m_appPlugin.m_strItemId))  //sanity check. Filter must be unique
				{
					MessageBox.Show(null, "The filter name already exists", "GalleRo",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					textFilterName.Focus();
					bRet = false;
				}
				else
				{
					m_appPlugin.m_strFiltername = textFilterName.Text;
				}

				if (bRet && textFilterName.Text.Trim().Length == 0)
				{
					MessageBox.Show(null, "The filter name cannot be empty", "GalleRo",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					textFilterName.Focus();
					bRet = false;
				}
			}

			return bRet;
		}

		/// <summary>
		/// Clears the list and conditions, then loads either a new filter or an existing one. For a
		/// new filter it reuses the host's remembered name as both text and id, or falls back to
		/// "New filter" with the id "filterPlugIn".
		/// </summary>
		public void LoadData(AppPlugIn p_appPlugIn, Filter p_filter)
		{
			m_appPlugin = p_appPlugIn;
			listConditions.Items.Clear();
			if(m_arrayConditions != null)
				m_arrayConditions.Clear();
			if(p_filter==null)
			{
				if (p_appPlugIn.m_strFiltername != null && p_appPlugIn.m_strFiltername.Length > 0)
				{
					textFilterName.Text = p_appPlugIn.m_strFiltername;
					m_strFilterId = p_appPlugIn.m_strFiltername;
				}
				else
				{
					p_appPlugIn.m_strFiltername = "New filter";
					textFilterName.Text = "New filter";
					m_strFilterId = "filterPlugIn";
				}
			}
			else
			{
				if(p_appPlugIn.m_strItemId.StartsWith("repPlugIn"))
					textFilterName.Enabled = false;
				textFilterName.Text = p_filter.GetProperty("name", false);
				p_appPlugIn.m_strFiltername = textFilterName.Text;
				p_filter.SelectTab("tabGeneral");
				for (bool b = p_filter.MoveFirstQuery() ; b ; b = p_filter.MoveNextQuery())
				{
					// FilterCondition is a value type, so each fresh copy starts with every field
					// at its default before being filled and added.
					FilterCondition m_filterCondition = default(FilterCondition);
					try 
					{
						m_filterCondition.bPerScan =  Convert.ToBoolean(p_filter.GetQueryProperty("perscan"));
					}
					catch(Exception)
					{
						m_filterCondition.bPerScan = false;
					}
					
					// Image 1 marks a normal condition and image 2 a per-scan condition. The same
					// rule is reapplied when the selection or the per-scan box changes.
					if (!m_filterCondition.bPerScan)
						listConditions.Items.Add(GetDisplayString(p_filter.GetQueryProperty("operator"),
							p_filter.GetQueryProperty("name"), p_filter.GetQueryProperty("stringcondition"),
							p_filter.GetQueryProperty(null)), 1);
					else
						listConditions.Items.Add(GetDisplayString(p_filter.GetQueryProperty("operator"),
							p_filter.GetQueryProperty("name"), p_filter.GetQueryProperty("stringcondition"),
							p_filter.GetQueryProperty(null)), 2);

					m_filterCondition.strName = p_filter.GetQueryProperty("name");
					m_filterCondition.strOperator = p_filter.GetQueryProperty("operator");
					m_filterCondition.strValue = p_filter.GetQueryProperty(null);
					m_filterCondition.strCondition = p_filter.GetQueryProperty("stringcondition");
					// Convert.ToInt32 reads a null property as 0 but throws on non-numeric text.
					m_filterCondition.nCondition = Convert.ToInt32(p_filter.GetQueryProperty("condition"));
					m_arrayConditions.Add(m_filterCondition);
					buttonRemoveAll.Enabled = true;
				}
				// The id is read after the queries, and SaveData later tests it to decide whether
				// to write the item id.
				m_strFilterId = p_filter.GetProperty("id", false);
			}
		}
		#endregion

		#region Windows Forms Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TabGeneral));
			this.textFilterName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.radioOr = new System.Windows.Forms.RadioButton();
			this.radioAnd = new System.Windows.Forms.RadioButton();
			this.buttonRemoveAll = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.listConditions = new System.Windows.Forms.ListView();
			this.columnQueries = new System.Windows.Forms.ColumnHeader();
			this.labelAndOrCond = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.imageListQueries = new System.Windows.Forms.ImageList(this.components);
			this.checkPerScan = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// textFilterName
			// 
			this.textFilterName.Location = new System.Drawing.Point(8, 72);
			this.textFilterName.Name = "textFilterName";
			this.textFilterName.Size = new System.Drawing.Size(288, 20);
			this.textFilterName.TabIndex = 29;
			this.textFilterName.Text = "";
			this.textFilterName.TextChanged += new System.EventHandler(this.textFilterName_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 28;
			this.label3.Text = "&Filter name:";
			// 
			// radioOr
			// 
			this.radioOr.Enabled = false;
			this.radioOr.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioOr.Location = new System.Drawing.Point(248, 336);
			this.radioOr.Name = "radioOr";
			this.radioOr.Size = new System.Drawing.Size(40, 16);
			this.radioOr.TabIndex = 27;
			this.radioOr.Text = "Or";
			this.radioOr.CheckedChanged += new System.EventHandler(this.radioOr_CheckedChanged);
			// 
			// radioAnd
			// 
			this.radioAnd.Enabled = false;
			this.radioAnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioAnd.Location = new System.Drawing.Point(192, 336);
			this.radioAnd.Name = "radioAnd";
			this.radioAnd.Size = new System.Drawing.Size(48, 16);
			this.radioAnd.TabIndex = 26;
			this.radioAnd.Text = "And";
			this.radioAnd.CheckedChanged += new System.EventHandler(this.radioAnd_CheckedChanged);
			// 
			// buttonRemoveAll
			// 
			this.buttonRemoveAll.Enabled = false;
			this.buttonRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRemoveAll.Location = new System.Drawing.Point(304, 216);
			this.buttonRemoveAll.Name = "buttonRemoveAll";
			this.buttonRemoveAll.TabIndex = 25;
			this.buttonRemoveAll.Text = "Re&move all";
			this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Enabled = false;
			this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRemove.Location = new System.Drawing.Point(304, 184);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.TabIndex = 24;
			this.buttonRemove.Text = "&Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Enabled = false;
			this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonEdit.Location = new System.Drawing.Point(304, 152);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.TabIndex = 23;
			this.buttonEdit.Text = "&Edit...";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAdd.Location = new System.Drawing.Point(304, 120);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 22;
			this.buttonAdd.Text = "A&dd...";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// listConditions
			// 
			this.listConditions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnQueries});
			this.listConditions.FullRowSelect = true;
			this.listConditions.HideSelection = false;
			this.listConditions.Location = new System.Drawing.Point(8, 120);
			this.listConditions.MultiSelect = false;
			this.listConditions.Name = "listConditions";
			this.listConditions.Size = new System.Drawing.Size(288, 176);
			this.listConditions.TabIndex = 21;
			this.listConditions.View = System.Windows.Forms.View.Details;
			this.listConditions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listConditions_KeyDown);
			this.listConditions.DoubleClick += new System.EventHandler(this.listConditions_DoubleClick);
			this.listConditions.SelectedIndexChanged += new System.EventHandler(this.listConditions_SelectedIndexChanged);
			// 
			// columnQueries
			// 
			this.columnQueries.Text = "Queries";
			this.columnQueries.Width = 284;
			// 
			// labelAndOrCond
			// 
			this.labelAndOrCond.Enabled = false;
			this.labelAndOrCond.Location = new System.Drawing.Point(8, 336);
			this.labelAndOrCond.Name = "labelAndOrCond";
			this.labelAndOrCond.Size = new System.Drawing.Size(192, 16);
			this.labelAndOrCond.TabIndex = 20;
			this.labelAndOrCond.Text = "Filter Property condition when added";
			this.labelAndOrCond.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 16);
			this.label4.TabIndex = 19;
			this.label4.Text = "Filter conditions:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 32);
			this.label2.TabIndex = 18;
			this.label2.Text = "Filter properties";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 17;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(0, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 2);
			this.label1.TabIndex = 16;
			this.label1.Text = "label1";
			// 
			// imageListQueries
			// 
			this.imageListQueries.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListQueries.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListQueries.ImageStream")));
			this.imageListQueries.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// checkPerScan
			// 
			this.checkPerScan.Enabled = false;
			this.checkPerScan.Location = new System.Drawing.Point(8, 304);
			this.checkPerScan.Name = "checkPerScan";
			this.checkPerScan.Size = new System.Drawing.Size(280, 24);
			this.checkPerScan.TabIndex = 30;
			this.checkPerScan.Text = "Use Condition &Per Scan";
			this.checkPerScan.CheckedChanged += new System.EventHandler(this.checkPerScan_CheckedChanged);
			// 
			// TabGeneral
			// 
			this.Controls.Add(this.checkPerScan);
			this.Controls.Add(this.textFilterName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.radioOr);
			this.Controls.Add(this.radioAnd);
			this.Controls.Add(this.buttonRemoveAll);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listConditions);
			this.Controls.Add(this.labelAndOrCond);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Name = "TabGeneral";
			this.Size = new System.Drawing.Size(384, 360);
			this.Load += new System.EventHandler(this.TabGeneral_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Controls Events
		// Window internal logic
		private void EnableRadioConditions(bool p_bEnabled, bool p_bAndChecked, bool p_bOrChecked)
		{
			// Enabled is set before Checked so that the radio handlers, which act only on enabled
			// radios, see the new state when Checked changes. Disabling first means clearing the
			// radios does not rewrite any operator.
			labelAndOrCond.Enabled = p_bEnabled;
			radioAnd.Enabled = p_bEnabled;
			radioOr.Enabled = p_bEnabled;
			radioAnd.Checked = p_bAndChecked;
			radioOr.Checked = p_bOrChecked;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// A null name and a null value open the query dialog empty, for a new condition.
			LNSSFilterQuery pluginQuery = new LNSSFilterQuery(null, 0, null, m_appPlugin.m_strTemplatesPath);
			if(pluginQuery.ShowDialog() == DialogResult.OK)
			{
				// With both radios clear the condition is added with an empty operator, as the
				// first condition always is.
				string strOperator = "";
				if (radioAnd.Checked)
					strOperator = "AND";
				else if (radioOr.Checked)
					strOperator = "OR";

				FilterCondition m_filterCondition = default(FilterCondition);
				m_filterCondition.strName = pluginQuery.labelCondition.Text;
				m_filterCondition.strOperator = strOperator;
				m_filterCondition.strValue = pluginQuery.textValue.Text;
				m_filterCondition.strCondition = pluginQuery.comboCondition.Text;
				m_filterCondition.nCondition = pluginQuery.comboCondition.SelectedIndex;
				m_arrayConditions.Add(m_filterCondition);
				listConditions.Items.Add(GetDisplayString(strOperator, pluginQuery.labelCondition.Text,
					pluginQuery.comboCondition.Text, pluginQuery.textValue.Text), 0);
				// Selecting the new row runs the selection handler, which updates the per-scan
				// box, the image and the radios for it.
				listConditions.Items[listConditions.Items.Count-1].Selected = true;
				buttonRemove.Enabled = true;
				buttonRemoveAll.Enabled = true;
				OnChange();
				// Once there are two or more rows, checking And runs radioAnd_CheckedChanged,
				// which stores AND on the selected row, the one just added. This means a later
				// condition added with no operator chosen still ends up joined by AND.
				if(listConditions.Items.Count > 1)
					EnableRadioConditions(true, true, false); //And as condition
			}
			pluginQuery.Dispose();
		}

		private void listConditions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listConditions.SelectedIndices.Count<=0)
			{
				checkPerScan.Enabled = false;
				checkPerScan.Checked = false;
				buttonEdit.Enabled = false;
				buttonRemove.Enabled = false;
				EnableRadioConditions(false, false, false);
			}
			else
			{
				FilterCondition m_filterCondition = 
					(FilterCondition) m_arrayConditions[listConditions.SelectedIndices[0]];
				checkPerScan.Enabled = true;
				checkPerScan.Checked = m_filterCondition.bPerScan;
				int nImageIdx = listConditions.SelectedIndices[0];
				if(!m_filterCondition.bPerScan)
					listConditions.Items[nImageIdx].ImageIndex = 1;
				else
					listConditions.Items[nImageIdx].ImageIndex = 2;

				bool bAndChecked = false;
				bool bOrChecked = false;
				if(m_filterCondition.strOperator.Equals("AND"))
					bAndChecked = true;
				if(m_filterCondition.strOperator.Equals("OR"))
					bOrChecked = true;

				// The first condition has nothing before it to join to, so the And/Or radios stay
				// disabled for it.
				if (listConditions.SelectedIndices[0] == 0)
					//Disable and/or radios
					EnableRadioConditions(false, false, false);
				else
					EnableRadioConditions(true, bAndChecked, bOrChecked);

				buttonEdit.Enabled = true;
				buttonRemove.Enabled = true;
			}
		}

		/// <summary>
		/// Reopens the dialog with the stored name, condition index and value. The operator and the
		/// per-scan flag are kept unchanged.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			int nSelectedIndex = listConditions.SelectedIndices[0];
			FilterCondition m_filterCondition = 
				(FilterCondition) m_arrayConditions[nSelectedIndex];
			LNSSFilterQuery pluginQuery = new LNSSFilterQuery(m_filterCondition.strName,
				m_filterCondition.nCondition, m_filterCondition.strValue, m_appPlugin.m_strTemplatesPath);
			if(pluginQuery.ShowDialog() == DialogResult.OK)
			{
				m_filterCondition.strName = pluginQuery.labelCondition.Text;
				m_filterCondition.strCondition = pluginQuery.comboCondition.Text;
				m_filterCondition.nCondition = pluginQuery.comboCondition.SelectedIndex;
				m_filterCondition.strValue = pluginQuery.textValue.Text;
				// The cast above yields a copy of the struct, so the edited copy has to be stored
				// back into the list.
				m_arrayConditions[nSelectedIndex] = m_filterCondition;
				listConditions.Items[nSelectedIndex].Text = 
					GetDisplayString(m_filterCondition.strOperator,
					pluginQuery.labelCondition.Text, pluginQuery.comboCondition.Text,
					pluginQuery.textValue.Text);
				OnChange();
			}
			pluginQuery.Dispose();
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			// Removes the condition first. The selected index is read again before the row itself
			// goes, so it still refers to the removed position.
			m_arrayConditions.RemoveAt(listConditions.SelectedIndices[0]);
			int nSelectedIndex = listConditions.SelectedIndices[0];
			listConditions.Items.Remove(listConditions.SelectedItems[0]);
			// When the first row is removed, the new first condition loses its operator, since no
			// condition comes before it.
			if(nSelectedIndex == 0 && m_arrayConditions.Count > 0)
			{
				FilterCondition m_filterCondition = (FilterCondition) m_arrayConditions[0];
				m_filterCondition.strOperator = "";
				m_arrayConditions[0] = m_filterCondition;
				listConditions.Items[0].Text = 
					GetDisplayString(m_filterCondition.strOperator, 
					m_filterCondition.strName,
					m_filterCondition.strCondition,
					m_filterCondition.strValue);
			}
			OnChange();

			if(listConditions.Items.Count == 0)
			{
				buttonRemoveAll.Enabled = false;
			}
			listConditions.Refresh();
		}

		private void buttonRemoveAll_Click(object sender, System.EventArgs e)
		{
			m_arrayConditions.Clear();
			listConditions.Items.Clear();
			checkPerScan.Checked = false; 
			checkPerScan.Enabled = false;
			OnChange();
			buttonRemove.Enabled = false;
			buttonRemoveAll.Enabled = false;
			buttonEdit.Enabled = false;
		}

		/// <summary>
		/// Reached both from user clicks and from EnableRadioConditions. The Enabled and selection
		/// guards skip the cases where the radios are being cleared or nothing is selected.
		/// </summary>
		private void radioAnd_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioAnd.Enabled && listConditions.SelectedIndices.Count > 0)
			{
				int nSelectedIndex = listConditions.SelectedIndices[0];
				FilterCondition m_filterCondition = 
					(FilterCondition) m_arrayConditions[nSelectedIndex];
				m_filterCondition.strOperator = "AND";
				m_arrayConditions[nSelectedIndex] = m_filterCondition;
				listConditions.Items[nSelectedIndex].Text = 
					GetDisplayString(m_filterCondition.strOperator,
					m_filterCondition.strName, m_filterCondition.strCondition,
					m_filterCondition.strValue);
				OnChange();
			}
		}

		private void radioOr_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioOr.Enabled && listConditions.SelectedIndices.Count > 0)
			{
				int nSelectedIndex = listConditions.SelectedIndices[0];
				FilterCondition m_filterCondition = 
					(FilterCondition) m_arrayConditions[nSelectedIndex];
				m_filterCondition.strOperator = "OR";
				m_arrayConditions[nSelectedIndex] = m_filterCondition;
				listConditions.Items[nSelectedIndex].Text = 
					GetDisplayString(m_filterCondition.strOperator,
					m_filterCondition.strName, m_filterCondition.strCondition,
					m_filterCondition.strValue);
				OnChange();
			}
		}
		// End

		private void textFilterName_TextChanged(object sender, System.EventArgs e)
		{
			OnChange();
		}
		
		private void TabGeneral_Load(object sender, System.EventArgs e)
		{
			listConditions.SmallImageList = imageListQueries;			
		}

		private void listConditions_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on a single selected row behaves like the Edit button.
			if(listConditions.SelectedItems.Count == 1)
				buttonEdit_Click(sender,null);
		}

		private void listConditions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete removes the selected row and Enter edits it, in both cases only when exactly
			// one row is selected.
			if (e.KeyValue == (int)Keys.Delete && listConditions.SelectedItems.Count == 1)
				buttonRemove_Click(sender, null);
			if (e.KeyValue == (int)Keys.Enter && listConditions.SelectedItems.Count == 1)
				buttonEdit_Click(sender, null);
		}
		#endregion

		#region IAppPlugin Members
		public void ProcessMessage(string p_strMessage,  params object[] list)
		{
		}

		#endregion
		#endregion

		/// <summary>
		/// Also runs when the selection handler or Remove all sets the box. It stores the flag on
		/// the selected condition, swaps the row image between 1 and 2, and always raises OnChange.
		/// </summary>
		private void checkPerScan_CheckedChanged(object sender, System.EventArgs e)
		{
			if(listConditions.SelectedIndices.Count > 0)
			{
				int nSelectedIndex = listConditions.SelectedIndices[0];
				FilterCondition m_filterCondition =
					(FilterCondition) m_arrayConditions[nSelectedIndex];
				m_filterCondition.bPerScan = checkPerScan.Checked;
				if(!m_filterCondition.bPerScan)
					listConditions.Items[nSelectedIndex].ImageIndex = 1;
				else
					listConditions.Items[nSelectedIndex].ImageIndex = 2;
				// The modified struct copy is written back so that SaveData sees the new per-scan
				// flag.
				m_arrayConditions[nSelectedIndex] = m_filterCondition;
			}
			
			OnChange();
		}
	}
}
