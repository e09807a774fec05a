/*
 * Supplies MSHTML's UI callbacks with fixed answers and keeps no state. Returning S_OK tells
 * MSHTML the host handled a callback, while E_NOTIMPL lets MSHTML fall back to its own behaviour.
 * The only values written out are the host-info flags and a null drop target.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class DocHostUiHandler : DocHostInterop.IDocHostUIHandler
{
    #region IDocHostUIHandler Members

    /// <summary>
    /// Reports the menu as handled without showing anything, so MSHTML shows no context menu of its
    /// own.
    /// </summary>
    public DocHostInterop.HRESULT ShowContextMenu(uint dwID, ref IntPtr ppt, object pcmdtReserved, object pdispReserved)
    {
        return DocHostInterop.HRESULT.S_OK;
    }

    public DocHostInterop.HRESULT GetHostInfo(ref DocHostInterop.DOCHOSTUIINFO pInfo)
    {
        // Overwrites every incoming flag: NO3DBORDER (4) | SCROLL_NO (8) gives 12, asking for no
        // 3D border and no scroll bars.
        pInfo.Flags = (uint)(DocHostInterop.DOCHOSTUIFLAG.DOCHOSTUIFLAG_NO3DBORDER | DocHostInterop.DOCHOSTUIFLAG.DOCHOSTUIFLAG_SCROLL_NO);

        return DocHostInterop.HRESULT.S_OK;
    }

    public DocHostInterop.HRESULT ShowUI(uint dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc)
    {
        // Left to MSHTML's default handling, as are the other E_NOTIMPL callbacks below.
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT HideUI()
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT UpdateUI()
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT EnableModeless(int fEnable)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT OnDocWindowActivate(int fActivate)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT OnFrameWindowActivate(int fActivate)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT ResizeBorder(ref IntPtr prcBorder, IntPtr pUIWindow, int fRameWindow)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT TranslateAccelerator(ref DocHostInterop.tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT GetOptionKeyPath(ref string pchKey, uint dw)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget)
    {
        // The out parameter has to be assigned; null means no replacement drop target is offered.
        ppDropTarget = IntPtr.Zero;
        return DocHostInterop.HRESULT.S_OK;
    }

    public DocHostInterop.HRESULT GetExternal(ref object ppDispatch)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    public DocHostInterop.HRESULT FilterDataObject(IntPtr pDO, ref IntPtr ppDORet)
    {
        return DocHostInterop.HRESULT.E_NOTIMPL;
    }

    #endregion

}
