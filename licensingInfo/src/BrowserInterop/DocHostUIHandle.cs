/*
 * Implements the MSHTML document host UI handler with empty members, and each member with an out
 * parameter sets it to null. licensingInfoPluginControl attaches an instance to its browser
 * document through ICustomDoc.SetUIHandler, so these members are the host's replies to MSHTML's UI
 * callbacks.
 */
using System;
using MsHtmHstInterop;

namespace BrowserInterop
{

	public class DocHostUIHandle : IDocHostUIHandler
	{
		#region IDocHostUIHandler Members

		void IDocHostUIHandler.EnableModeless(int fEnable)
		{
		}

		void IDocHostUIHandler.FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
		{
			ppDORet = null;
		}

		void IDocHostUIHandler.GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget)
		{
			ppDropTarget = null;
		}

		void IDocHostUIHandler.GetExternal(out object ppDispatch)
		{
			ppDispatch = null;
		}

		/// <summary>
		/// The empty body leaves pInfo exactly as MSHTML passed it in.
		/// </summary>
		void IDocHostUIHandler.GetHostInfo(ref _DOCHOSTUIINFO pInfo)
		{

		}



		void IDocHostUIHandler.GetOptionKeyPath(out string pchKey, uint dw)
		{
			pchKey = null;
		}

		void IDocHostUIHandler.HideUI()
		{
		}

		void IDocHostUIHandler.OnDocWindowActivate(int fActivate)
		{
		}

		void IDocHostUIHandler.OnFrameWindowActivate(int fActivate)
		{
		}

		void IDocHostUIHandler.ResizeBorder(ref tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, int fRameWindow)
		{
		}

		/// <summary>
		/// Returning normally reports S_OK to MSHTML. For this method that means the host handled
		/// the menu, so the browser's own context menu is not shown.
		/// </summary>
		void IDocHostUIHandler.ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved)
		{
		}

		void IDocHostUIHandler.ShowUI(uint dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc)
		{
		}

		void IDocHostUIHandler.TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID)
		{
		}

		void IDocHostUIHandler.TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut)
		{
		}

		void IDocHostUIHandler.UpdateUI()
		{
		}
		#endregion
	}
}
