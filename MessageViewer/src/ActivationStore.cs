using System;
using System.IO;
using System.Runtime.InteropServices;

// Main class for supporting activation operations. 
// This class does not handle the dialog for the UI, nor server communication.

#region ActivationStore
/// <summary>
/// Holds the activation information that belongs to an activation file.
/// </summary>
[ComVisible(false)]
internal sealed class ActivationStore : IDisposable
{
	#region Fields
	bool _disposed = false;
	string _activationPath;
	QLM.ActivationInfo _activationInfo;
	#endregion Fields

	#region Lifecycle
	/// <summary>
	/// Creates the store for the given activation file and reads it when present.
	/// </summary>
	/// <param name="activationPath"></param>
	public ActivationStore(string activationPath)
	{
		_activationPath = activationPath;
		// A missing file is not an error; the store stays empty until GetActivationInfo creates a
		// fresh object.
		if (File.Exists(activationPath))
		{
			LoadActivationFile();
		}
	}

	~ActivationStore()
	{
		Dispose(false);
	}
	#endregion Lifecycle

	#region ActivationInfo
	/// <summary>
	/// Gets the QLM activation object, creating it on first use.
	/// </summary>
	/// <returns></returns>
	public QLM.ActivationInfo GetActivationInfo()
	{
		if (_activationInfo == null)
		{
			_activationInfo = new QLM.ActivationInfo();
		}
		return _activationInfo;
	}
	#endregion ActivationInfo

	#region IDisposable Members

	/// <summary>
	/// You can call Dispose, or let the garbage collector destroy you.
	/// </summary>
	public void Dispose()
	{
		// Dispose may be called repeatedly; only the first call releases anything.
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (_disposed)
		{
			return;
		}
		// The file is released only from an explicit Dispose, never from the finalizer.
		if (disposing)
		{
			ReleaseActivationFile();
		}
		_disposed = true;
	}

	#endregion IDisposable Members

	#region ActivationStore Private Methods
	private void LoadActivationFile()
	{
	}

	private void ReleaseActivationFile()
	{
	}
	#endregion ActivationStore Private Methods
}
#endregion ActivationStore
