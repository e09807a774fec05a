namespace Zaltenor.SmartFormats
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows GDI and GDI+ calls for metafile output; they exist only on Windows.
    /// </summary>
    internal static class Win32NativeMethods
    {
        internal enum EmfToWmfBitsFlags : uint
        {
            EmfToWmfBitsFlagsIncludePlaceable = 2,
        }

        [DllImport("gdiplus.dll")]
        internal static extern uint GdipEmfToWmfBits(IntPtr hEmf, uint cbData16, byte[] pData16, int iMapMode, EmfToWmfBitsFlags eFlags);

        [DllImport("gdi32.dll")]
        internal static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("gdi32.dll")]
        internal static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, byte[] lpbBuffer);
    }
}
