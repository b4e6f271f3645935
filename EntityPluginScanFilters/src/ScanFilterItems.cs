/*
 * Supplies the plugin's control through an explicit ICustomPlugin implementation, creating one
 * UserControlItems on first access and returning that same instance afterwards.
 */
using AppPlugin;

namespace EntityPluginScanFilters
{
	public class ScanFilterItems: AppPlugin.ICustomPlugin
	{
        private UserControlItems _PluginControl = null;
        #region ICustomPlugin Members

        /// <summary>
        /// Explicit implementation, so callers reach this property only through an ICustomPlugin
        /// reference.
        /// </summary>
        IEntityPlugin ICustomPlugin.PluginControl
        {
            get
            {
                if (_PluginControl == null)
                    _PluginControl = new UserControlItems();
                return _PluginControl;
            }
        }
        #endregion
	}
}
