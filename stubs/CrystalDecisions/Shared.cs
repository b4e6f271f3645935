// Stand-in for CrystalDecisions.Shared, the report engine's shared types: a plain stand-in, no
// report engine. Only the types and members that the report viewer plug-in names.
using System.Collections;

namespace CrystalDecisions.Shared
{
	/// <summary>
	/// The library's enums carry more members than these, for example further export formats, paper
	/// sizes, paper sources and duplex modes. This file keeps only the members that the plug-in
	/// names.
	/// </summary>
	public enum ReportObjectKind { FieldObject, TextObject, SubreportObject }
	public enum ParameterValueKind { NumberParameter, CurrencyParameter, BooleanParameter, DateParameter, StringParameter, DateTimeParameter, TimeParameter }
	public enum ExportFormatType { NoFormat, CrystalReport, RichText, WordForWindows, Excel, PortableDocFormat }
	public enum ExportDestinationType { NoDestination, DiskFile }
	public enum PaperOrientation { DefaultPaperOrientation, Portrait, Landscape }
	public enum PaperSize { DefaultPaperSize }
	public enum PaperSource { Upper }
	public enum PrinterDuplex { Default }

	public class ConnectionInfo
	{
		public string ServerName { get; set; }
		public string DatabaseName { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }
	}

	public class TableLogOnInfo
	{
		public ConnectionInfo ConnectionInfo { get; set; }
	}

	public class ParameterDiscreteValue
	{
		public object Value { get; set; }
	}

	public class ParameterValues : CollectionBase
	{
		public void Add(ParameterDiscreteValue value) { List.Add(value); }
		public ParameterDiscreteValue this[int index] { get { return (ParameterDiscreteValue)List[index]; } }
	}

	public class ParameterField
	{
		public string ParameterFieldName { get; set; }
		public ParameterValueKind ParameterValueKind { get; set; }
		public ParameterValues CurrentValues { get; set; }
	}

	public class ParameterFields : CollectionBase
	{
		public void Add(ParameterField field) { List.Add(field); }
		public ParameterField this[int index] { get { return (ParameterField)List[index]; } }
	}

	public class DiskFileDestinationOptions
	{
		public string DiskFileName { get; set; }
	}

	public class ExcelFormatOptions
	{
		public bool ExcelTabHasColumnHeadings { get; set; }
		public bool ExcelUseConstantColumnWidth { get; set; }
	}

	public class PdfRtfWordFormatOptions
	{
		public int FirstPageNumber { get; set; }
		public int LastPageNumber { get; set; }
		public bool UsePageRange { get; set; }
	}

	public class ExportOptions
	{
		public ExportFormatType ExportFormatType { get; set; }
		public object FormatOptions { get; set; }
		public ExportDestinationType ExportDestinationType { get; set; }
		public object DestinationOptions { get; set; }
	}

	public class PrintOptions
	{
		public PaperOrientation PaperOrientation { get; set; }
		public PaperSize PaperSize { get; set; }
		public PaperSource PaperSource { get; set; }
		public PrinterDuplex PrinterDuplex { get; set; }
	}
}
