// Stand-in for the web browser engine (a renderer) that Mono's System.Windows.Forms.WebBrowser loads
// when MONO_BROWSER_ENGINE=webkit: the assembly mono-webkit with the type Mono.WebKit.WebBrowser. A
// page is parsed with HtmlAgilityPack and shown in the control as its text (as the mshtml stand-in
// takes it), one block element a line, in a read-only box; each load raises the engine's load events.
// No layout and no scripts: there is no element under a point, and mouse and key events never fire.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HtmlAgilityPack;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		private readonly RichTextBox _box = new RichTextBox { ReadOnly = true, WordWrap = false, Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, BackColor = SystemColors.Window };
		private Document _document;

		/// <summary>Takes the WebBrowser control's window, which the page is shown in.</summary>
		public bool Load(IntPtr handle, int width, int height)
		{
			Control control = Control.FromHandle(handle);
			if (control != null) { control.Controls.Add(_box); }
			_document = new Document(this, string.Empty, "about:blank");
			return true;
		}

		/// <summary>Loads a page: LoadStarted, the new document, LoadCommited, LoadFinished.</summary>
		internal void Show(string html, string uri)
		{
			if (LoadStarted != null) { LoadStarted(this, new LoadStartedEventArgs(uri, string.Empty)); }
			_document = new Document(this, html, uri);
			_box.Text = _document.Body.InnerText;
			if (LoadCommited != null) { LoadCommited(this, new LoadCommitedEventArgs(uri)); }
			if (LoadFinished != null) { LoadFinished(this, new LoadFinishedEventArgs(uri)); }
		}

		/// <summary>The size the text takes in the box.</summary>
		internal Size Measure(string text)
		{
			return TextRenderer.MeasureText(text, _box.Font);
		}

		public IDocument Document { get { return _document; } }
		public INavigation Navigation { get { return this; } }
		public bool Initialized { get { return _document != null; } }
		public bool Offline { get; set; }
		/// <summary>
		/// Window is always null here, where a browser engine gives the page's window object.
		/// </summary>
		public IWindow Window { get { return null; } }

		public void Render(string html) { Show(html, "about:blank"); }
		public void Render(string html, string uri, string contentType) { Show(html, uri); }
		public void Render(byte[] data) { Show(Encoding.UTF8.GetString(data), "about:blank"); }

		/// <summary>file: URLs and about:blank load; there is no network.</summary>
		public void Go(string url)
		{
			Uri uri = new Uri(url);
			// Any other URL, such as http, loads nothing and raises no load events.
			if (uri.IsFile) { Show(File.ReadAllText(uri.LocalPath), uri.AbsoluteUri); }
			else if (uri.AbsoluteUri == "about:blank") { Show(string.Empty, uri.AbsoluteUri); }
		}

		public void Go(string url, LoadFlags flags) { Go(url); }
		/// <summary>
		/// No history is kept in this stub. Go by index, Back, Forward, Home, Reload and Stop do
		/// nothing, and CanGoBack, CanGoForward and HistoryCount stay false and zero whatever has
		/// been loaded, unlike a browser engine.
		/// </summary>
		public void Go(int index) { }
		public void Go(int index, bool relative) { }
		public bool Back() { return false; }
		public bool Forward() { return false; }
		public void Home() { }
		public void Reload() { }
		public void Reload(ReloadOption option) { }
		public void Stop() { }
		public bool CanGoBack { get { return false; } }
		public bool CanGoForward { get { return false; } }
		public int HistoryCount { get { return 0; } }

		public void Activate() { }
		public void Deactivate() { }
		public void ExecuteScript(string script) { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Resize(int width, int height) { }
		public void Shutdown() { }

		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event EventHandler Focus;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		public event LoadStartedEventHandler LoadStarted;
		public event NodeEventHandler MouseClick;
		public event NodeEventHandler MouseDoubleClick;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseUp;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event StatusChangedEventHandler StatusChanged;
	}

	/// <summary>A node of the page; what a renderer adds (events, tree edits) stays empty.</summary>
	public class Node : INode
	{
		public INode AppendChild(INode child) { return null; }
		public void AttachEventHandler(string eventName, Delegate handler) { }
		public void AttachEventHandler(string eventName, EventHandler handler) { }
		public void DetachEventHandler(string eventName, Delegate handler) { }
		public void DetachEventHandler(string eventName, EventHandler handler) { }
		public void FireEvent(string eventName) { }
		public INode InsertBefore(INode newChild, INode refChild) { return null; }
		public INode RemoveChild(INode child) { return null; }
		public INode ReplaceChild(INode newChild, INode oldChild) { return null; }
		public IntPtr AccessibleObject { get { return IntPtr.Zero; } }
		public IAttributeCollection Attributes { get { return null; } }
		public INodeList ChildNodes { get { return null; } }
		public INode FirstChild { get { return null; } }
		public INode LastChild { get { return null; } }
		public string LocalName { get { return string.Empty; } }
		public INode Next { get { return null; } }
		public IDocument Owner { get { return null; } }
		public INode Parent { get { return null; } }
		public INode Previous { get { return null; } }
		public NodeType Type { get { return NodeType.Element; } }
		public string Value { get; set; }

		public event NodeEventHandler Click;
		public event NodeEventHandler DoubleClick;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseOver;
		public event NodeEventHandler MouseUp;
		public event NodeEventHandler OnBlur;
		public event NodeEventHandler OnFocus;
	}

	/// <summary>The loaded page. Markup without an html or a body tag is all document and body.</summary>
	public class Document : Node, IDocument
	{
		internal Document(WebBrowser browser, string html, string url)
		{
			Url = url;
			HtmlAgilityPack.HtmlDocument parsed = new HtmlAgilityPack.HtmlDocument();
			parsed.LoadHtml(html);
			HtmlNode root = parsed.DocumentNode.SelectSingleNode("/html") ?? parsed.DocumentNode;
			DocumentElement = new Element(browser, root);
			Body = new Element(browser, parsed.DocumentNode.SelectSingleNode("//body") ?? root);
		}

		public IElement DocumentElement { get; private set; }
		public IElement Body { get; private set; }
		public string Url { get; private set; }
		public IElement GetElement(int x, int y) { return null; }

		public IAttribute CreateAttribute(string name) { return null; }
		public IElement CreateElement(string tagName) { return null; }
		/// <summary>
		/// GetElementById and GetElementsByTagName give null even when the markup holds a match,
		/// where a DOM finds the elements.
		/// </summary>
		public IElement GetElementById(string id) { return null; }
		public IElementCollection GetElementsByTagName(string id) { return null; }
		public string InvokeScript(string script) { return string.Empty; }
		public void Write(string text) { }
		public IElement Active { get { return null; } }
		public string ActiveLinkColor { get; set; }
		public IElementCollection Anchors { get { return null; } }
		public IElementCollection Applets { get { return null; } }
		public string BackColor { get; set; }
		public string Background { get; set; }
		public string Charset { get; set; }
		public string Cookie { get; set; }
		public IDocumentType DocType { get { return null; } }
		public string Domain { get { return string.Empty; } }
		public string ForeColor { get; set; }
		public IElementCollection Forms { get { return null; } }
		public IElementCollection Images { get { return null; } }
		public IDOMImplementation Implementation { get { return null; } }
		public string LinkColor { get; set; }
		public IElementCollection Links { get { return null; } }
		public IStylesheetList Stylesheets { get { return null; } }
		/// <summary>
		/// Title is never taken from the page's title tag, so it stays null until set, unlike a
		/// browser engine.
		/// </summary>
		public string Title { get; set; }
		public string VisitedLinkColor { get; set; }
		public IWindow Window { get { return null; } }

		public event EventHandler LoadStopped;
	}

	/// <summary>An element of the page: its markup, its text, and the size the text takes.</summary>
	public class Element : Node, IElement
	{
		private readonly WebBrowser _browser;
		private readonly HtmlNode _node;

		internal Element(WebBrowser browser, HtmlNode node)
		{
			_browser = browser;
			_node = node;
		}

		/// <summary>Setting the document element's markup loads it as a new page, as DocumentText does.</summary>
		public string OuterHTML
		{
			get { return _node.OuterHtml; }
			set
			{
				// Setting the markup of any other element is ignored here, while a DOM replaces
				// that element.
				if (_node.ParentNode == null || _node.Name == "html") { _browser.Show(value, "about:blank"); }
			}
		}

		public string InnerHTML
		{
			get { return _node.InnerHtml; }
			// Setting InnerHTML, InnerText or OuterText changes nothing in this stub, where a DOM
			// replaces the element's content.
			set { }
		}

		public string InnerText
		{
			get { return Regex.Replace(new mshtml.HTMLElement(_node).outerText, "(\r\n)+", "\r\n"); }
			set { }
		}

		public string OuterText
		{
			get { return InnerText; }
			set { }
		}

		public int ScrollWidth { get { return _browser.Measure(InnerText).Width; } }
		public int ScrollHeight { get { return _browser.Measure(InnerText).Height; } }
		public string TagName { get { return _node.Name.ToUpperInvariant(); } }
		public string GetAttribute(string name) { return _node.GetAttributeValue(name, string.Empty); }
		/// <summary>
		/// HasAttribute is always false here, even for an attribute that GetAttribute finds, and
		/// SetAttribute does nothing. A DOM reports and sets the attribute.
		/// </summary>
		public bool HasAttribute(string name) { return false; }
		public void SetAttribute(string name, string value) { }

		public IElement AppendChild(IElement child) { return null; }
		public void Blur() { }
		public void Focus() { }
		public IElementCollection GetElementsByTagName(string id) { return null; }
		public void ScrollIntoView(bool alignWithTop) { }
		public IElementCollection All { get { return null; } }
		public IElementCollection Children { get { return null; } }
		public int ClientHeight { get { return 0; } }
		public int ClientWidth { get { return 0; } }
		public Stream ContentStream { get { return null; } }
		public bool Disabled { get; set; }
		public int OffsetHeight { get { return 0; } }
		public int OffsetLeft { get { return 0; } }
		public IElement OffsetParent { get { return null; } }
		public int OffsetTop { get { return 0; } }
		public int OffsetWidth { get { return 0; } }
		public int ScrollLeft { get; set; }
		public int ScrollTop { get; set; }
		public string Style { get; set; }
		public int TabIndex { get; set; }
	}
}
