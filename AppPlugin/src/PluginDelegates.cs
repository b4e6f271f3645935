/*
 * Delegate signatures for a tab's change signal and cross-tab notifications.
 */
namespace AppPlugin
{
	public delegate void OnChangeEvent();
	public delegate void OnNotifyTabEvent(string p_strTabName, string p_strMessage, params object[] list);
}
