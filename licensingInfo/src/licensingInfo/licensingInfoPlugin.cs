/*
 * Plugin entry that exposes the licensing page to the host framework. PluginControl creates the
 * licensingInfoPluginControl on first access and returns that same instance afterwards. Initialize
 * fills new context-menu and toolbar action collections from the control and renders its HTML
 * view. PluginControl must therefore be read before Initialize, or _PluginControl is still null.
 */
using System.Drawing;
using System.Windows.Forms;
using CommInterface;
using System.Windows.Forms.Design;

namespace licensingInfo
{
    public class licensingInfoPlugin : FrameworkPlugin, IPlugin
    {
        #region Members

        licensingInfoPluginControl _PluginControl = null;

        #endregion

        #region Constructor

        public licensingInfoPlugin() : base()
        {
        }

        #endregion

        #region IPlugin Members

        UserControl IPlugin.PluginControl
        {
            get
            {
                if (_PluginControl == null)
                {
                    _PluginControl = new licensingInfoPluginControl();
                }

                return _PluginControl;
            }
        }
        Bitmap IPlugin.Icon
        {
            get
            {
                // Loads the icon embedded in this assembly as licensingInfo.ico, creating a new
                // Bitmap on every read.
                return new Bitmap(typeof(licensingInfoPlugin), "licensingInfo.ico");
            }
        }

        void IPlugin.Initialize()
        {
            _ContextMenuActions = new ActionsCollection();

            _ToolbarActions = new ActionsCollection();

            _PluginControl.InitializeContextMenuActions(_ContextMenuActions);
            _PluginControl.InitializeToolbarActions(_ToolbarActions);

            _PluginControl.BuildHtmlView();
        }
        #endregion
   }
}
