/*
 * Holds a downloaded and an available version plus a release date and download link, all set only
 * in a constructor and read back through getters.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
sealed class VersionInfo
{
	Version moDownloaded;
	Version moAvailable;
	string msDateReleased;
	string msDownloadURL;
	/// <summary>
	/// Downloaded and available versions are both the current version, so they compare equal, and
	/// both strings are empty.
	/// </summary>
	public VersionInfo(Version currentVersion)
	{
		moDownloaded = currentVersion;
		moAvailable = currentVersion;
		msDateReleased = string.Empty;
		msDownloadURL = string.Empty;
	}
	public VersionInfo(Version dateFileVersion, Version availableVersion, string dateReleased, string downloadURL)
	{
		moDownloaded = dateFileVersion;
		moAvailable = availableVersion;
		msDateReleased = dateReleased;
		msDownloadURL = downloadURL;
	}
	public Version GetDownloadedVersion()
	{
		return moDownloaded;
	}
	public Version GetAvailableVersion()
	{
		return moAvailable;
	}
	public string GetDateReleased()
	{
		return msDateReleased;
	}
	public string GetDownloadURL()
	{
		return msDownloadURL;
	}
}
