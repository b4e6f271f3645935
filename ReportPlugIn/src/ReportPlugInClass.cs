/*
 * Makes a CrystalUserControl the plugin's user interface. The control is created with _Framework
 * the first time IPlugin.PluginControl is read, and LoadReport and SetSQLString pass their calls
 * on to it.
 */
using CommInterface;
using System.Windows.Forms;

namespace ReportPlugIn
{
	/// <summary>
	/// Summary description for ReportPlugInClass.
	/// </summary>
	public class ReportPlugInClass : FrameworkPlugin, IPlugin
	{
		#region Local

		private CrystalUserControl _PluginControl = null;

		#endregion

		#region Constructors
		public ReportPlugInClass()
		{
		}
		#endregion

		#region CommInterface Implementation

		UserControl IPlugin.PluginControl{get{
																						 if(_PluginControl == null)
																							 _PluginControl = new CrystalUserControl(_Framework);
																						 return _PluginControl;
																					 }}

		public void LoadReport(string p_strFileName, string p_strConnectionString, params object[] list)
		{
			// Requires PluginControl to have been read first, since _PluginControl stays null
			// until then.
			_PluginControl.LoadReport(p_strFileName, p_strConnectionString, list);
		}

		//Verify and save SQL
		public void SetSQLString(string p_strSQL)
		{
			// Calls made before the control exists are ignored.
			if(_PluginControl != null) _PluginControl.SetSQLString(p_strSQL);
		}

		#endregion
	}
}
