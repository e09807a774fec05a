/*
 * Declares the COM types for querying and setting which application is the default handler of a
 * file extension, URL protocol, Start menu client or MIME type, and for opening the association
 * UI. The methods marked PreserveSig return the HRESULT as an int and do not throw, so callers
 * must check that 0 (S_OK) came back before they read any out value.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MessageViewer.Helpers.FileAssociation
{
	/// <summary>
	/// A ComImport class with this GUID creates the COM object when constructed with new. Callers
	/// then cast the instance to the interfaces below.
	/// </summary>
	[ComImport, Guid("591209C7-767B-42B2-9FBA-44EE4615F2C7")]
	public class ApplicationAssociationRegistration
	{
		public enum ASSOCIATIONLEVEL
		{
			AL_MACHINE,
			AL_EFFECTIVE,
			AL_USER
		}

		public enum ASSOCIATIONTYPE
		{
			AT_FILEEXTENSION,
			AT_URLPROTOCOL,
			AT_STARTMENUCLIENT,
			AT_MIMETYPE
		}
	}

	/// <summary>
	/// The interface is IUnknown-based, so the methods must keep the native vtable order.
	/// Reordering or removing one sends calls to the wrong entry.
	/// </summary>
	[ComImport,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("4e530b0a-e611-4c77-a3ac-9031d022281b"),
	ComVisible(true)]
	public interface IApplicationAssociationRegistration
	{
		/// <summary>
		/// The association string comes back as a UTF-16 LPWStr, which the marshaler turns into a
		/// managed string.
		/// </summary>
		[PreserveSig]
		int QueryCurrentDefault(
			[MarshalAs(UnmanagedType.LPWStr)] string pszQuery,
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONTYPE atQueryType,
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONLEVEL alQueryLevel,
			[MarshalAs(UnmanagedType.LPWStr)] out string ppszAssociation);

		[PreserveSig]
		int QueryAppIsDefault(
			[MarshalAs(UnmanagedType.LPWStr)] string pszQuery,
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONTYPE atQueryType,
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONLEVEL alQueryLevel,
			[MarshalAs(UnmanagedType.LPWStr)] string pszAppRegistryName,
			[MarshalAs(UnmanagedType.Bool)] out bool pfDefault);

		[PreserveSig]
		int QueryAppIsDefaultAll(
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONLEVEL alQueryLevel,
			[MarshalAs(UnmanagedType.LPWStr)] string pszAppRegistryName,
			[MarshalAs(UnmanagedType.Bool)] out bool pfDefault);

		[PreserveSig]
		int SetAppAsDefault(
			[MarshalAs(UnmanagedType.LPWStr)] string pszAppRegistryName,
			[MarshalAs(UnmanagedType.LPWStr)] string pszSet,
			[MarshalAs(UnmanagedType.I4)] ApplicationAssociationRegistration.ASSOCIATIONTYPE atSetType);

		[PreserveSig]
		int SetAppAsDefaultAll([MarshalAs(UnmanagedType.LPWStr)] string pszAppRegistryName);

		[PreserveSig]
		int ClearUserAssociations();
	}

	[ComImport,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("1f76a169-f994-40ac-8fc8-0959e8874710"),
	ComVisible(true)]
	public interface IApplicationAssociationRegistrationUI
	{
		[PreserveSig]
		int LaunchAdvancedAssociationUI([MarshalAs(UnmanagedType.LPWStr)] string pszAppRegistryName);
	}
}
