using System;
using System.Runtime.InteropServices;
using MessageViewer.Helpers.FileAssociation;

/// <summary>
/// Association through the shell's IApplicationAssociationRegistration (Vista and later): the
/// application is named by its registered name (ProgID).
/// </summary>
internal sealed class VistaFileAssociation : IFileAssociation
{
	#region IFileAssociation Implementation
	public bool IsAssociated(string progid, string extension)
	{
		IApplicationAssociationRegistration reg = (IApplicationAssociationRegistration)new ApplicationAssociationRegistration();
		try
		{
			bool isDefault = false;
			int hr = reg.QueryAppIsDefault(extension, ApplicationAssociationRegistration.ASSOCIATIONTYPE.AT_FILEEXTENSION,
				ApplicationAssociationRegistration.ASSOCIATIONLEVEL.AL_EFFECTIVE, progid, out isDefault);
			// A failed query (for example an application that is not registered) counts as not associated.
			return (hr >= 0) && isDefault;
		}
		finally
		{
			Marshal.ReleaseComObject(reg);
		}
	}

	public void SetAssociation(string progid, string extension)
	{
		IApplicationAssociationRegistration reg = (IApplicationAssociationRegistration)new ApplicationAssociationRegistration();
		try
		{
			Marshal.ThrowExceptionForHR(reg.SetAppAsDefault(progid, extension, ApplicationAssociationRegistration.ASSOCIATIONTYPE.AT_FILEEXTENSION));
		}
		finally
		{
			Marshal.ReleaseComObject(reg);
		}
	}
	#endregion
}
