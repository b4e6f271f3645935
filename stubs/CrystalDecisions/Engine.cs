// Stand-in for CrystalDecisions.CrystalReports.Engine: a plain stand-in, no report engine. A report
// file is plain text: a line "report=<name>" and a line "parameter=<name>;<ParameterValueKind>" for
// each parameter field. The document keeps the rows of the data source it is given, has no
// subreports and no tables of its own, and Export writes those rows as text, whatever the format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class EngineException : Exception
	{
		public EngineException(string message) : base(message) { }
	}

	public class Table
	{
		public TableLogOnInfo LogOnInfo { get; set; }
		public string Location { get; set; }
		public void ApplyLogOnInfo(TableLogOnInfo info) { LogOnInfo = info; }
		/// <summary>
		/// Always returns true, whereas Crystal Reports actually tries the table's connection.
		/// </summary>
		public bool TestConnectivity() { return true; }
	}

	public class Tables : CollectionBase { }

	public class Database
	{
		private readonly Tables tables = new Tables();
		public Tables Tables { get { return tables; } }
	}

	public class ReportObject
	{
		public ReportObjectKind Kind { get; set; }
	}

	public class SubreportObject : ReportObject
	{
		public string SubreportName { get; set; }
	}

	public class ReportObjects : CollectionBase { }

	public class ReportDefinition
	{
		private readonly ReportObjects objects = new ReportObjects();
		public ReportObjects ReportObjects { get { return objects; } }
	}

	public class ReportDocument : IDisposable
	{
		private readonly ExportOptions exportOptions = new ExportOptions();
		private readonly PrintOptions printOptions = new PrintOptions();
		private readonly Database database = new Database();
		private readonly ReportDefinition definition = new ReportDefinition();

		public string FilePath { get; private set; }
		public string ReportName { get; private set; }
		public ParameterFields ParameterFields { get; private set; }
		public string[] Columns { get; private set; }
		public List<string[]> Rows { get; private set; }

		public ReportDocument()
		{
			Close();
		}

		public ExportOptions ExportOptions { get { return exportOptions; } }
		public PrintOptions PrintOptions { get { return printOptions; } }
		public Database Database { get { return database; } }
		public ReportDefinition ReportDefinition { get { return definition; } }

		public void Load(string filename)
		{
			if (!File.Exists(filename))
				throw new EngineException("Load report failed: " + filename);
			Close();
			FilePath = filename;
			foreach (string line in File.ReadAllLines(filename))
			{
				int eq = line.IndexOf('=');
				if (eq < 0)
					continue;
				string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
				if (key == "report")
					ReportName = value;
				else if (key == "parameter")
				{
					string[] parts = value.Split(';');
					ParameterField field = new ParameterField();
					field.ParameterFieldName = parts[0].Trim();
					field.ParameterValueKind = parts.Length > 1 ? (ParameterValueKind)Enum.Parse(typeof(ParameterValueKind), parts[1].Trim()) : ParameterValueKind.StringParameter;
					field.CurrentValues = new ParameterValues();
					ParameterFields.Add(field);
				}
			}
		}

		public ReportDocument OpenSubreport(string subreportName)
		{
			throw new EngineException("The report has no subreport " + subreportName);
		}

		/// <summary>Keeps the rows of an ADODB recordset.</summary>
		public void SetDataSource(object dataSource)
		{
			// Only an ADODB RecordsetClass is accepted, and anything else fails the cast; Crystal
			// Reports also takes a DataSet, a DataTable or a collection.
			ADODB.RecordsetClass recordset = (ADODB.RecordsetClass)dataSource;
			Rows = new List<string[]>();
			Columns = new string[0];
			for (recordset.MoveFirst(); !recordset.EOF; recordset.MoveNext())
			{
				ADODB.Fields fields = recordset.Fields;
				string[] row = new string[fields.Count];
				Columns = new string[fields.Count];
				for (int i = 0; i < fields.Count; i++)
				{
					Columns[i] = fields[i].Name;
					row[i] = Convert.ToString(fields[i].Value);
				}
				Rows.Add(row);
			}
		}

		public void Export()
		{
			DiskFileDestinationOptions destination = (DiskFileDestinationOptions)exportOptions.DestinationOptions;
			StringBuilder text = new StringBuilder();
			text.AppendLine(ReportName);
			text.AppendLine(string.Join("\t", Columns));
			foreach (string[] row in Rows)
				text.AppendLine(string.Join("\t", row));
			File.WriteAllText(destination.DiskFileName, text.ToString());
		}

		public void Close()
		{
			FilePath = null;
			ReportName = null;
			ParameterFields = new ParameterFields();
			Columns = new string[0];
			Rows = new List<string[]>();
		}

		/// <summary>
		/// Releases nothing, whereas Crystal Reports frees the loaded report here.
		/// </summary>
		public void Dispose() { }
	}
}
