// Stand-in for CrystalDecisions.Windows.Forms, the report viewer: a plain control that shows, for
// its ReportSource, the report's name, its parameter fields with their current values, and the rows.
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		private readonly Label heading = new Label();
		private readonly ListView rows = new ListView();
		private object reportSource;

		public CrystalReportViewer()
		{
			rows.View = View.Details;
			rows.Dock = DockStyle.Fill;
			heading.Dock = DockStyle.Top;
			Controls.Add(rows);
			Controls.Add(heading);
		}

		public int ActiveViewIndex { get; set; }
		/// <summary>
		/// In this control DisplayGroupTree only stores its value. In the library it shows or hides
		/// the group tree pane beside the report.
		/// </summary>
		public bool DisplayGroupTree { get; set; }

		public object ReportSource
		{
			get { return reportSource; }
			set { reportSource = value; RefreshReport(); }
		}

		public ParameterFields ParameterFieldInfo
		{
			get { return reportSource is ReportDocument ? ((ReportDocument)reportSource).ParameterFields : null; }
		}

		public void RefreshReport()
		{
			rows.Clear();
			heading.Text = "";
			ReportDocument report = reportSource as ReportDocument;
			if (report == null)
				return;
			StringBuilder text = new StringBuilder(report.ReportName);
			foreach (ParameterField field in report.ParameterFields)
			{
				text.Append("\r\n" + field.ParameterFieldName + ": ");
				foreach (ParameterDiscreteValue value in field.CurrentValues)
					text.Append(value.Value + " ");
			}
			heading.Text = text.ToString();
			heading.Height = 15 * (report.ParameterFields.Count + 1) + 4;
			foreach (string column in report.Columns)
				rows.Columns.Add(column, 120, HorizontalAlignment.Left);
			foreach (string[] row in report.Rows)
				rows.Items.Add(new ListViewItem(row));
		}
	}
}
