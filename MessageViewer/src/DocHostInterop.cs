/*
 * Managed declarations for hosting MSHTML's document UI callbacks: the DOCHOSTUIINFO and message
 * structs, the HRESULT values and flag enums, and two COM interfaces. A host implements
 * IDocHostUIHandler and passes that object to ICustomDoc.SetUIHandler on the document. From then
 * on MSHTML calls the handler's methods and reads the values they return or write into ref
 * parameters. Nothing here holds state; the types only fix layouts and method order for
 * marshalling.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

internal sealed class DocHostInterop
{
    #region Structs

    /// <summary>
    /// Passed by ref to GetHostInfo, so whatever the handler writes into it goes back to MSHTML.
    /// Managed code can reach only the flags, through Flags; the other fields keep the values they
    /// arrived with.
    /// </summary>
    public struct DOCHOSTUIINFO
    {
        private uint cbSize;
        public uint Flags { get { return dwFlags; } set { dwFlags = value; } }
        private uint dwFlags;
        private uint dwDoubleClick;
        [MarshalAs(UnmanagedType.BStr)]
        private string pchHostCss;
        [MarshalAs(UnmanagedType.BStr)]
        private string pchHostNS;
    }

    public struct tagMSG
    {
        private IntPtr hwnd;
        private int lParam;
        private uint message;
        private IntPtr pt;
        private uint time;
        private UInt32 wParam;
    }

    #endregion

    #region Enums

    /// <summary>
    /// The underlying type is uint because E_NOTIMPL, 0x80004001, is above int.MaxValue; the
    /// interface marshals it as a 4-byte I4, which carries the same bits.
    /// </summary>
    public enum HRESULT : uint
    {
        S_OK = 0,
        E_NOTIMPL = 0x80004001
    }

    public enum DOCHOSTUITYPE
    {
        DOCHOSTUITYPE_BROWSE = 0,
        DOCHOSTUITYPE_AUTHOR
    }

    /// <summary>
    /// Each value is a distinct power of two, so flags are combined with | and cast to uint for
    /// DOCHOSTUIINFO.Flags.
    /// </summary>
    public enum DOCHOSTUIFLAG
    {
        DOCHOSTUIFLAG_DIALOG = 1,
        DOCHOSTUIFLAG_DISABLE_HELP_MENU = 2,
        DOCHOSTUIFLAG_NO3DBORDER = 4,
        DOCHOSTUIFLAG_SCROLL_NO = 8,
        DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE = 16,
        DOCHOSTUIFLAG_OPENNEWWIN = 32,
        DOCHOSTUIFLAG_DISABLE_OFFSCREEN = 64,
        DOCHOSTUIFLAG_FLAT_SCROLLBAR = 128,
        DOCHOSTUIFLAG_DIV_BLOCKDEFAULT = 256,
        DOCHOSTUIFLAG_ACTIVATE_CLIENTHIT_ONLY = 512,
        DOCHOSTUIFLAG_OVERRIDEBEHAVIORFACTORY = 1024,
        DOCHOSTUIFLAG_CODEPAGELINKEDFONTS = 2048,
        DOCHOSTUIFLAG_URL_ENCODING_DISABLE_UTF8 = 4096,
        DOCHOSTUIFLAG_URL_ENCODING_ENABLE_UTF8 = 8192,
        DOCHOSTUIFLAG_ENABLE_FORMS_AUTOCOMPLETE = 16384,
        DOCHOSTUIFLAG_ENABLE_INPLACE_NAVIGATION = 65536,
        DOCHOSTUIFLAG_IME_ENABLE_RECONVERSION = 131072,
        DOCHOSTUIFLAG_THEME = 262144,
        DOCHOSTUIFLAG_NOTHEME = 524288,
        DOCHOSTUIFLAG_NOPICS = 1048576,
        DOCHOSTUIFLAG_NO3DOUTERBORDER = 2097152,
        DOCHOSTUIFLAG_DELEGATESIDOFDISPATCH = 4194304,
    }

    public enum DOCHOSTUIDBLCLK
    {
        DOCHOSTUIDBLCLK_DEFAULT = 0,
        DOCHOSTUIDBLCLK_SHOWPROPERTIES = 1,
        DOCHOSTUIDBLCLK_SHOWCODE = 2,
    }

    #endregion

    /// <summary>
    /// Declared InterfaceIsIUnknown, so the methods map to native vtable slots in declaration
    /// order; reordering, adding or removing a method here shifts every later slot.
    /// </summary>
    [ComImport]
    [Guid("bd3f23c0-d43e-11cf-893b-00aa00bdce1a")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDocHostUIHandler
    {
        /// <summary>
        /// PreserveSig makes each method return its HRESULT as a value instead of having the
        /// runtime turn failure codes into exceptions.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT ShowContextMenu(uint dwID, ref IntPtr ppt,
                                [MarshalAs(UnmanagedType.IUnknown)] Object pcmdtReserved,
                                [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT GetHostInfo(ref DOCHOSTUIINFO pInfo);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT ShowUI(uint dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT HideUI();

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT UpdateUI();

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT EnableModeless(int fEnable);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT OnDocWindowActivate(int fActivate);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT OnFrameWindowActivate(int fActivate);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT ResizeBorder(ref IntPtr prcBorder, [MarshalAs(UnmanagedType.Interface)] IntPtr pUIWindow, int fRameWindow);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT GetOptionKeyPath(ref string pchKey, uint dw);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT GetExternal(ref object ppDispatch);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut);

        [return: MarshalAs(UnmanagedType.I4)]
        [PreserveSig]
        HRESULT FilterDataObject(IntPtr pDO, ref IntPtr ppDORet);
    }

    [ComImport]
    [Guid("3050f3f0-98b5-11cf-bb82-00aa00bdce0b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomDoc
    {
        /// <summary>
        /// With PreserveSig and a void return, any HRESULT from SetUIHandler is dropped rather than
        /// thrown.
        /// </summary>
        [PreserveSig]
        void SetUIHandler(IDocHostUIHandler pUIHandler);
    }
}
