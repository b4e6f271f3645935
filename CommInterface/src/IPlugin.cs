/*
 * Declares what a plugin exposes: its control, icon, toolbar and context menu actions, an id, a
 * parameter string, a framework reference, lifecycle calls, and OnRequest for requests from other
 * plugins.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace CommInterface
{
	/// <summary>
	/// Description of IPlugin.
	/// </summary>
	public interface IPlugin
	{
		UserControl PluginControl { get; }
		
		IFramework Framework { get; set; }

		string PluginID { get; set; }
		Bitmap Icon { get; }

		string Parameters { get; set; }

		ActionsCollection ToolbarActions { get; }
		ActionsCollection ContextMenuActions { get;}

		void Initialize();
		void Dispose();
		int OnRequest(IPlugin sender, string method, params object[] list);

	}
}
