using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Callback signature for HTML viewer navigation, receiving the target Url.
	/// </summary>
	public delegate void HTMLViewerNavigatingHandler(object sender, Uri Url);

	public delegate void HTMLViewerDragAndDropHandler(object sender, HtmlElement ActiveElement);

	/// <summary>
	/// Shows an HTML string in a WebBrowser and hands the document's click, context menu and
	/// drag gestures on to its owner. Where no browser engine loads the page the document stays
	/// null: the events never fire and PreferSize is empty.
	/// </summary>
	public class HTMLViewer : UserControl
	{
		private WebBrowser _browser;
		private HtmlDocument _document = null;
		private DocHostUiHandler _uiHandler = new DocHostUiHandler();
		private bool _allowNavigate = true;
		private bool _deploying = false;
		private HtmlElement _dragElement = null;
		private Point _dragStart;

		public event EventHandler DeployCompleted;
		public new event HtmlElementEventHandler Click;
		public event HtmlElementEventHandler ContextMenuShowing;
		public event HTMLViewerDragAndDropHandler DragAndDropBegin;

		public HTMLViewer()
		{
			_browser = new WebBrowser();
			_browser.Dock = DockStyle.Fill;
			_browser.AllowWebBrowserDrop = false;
			_browser.IsWebBrowserContextMenuEnabled = false;
			_browser.ScriptErrorsSuppressed = true;
			_browser.Navigating += _browser_Navigating;
			_browser.DocumentCompleted += _browser_DocumentCompleted;
			Controls.Add(_browser);
		}

		/// <summary>
		/// When false, only the pages given to Deploy and Clear are loaded; links are not followed.
		/// </summary>
		public bool AllowNavigate
		{
			get { return _allowNavigate; }
			set { _allowNavigate = value; }
		}

		public WebBrowser WebBrowser
		{
			get { return _browser; }
		}

		/// <summary>
		/// Size of the loaded page including the browser's margins; empty while no page is loaded.
		/// </summary>
		public Size PreferSize
		{
			get
			{
				HtmlDocument doc = _browser.Document;
				if (doc == null || doc.Body == null) { return Size.Empty; }
				Rectangle r = doc.Body.ScrollRectangle;
				return new Size(r.Width + _browser.Margin.Horizontal, r.Height + _browser.Margin.Vertical);
			}
		}

		public void Deploy(string html)
		{
			_deploying = true;
			_browser.DocumentText = html;
		}

		public void Clear()
		{
			Deploy(string.Empty);
		}

		/// <summary>
		/// The element under a point in the document's client coordinates, or null.
		/// </summary>
		public HtmlElement GetHtmlElementByPoint(Point p)
		{
			HtmlDocument doc = _browser.Document;
			if (doc == null) { return null; }
			return doc.GetElementFromPoint(p);
		}

		private void _browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// DocumentText loads through about:blank; that load is ours, any other is a link.
			if (!_allowNavigate && !(_deploying && e.Url.ToString() == "about:blank"))
			{
				e.Cancel = true;
			}
		}

		private void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			_deploying = false;
			HtmlDocument doc = _browser.Document;
			if (_document != null)
			{
				_document.Click -= _document_Click;
				_document.ContextMenuShowing -= _document_ContextMenuShowing;
				_document.MouseDown -= _document_MouseDown;
				_document.MouseMove -= _document_MouseMove;
				_document.MouseUp -= _document_MouseUp;
			}
			_document = doc;
			if (doc != null)
			{
				// Mono's HtmlDocument hands out no mshtml document: it throws NotSupportedException.
				DocHostInterop.ICustomDoc customDoc = null;
				try { customDoc = doc.DomDocument as DocHostInterop.ICustomDoc; }
				catch (NotSupportedException) { }
				if (customDoc != null) { customDoc.SetUIHandler(_uiHandler); }
				doc.Click += _document_Click;
				doc.ContextMenuShowing += _document_ContextMenuShowing;
				doc.MouseDown += _document_MouseDown;
				doc.MouseMove += _document_MouseMove;
				doc.MouseUp += _document_MouseUp;
			}
			if (DeployCompleted != null) { DeployCompleted(this, EventArgs.Empty); }
		}

		private void _document_Click(object sender, HtmlElementEventArgs e)
		{
			if (Click != null) { Click(this, e); }
		}

		private void _document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
		{
			if (ContextMenuShowing != null) { ContextMenuShowing(this, e); }
		}

		private void _document_MouseDown(object sender, HtmlElementEventArgs e)
		{
			_dragElement = null;
			if (e.MouseButtonsPressed == MouseButtons.Left)
			{
				_dragElement = GetHtmlElementByPoint(e.ClientMousePosition);
				_dragStart = e.ClientMousePosition;
			}
		}

		private void _document_MouseMove(object sender, HtmlElementEventArgs e)
		{
			if (_dragElement == null || e.MouseButtonsPressed != MouseButtons.Left) { return; }
			Size d = SystemInformation.DragSize;
			if (Math.Abs(e.ClientMousePosition.X - _dragStart.X) > d.Width / 2 ||
				Math.Abs(e.ClientMousePosition.Y - _dragStart.Y) > d.Height / 2)
			{
				// One drag per press.
				HtmlElement el = _dragElement;
				_dragElement = null;
				if (DragAndDropBegin != null) { DragAndDropBegin(this, el); }
			}
		}

		private void _document_MouseUp(object sender, HtmlElementEventArgs e)
		{
			_dragElement = null;
		}
	}
}
