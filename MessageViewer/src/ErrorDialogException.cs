using System;
using MessageViewer;

// Custom exception type for errors shown in a dialog.

#region ErrorDialogException
/// <summary>
/// Custom exception type that carries the caption used when the error is shown.
/// </summary>
internal sealed class ErrorDialogException : Exception
{
	/// <summary>
	/// Stays at the default caption unless a caption-taking constructor replaces it.
	/// </summary>
	string _sCaption = Localizer.DefaultErrorCaption;

	#region Constructors
	/// <summary>
	/// A normal stack trace wrapper
	/// </summary>
	/// <param name="ex"></param>
	public ErrorDialogException(Exception ex)
		: base(ex.Message, ex)
	{
	}

	/// <summary>
	/// Constructs a wrapping exception to show a caption on an error message
	/// </summary>
	/// <param name="sCaption"></param>
	/// <param name="ex"></param>
	public ErrorDialogException(string sCaption, Exception ex)
		: base(ex.Message, ex)
	{
		_sCaption = sCaption;
	}

	/// <summary>
	/// Constructs a generic app exception
	/// </summary>
	/// <param name="sMessage"></param>
	public ErrorDialogException(string sMessage)
		: base(sMessage)
	{
	}

	/// <summary>
	/// Constructs a custom message with a caption
	/// </summary>
	/// <param name="sCaption"></param>
	/// <param name="sMessage"></param>
	public ErrorDialogException(string sCaption, string sMessage)
		: base(sMessage)
	{
		_sCaption = sCaption;
	}
	#endregion

	#region Caption
	/// <summary>
	/// Gets the caption
	/// </summary>
	/// <returns></returns>
	public string GetCaption()
	{
		return _sCaption;
	}
	#endregion Caption

	#region ShowError
	/// <summary>
	/// Displays a generic error
	/// </summary>
	public void ShowError()
	{
		// In the wrapping constructors, Message is the inner exception's message.
		Watcher.ShowError(_sCaption, this.Message);
	}
	#endregion ShowError
}
#endregion ErrorDialogException
