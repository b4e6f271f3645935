/*
 * Gives the embedded browser a UI handler whose only working member is GetExternal, which hands
 * page script a WebEventHandler bound to the plugin so that tools picked on the page reach the
 * host. The control attaches this handler to every document that finishes loading. All other
 * callbacks do nothing or return null out values, which leaves the browser's own behaviour in
 * place.
 */
using System;
using MsHtmHstInterop;
using CommInterface;

namespace BrowserInterop
{
	public class DocHostUIHandle : IDocHostUIHandler
	{
		/// <summary>
		/// Set once by the constructor and passed to every WebEventHandler this handler creates.
		/// </summary>
		private IPlugin Plugin = null;

		#region Constructors

		public DocHostUIHandle(IPlugin plugin)
		{
			Plugin = plugin;
		}

		#endregion
		


		#region IDocHostUIHandler Members

		void IDocHostUIHandler.EnableModeless(int fEnable)
		{
		}

		void IDocHostUIHandler.FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
		{
			// A null result means no replacement data object is offered.
			ppDORet = null;
		}


		void IDocHostUIHandler.GetDropTarget (IDropTarget pDropTarget, out IDropTarget ppDropTarget)
		{
			ppDropTarget = null;
		}

		/// <summary>
		/// Script reaching window.external is served by this method, so calls such as
		/// OnToolSelected land in WebEventHandler.
		/// </summary>
		void IDocHostUIHandler.GetExternal(out object ppDispatch)
		{
			// A new handler is built on each request, but all of them share the one plugin, so
			// they behave the same.
			ppDispatch = new generalInfo.WebEventHandler( Plugin );
		}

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
