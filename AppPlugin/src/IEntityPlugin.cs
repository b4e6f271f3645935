/*
 * Contract for one property tab. It supplies a WinForms control, loads from and saves to a Filter,
 * and validates its input. It raises change and cross-tab notification events, which the hosting
 * dialog routes.
 */
using System.Windows.Forms;
using reporterCRMI;

namespace AppPlugin
{
	/// <summary>
	/// Summary description for IEntityPlugin.
	/// </summary>
	public interface IEntityPlugin
	{
		UserControl PluginControl {get; }
		
		void SaveData(Filter p_filter);
		bool ValidateData(bool Silent);
		void LoadData(AppPlugIn p_appPlugIn, Filter p_filter);
		string GetLabel();
		
		string[,] GetParametersValues(AppPlugIn p_appPlugIn, Filter p_filter);
		string GetDataParam(AppPlugIn p_appPlugIn, Filter p_filter);

		event	OnChangeEvent OnChange;
		event	OnNotifyTabEvent	OnNotifyTab;
		void ProcessMessage(string p_strMessage, params object[] list);
	}
}
