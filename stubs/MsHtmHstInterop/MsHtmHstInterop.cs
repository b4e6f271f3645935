// Stand-in for MsHtmHstInterop, the interop of the Internet Explorer control's host interfaces.
// It declares only what the project's DocHostUIHandle classes implement and name; there is no COM here.
using System;

namespace MsHtmHstInterop
{
	public struct _DOCHOSTUIINFO { public uint cbSize; public uint dwFlags; public uint dwDoubleClick; }
	public struct tagRECT { public int left; public int top; public int right; public int bottom; }
	public struct tagPOINT { public int x; public int y; }
	public struct tagMSG { public IntPtr hwnd; public uint message; public IntPtr wParam; public IntPtr lParam; public uint time; public tagPOINT pt; }

	public interface IDataObject { }
	public interface IDropTarget { }
	public interface IOleInPlaceUIWindow { }
	public interface IOleInPlaceActiveObject { }
	public interface IOleCommandTarget { }
	public interface IOleInPlaceFrame { }

	/// <summary>The host's UI handler; the page's window.external is what GetExternal hands out.</summary>
	public interface IDocHostUIHandler
	{
		void ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved);
		void GetHostInfo(ref _DOCHOSTUIINFO pInfo);
		void ShowUI(uint dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc);
		void HideUI();
		void UpdateUI();
		void EnableModeless(int fEnable);
		void OnDocWindowActivate(int fActivate);
		void OnFrameWindowActivate(int fActivate);
		void ResizeBorder(ref tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, int fRameWindow);
		void TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID);
		void GetOptionKeyPath(out string pchKey, uint dw);
		void GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget);
		void GetExternal(out object ppDispatch);
		void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut);
		void FilterDataObject(IDataObject pDO, out IDataObject ppDORet);
	}

	/// <summary>A document that takes a host UI handler.</summary>
	public interface ICustomDoc
	{
		void SetUIHandler(IDocHostUIHandler pUIHandler);
	}
}
