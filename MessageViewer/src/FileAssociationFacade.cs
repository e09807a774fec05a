/*
 * Picks a file-association backend once, at construction, and forwards calls to it, reporting any
 * exception through Watcher.ShowError instead of letting it escape.
 */
using System;

using MessageViewer;
using MessageViewer.Helpers.FileAssociation;

internal sealed class FileAssociationFacade : IFileAssociation
{
	IFileAssociation m_fileAssociation;
	public FileAssociationFacade()
	{
		Version vistaOSVersion = new Version(6, 0);
		// Windows NT at version 6.0 or later uses VistaFileAssociation; any other platform or
		// older version uses the registry class.
		if ((PlatformID.Win32NT == Environment.OSVersion.Platform) && (Environment.OSVersion.Version >= vistaOSVersion))
		{
			m_fileAssociation = new VistaFileAssociation();
		}
		else
		{
			m_fileAssociation = new FileAssociationRegistry();
		}
	}

	#region IFileAssociation Implementation

	public bool IsAssociated(string exePath, string ext)
	{
		try
		{
			return m_fileAssociation.IsAssociated(exePath, ext);
		}
		catch (Exception exception)
		{
			Watcher.ShowError(exception);
		}
		// Reached only after an exception, so a failed lookup reads as not associated.
		return false;
	}
	public void SetAssociation(string exePath, string ext)
	{
		try
		{
			m_fileAssociation.SetAssociation(exePath, ext);
		}
		catch (Exception exception)
		{
			Watcher.ShowError(exception);
		}
	}
	#endregion

}
