using System;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Callback signature for HTML viewer navigation, receiving the target Url.
	/// </summary>
	public delegate void HTMLViewerNavigatingHandler(object sender, Uri Url);

	public delegate void HTMLViewerDragAndDropHandler(object sender, HtmlElement ActiveElement);
}
