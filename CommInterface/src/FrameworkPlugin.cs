/*
 * Gives every IPlugin member a default so a derived plugin writes only what it needs: no control
 * or icon, empty id and parameter strings, empty Initialize and Dispose, and OnRequest returning
 * 0. The members are explicit, so they are reached only through an IPlugin reference.
 */
using System.Drawing;
using System.Windows.Forms;
using CommInterface;

namespace CommInterface
{
	/// <summary>
	/// By deriving from this abstract class your implemention will save some in the end not needed methods
	/// </summary>
	public abstract class FrameworkPlugin : IPlugin
	{
		protected string _PluginId = "";
		protected string _Parameters = "";
		
		protected FrameworkPlugin()
		{
		}

		#region IPlugin Members
		protected IFramework _Framework;
		/// <summary>
		/// Both action collections start null and the interface getters hand them back unchanged,
		/// so they read as null until a derived class assigns them.
		/// </summary>
		public ActionsCollection _ContextMenuActions;
		public ActionsCollection _ToolbarActions;

		UserControl IPlugin.PluginControl
		{
			get { return null; }
		}

		IFramework IPlugin.Framework
		{
			get { return _Framework; }
			set { _Framework = value; }
		}

		string IPlugin.PluginID
		{
			get { return _PluginId; }
			set { _PluginId = value; }
		}

		Bitmap IPlugin.Icon
		{
			get { return null; }
		}

		string IPlugin.Parameters
		{
			get { return _Parameters; }
			set { _Parameters = value; }
		}

		ActionsCollection IPlugin.ToolbarActions
		{
			get { return _ToolbarActions; }
		}

		ActionsCollection IPlugin.ContextMenuActions
		{
			get { return _ContextMenuActions; }
		}


		void IPlugin.Initialize()
		{
		}

		void IPlugin.Dispose()
		{
		}

		int IPlugin.OnRequest(IPlugin sender, string method, params object[] list)
		{
			return 0;
		}


		#endregion
	}
}
