/*
 * Writes the small icon that the Windows shell shows for a file extension to a GIF file, or falls
 * back to a given bitmap. Save asks SHGetFileInfo for the icon by extension alone, turns the
 * returned icon handle into a bitmap, saves it and then frees the handle. On any other platform,
 * with an empty extension, or when the shell returns no icon, the default image is saved instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MessageViewer.Helpers
{
	public static class FileIcon
	{
		/// <summary>
		/// This struct mirrors the Win32 SHFILEINFO layout. The Unicode CharSet matches the import
		/// below, and the fixed string sizes match the struct's 260- and 80-character buffers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_SMALLICON = 0x1;
		private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
		private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// Saves the shell's small icon for the extension as a GIF file at path; where the shell
		/// has none (or there is no Windows shell) the given image is saved instead.
		/// </summary>
		public static void Save(string ext, string path, Bitmap defaultImage)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && !string.IsNullOrEmpty(ext))
			{
				SHFILEINFO info = new SHFILEINFO();
				// With SHGFI_USEFILEATTRIBUTES the shell does not look for a real file. It treats
				// ext, for example ".eml", as the name of a normal file, so a bare extension is
				// enough.
				SHGetFileInfo(ext, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
				if (info.hIcon != IntPtr.Zero)
				{
					try
					{
						// Icon.FromHandle does not take ownership of the handle, so disposing the
						// Icon leaves the handle open. DestroyIcon in the finally block frees it,
						// even when the save throws.
						using (Icon icon = Icon.FromHandle(info.hIcon))
						using (Bitmap bmp = icon.ToBitmap())
						{
							bmp.Save(path, ImageFormat.Gif);
							// This return skips the fallback save below, while the finally block
							// still destroys the icon handle.
							return;
						}
					}
					finally
					{
						DestroyIcon(info.hIcon);
					}
				}
			}
			defaultImage.Save(path, ImageFormat.Gif);
		}
	}
}
