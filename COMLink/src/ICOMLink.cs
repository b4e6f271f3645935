/*
 * Declares a dual COM interface under a fixed GUID, so COM clients can reach its members either
 * through the vtable or by name through IDispatch; every parameter and result is a string, a
 * double or nothing.
 */
using System.Runtime.InteropServices;

namespace COMLink
{
	/// <summary>
	/// The COM interface through which the scheduler service calls COMLink.
	/// </summary>
	[GuidAttribute("6A1C2E0B-5D4F-4B8E-9F3A-2C7D1E8B4A60")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ICOMLink
	{
		string MoveFirstScheduledScan();
		string MoveNextScheduledScan();
		string GetValue(string strProperty);
		void SendMessage(string strMessage, string strApplication, string strCategory, string strReport);
		void SaveSettings();
		double GetDateValue(string strProperty);
		void SetDateValue(string strProperty, double dblNewDate);
		void Reload();
	}
}
