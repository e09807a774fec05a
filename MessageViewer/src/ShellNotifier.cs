/*
 * Wraps one shell32 call so other code can announce that file associations changed.
 * NotifyAssociationChanged sends SHCNE_ASSOCCHANGED with no item pointers. The enums list many
 * event and flag values, but only SHCNE_ASSOCCHANGED, SHCNF_IDLIST and SHCNF_FLUSHNOWAIT are used.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class ShellNotifier {

	#region DLL Imports

	// Constants to use for SHChangeNotify, underlying type MUST be UInt32
	// otherwise the value will be the same for all ids (conversion issue)
	[Flags()]
	private enum ShellChangeNotificationEvents : uint
	{
		SHCNE_RENAMEITEM = 0x00000001,
		SHCNE_CREATE = 0x00000002,
		SHCNE_DELETE = 0x00000004,
		SHCNE_MKDIR = 0x00000008,
		SHCNE_RMDIR = 0x00000010,
		SHCNE_MEDIAINSERTED = 0x00000020,
		SHCNE_MEDIAREMOVED = 0x00000040,
		SHCNE_DRIVEREMOVED = 0x00000080,
		SHCNE_DRIVEADD = 0x00000100,
		SHCNE_NETSHARE = 0x00000200,
		SHCNE_NETUNSHARE = 0x00000400,
		SHCNE_ATTRIBUTES = 0x00000800,
		SHCNE_UPDATEDIR = 0x00001000,
		SHCNE_UPDATEITEM = 0x00002000,
		SHCNE_SERVERDISCONNECT = 0x00004000,
		SHCNE_UPDATEIMAGE = 0x00008000,
		SHCNE_DRIVEADDGUI = 0x00010000,
		SHCNE_RENAMEFOLDER = 0x00020000,
		SHCNE_FREESPACE = 0x00040000,
		SHCNE_EXTENDED_EVENT = 0x04000000,
		SHCNE_ASSOCCHANGED = 0x08000000,
		SHCNE_DISKEVENTS = 0x0002381F,
		SHCNE_GLOBALEVENTS = 0x0C0581E0,
		SHCNE_ALLEVENTS = 0x7FFFFFFF,
		SHCNE_INTERRUPT = 0x80000000
	}

	// Flags
	private enum ShellChangeNotificationFlags
	{
		SHCNF_IDLIST = 0x0000,
		SHCNF_PATHA = 0x0001,
		SHCNF_PRINTERA = 0x0002,
		SHCNF_DWORD = 0x0003,
		SHCNF_PATHW = 0x0005,
		SHCNF_PRINTERW = 0x0006,
		SHCNF_TYPE = 0x00FF,
		SHCNF_FLUSH = 0x1000,
		SHCNF_FLUSHNOWAIT = 0x2000
	}

	/// <summary>
	/// Declared with a void return, so the call reports no result to check.
	/// </summary>
	[DllImport("shell32.dll")]
	private static extern void SHChangeNotify(uint EventID, uint Flags, IntPtr Item1, IntPtr Item2);
	#endregion

	//Shell notification is sent with SHChangeNotify
	public static void NotifyAssociationChanged()
	{
		// Flags IDLIST (0) | FLUSHNOWAIT (0x2000) = 0x2000; both item pointers are null, as this
		// event takes no items.
		SHChangeNotify((uint)ShellChangeNotificationEvents.SHCNE_ASSOCCHANGED, (uint)ShellChangeNotificationFlags.SHCNF_IDLIST | (uint)ShellChangeNotificationFlags.SHCNF_FLUSHNOWAIT, IntPtr.Zero, IntPtr.Zero);
	}
}
