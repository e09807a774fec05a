/*
 * Renders a mail item's header (subject, sender, time, To and Cc recipients and a clickable
 * attachment list) as HTML in an embedded HTML viewer, and lets the user open, drag out or save
 * the attachments listed there. Deploy builds the HTML from a localized template by filling
 * placeholders, and remembers the mail so the attachment actions can reach it. Each listed
 * attachment sits in a div whose id carries its index in the mail's attachment collection. Clicks,
 * drag starts and context-menu requests read that index back from the element under the pointer
 * into a shared active-attachment field. The open and save handlers then act on that field, so the
 * index must be set before any of them runs. A static overload builds a simpler, non-interactive
 * header from a mail item alone.
 */
namespace MessageViewer.GUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using MVCOM;

    using Zaltenor.Mail;

    using MessageViewer.Helpers;

    public class MessageHeaderControl: XtraUserControl
    {
        /// <summary>
        /// Mail shown by the last Deploy; null before the first Deploy and after Clear. The
        /// attachment actions read it through the MailItem property.
        /// </summary>
        private MailItem _mail;
        /// <summary>
        /// Index into the current mail's attachment collection, set by _SetActiveAttachment and
        /// read by the open, save and drag handlers; -1 when the last hit test found no attachment
        /// div.
        /// </summary>
        private int _active_attachment;
        /// <summary>
        /// Lazily filled temp folder that holds the cached attachment icon files; see _IconFolder.
        /// </summary>
        private string _iconfolder;
        /// <summary>
        /// Backs IncludedAttachments; when false, Deploy leaves the attachment placeholder empty.
        /// </summary>
        private bool _with_attachments = true;

        #region Constructor and disposer
        
        public MessageHeaderControl()
        {
            InitializeComponent();
            
            htmlViewer.ContextMenuShowing += htmlViewer_ContextMenuShowing;
            htmlViewer.Click += htmlViewer_Click;
            htmlViewer.DragAndDropBegin += htmlViewer_DragAndDropBegin;
        }

        #endregion

        /// <summary>
        /// Image extensions, all lower case because they are compared against a lower-cased
        /// extension, that the static _PrepareHtml treats as inline OLE images and leaves out of
        /// its attachment list.
        /// </summary>
        static string[] _embedded_extensions_reg = {".gif", ".jpg", ".bmp", ".jpeg", ".png"};
        static List<string> _embedded_extensions = new List<string>(_embedded_extensions_reg);

        /// <summary>
        /// Builds the header HTML for the mail and hands it to the viewer. The sender text comes
        /// from GetFrom rather than mail.From, so the sent-representing properties are preferred.
        /// The mail is stored only after the viewer has the HTML, so the attachment handlers act on
        /// the mail whose list is shown.
        /// </summary>
        public void Deploy(MailItem mail)
        {
            string attTable = string.Empty;
            // An empty table string makes _PrepareHtml replace [DAT] with nothing, so the
            // attachment row disappears from the template.
            if(IncludedAttachments)
                attTable = _PrepareAttachmentsHtml(mail);

            string recipTo = _PrepareRecipientsList(mail.To);
            string recipCc = _PrepareRecipientsList(mail.CC);

            string from = GetFrom(mail); 

            string html = _PrepareHtml(
                mail.Subject,
                from,
                mail.SubmitTime,
                recipTo,
                recipCc,
                attTable);
            htmlViewer.Deploy(html);
            _mail = mail;
        }

        /// <summary>
        /// Calls ReleaseComObject until the returned reference count reaches zero, so the runtime
        /// wrapper lets go of the COM object at once. Objects that are not COM objects return
        /// without any call.
        /// </summary>
        private static void ReleaseComObjectAllRef(object o)
        {
            int res;
            if (!System.Runtime.InteropServices.Marshal.IsComObject(o)) return;
            do
            {
                res = System.Runtime.InteropServices.Marshal.ReleaseComObject(o);

            } while (res > 0);
        }

        /// <summary>
        /// Builds the sender display string from header properties. Each of name, address and
        /// address type first tries the sent-representing tag and falls back to the sender tag.
        /// Each property object is released as soon as its value is read.
        /// </summary>
        private string GetFrom(MailItem mail)
        {
            string from = string.Empty;
            string fromName = string.Empty;

            IMailProperty prop = null;

            MailProperties headerProps = mail.HeaderProperties;
            prop = headerProps.ItemByTag(PropTags.PR_SENT_REPRESENTING_NAME_W);
            if(prop == null)
            {
                prop = headerProps.ItemByTag(PropTags.PR_SENDER_NAME_W);
            }
            if (prop != null)
            {
                fromName = prop.Value;
                ReleaseComObjectAllRef(prop);
                prop = null;
            }

            string fromAddress = string.Empty;
            prop = headerProps.ItemByTag(PropTags.PR_SENT_REPRESENTING_EMAIL_ADDRESS_W);
            if (prop == null)
            {
                prop = headerProps.ItemByTag(PropTags.PR_SENDER_EMAIL_ADDRESS_W);
            }
            if (prop != null)
            {
                fromAddress = prop.Value;
                ReleaseComObjectAllRef(prop);
                prop = null;
            }

            // The address type stays SMTP when neither address-type property exists. Any other
            // value, compared case-insensitively against "SMTP", becomes Exchange: for example
            // "EX" gives Exchange and "smtp" stays SMTP.
            MailAddressType addressType = MailAddressType.SMTP;
            prop = headerProps.ItemByTag(PropTags.PR_SENT_REPRESENTING_ADDRTYPE_W);
            if (prop == null)
            {
                prop = headerProps.ItemByTag(PropTags.PR_SENDER_ADDRTYPE_W);
            }
            if (prop != null)
            {
                string t = prop.Value;
                if (!t.Equals("SMTP", StringComparison.CurrentCultureIgnoreCase))
                {
                    addressType = MailAddressType.Exchange;
                }
                ReleaseComObjectAllRef(prop);
                prop = null;
            }
            MailAddress f = new MailAddress(
                fromName,
                fromAddress,
                addressType);

            from = f.ToString();
            // The property collection is released only after every lookup is done, because all
            // three lookups go through it.
            ReleaseComObjectAllRef(headerProps);
            headerProps = null;

            return from;
        }

        /// <summary>
        /// Static variant that needs no control instance. It lists attachments without icons and
        /// without attdiv ids, so the rows are not clickable, and it uses mail.From directly
        /// instead of GetFrom.
        /// </summary>
        internal static string _PrepareHtml(MailItem mail)
        {
            string attTable = string.Empty;

            if(mail.HasAttachments)
            {
                int num = 0;

                attTable =
                    "<table style='width: 100%; font-size: 8pt; font-family: MS Sans Serif'><tr><td width='50' valign='top'>Attachments:</td><td valign='top'><table width = '100%' border = '0'>";

                for (int i = 0; i < mail.Attachments.Count; i++)
                {
                    // The spacer row is added for every index after the first, including indexes
                    // whose attachment is then skipped.
                    if (i != 0)
                        attTable += "<tr height='2'><td></td></tr>";

                    AttachmentItem att = mail.Attachments[i];
                    string name = Mail.GetAttachmentName(mail, i);

                    try
                    {
                        // Only OLE attachments whose lower-cased extension is in
                        // _embedded_extensions are skipped. For example, "Logo.PNG" becomes ".png"
                        // and is skipped, while a ".pdf" OLE attachment is listed. If reading the
                        // type throws, the empty catch lets the attachment be listed anyway.
                        AttachmentType t = (AttachmentType)att.Type;
                        if (t == AttachmentType.amOle)
                        {
                            string ext = Path.GetExtension(name).ToLower();
                            if (!string.IsNullOrEmpty(ext))
                            {
                                if (_embedded_extensions.Contains(ext))
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    attTable += "<tr><td>" + _PrepareToHtmlTags(name) + "</td></tr>";
                    num++;
                }

                attTable += "</table></td></tr></table>";
                // When every attachment was skipped, the whole table is dropped so no empty
                // "Attachments:" label appears.
                if (num == 0)
                {
                    attTable = string.Empty;
                }
            }

            string recipTo = _PrepareRecipientsList(mail.To);
            string recipCc = _PrepareRecipientsList(mail.CC);

            return _PrepareHtml(
                mail.Subject, 
                mail.From,
                mail.SubmitTime,
                recipTo,
                recipCc,
                attTable);
        }

        /// <summary>
        /// Empties the viewer and forgets the mail, so MailItem returns null afterwards.
        /// </summary>
        public void Clear()
        {
            htmlViewer.Clear();
            _mail = null;
        }

        #region Properties

        public HTMLViewer HTMLViewer
        {
            get
            {
                return htmlViewer;
            }
        }

        public MailItem MailItem
        {
            get
            {
                return _mail;
            }
        }

        /// <summary>
        /// Read by Deploy to decide whether an attachment table is built at all.
        /// </summary>
        public bool IncludedAttachments
        {
            get
            {
                return _with_attachments;
            }
            set
            {
                _with_attachments = value;
            }
        }

        /// <summary>
        /// Loaded anew on every access. Its text must contain the [SUB], [FROM], [TIM], [DTO],
        /// [DCC] and [DAT] placeholders that _PrepareHtml replaces.
        /// </summary>
        private static string _HtmlTemplate
        {
            get
            {
                return LocalizedResources.GetHtmlTemplate();
            }
        }

        #endregion

        /// <summary>
        /// Replaces the characters &lt;, &gt; and the double quote with character references so
        /// that mail text cannot open tags or end attribute values in the header HTML.
        /// </summary>
        private static string _PrepareToHtmlTags(string src)
        {
            src = src.Replace("<", "&#060");
            src = src.Replace(">", "&#062");
            src = src.Replace("\"", "&quot");
            return src;
        }
            
        /// <summary>
        /// Returns one table row with the label and the escaped recipient list. It returns an empty
        /// string when there are no recipients, so the template's To or Cc slot vanishes.
        /// </summary>
        internal static string _WrapRecipientRow(string field, string recip)
        {
            if (string.IsNullOrEmpty(recip))
                return string.Empty;

            string wrap = "<tr><td width='50' valign='top'><font color='black'>";
            wrap += field;
            wrap += "</font></td><td valign='top'>";
            wrap += _PrepareToHtmlTags(recip);
            wrap += "</td></tr>";

            return wrap;
        }

        /// <summary>
        /// Fills the template placeholders. Every value is escaped except the time, which
        /// Mail.LocalDateTime formats, and att, which is already HTML and is inserted as it stands.
        /// </summary>
        internal static string _PrepareHtml(string subject, string from, string time, string to, string cc, string att)
        {
            string html = _HtmlTemplate;

            string htmlSubject = string.Empty;
            // A null or empty subject is shown as the localized no-subject text in angle brackets,
            // highlighted in yellow.
            if (!string.IsNullOrEmpty(subject))
            {
                htmlSubject = _PrepareToHtmlTags(subject);
            }
            else
            {
                htmlSubject += "<font style='background:yellow;color:blue'>&lt";
                htmlSubject += _PrepareToHtmlTags(Localizer.TextMailNoSubject);
                htmlSubject += "&gt</font>";
            }

            html = html.Replace("[SUB]", htmlSubject);
            html = html.Replace("[FROM]", _PrepareToHtmlTags(from));
            html = html.Replace("[TIM]", Mail.LocalDateTime(time));
            html = html.Replace("[DTO]", _WrapRecipientRow("To:", to));
            html = html.Replace("[DCC]", _WrapRecipientRow("Cc:", cc));
            html = html.Replace("[DAT]", att);
            return html;
        }

        /// <summary>
        /// Builds the interactive attachment table for Deploy. Each shown row is a div with id
        /// "attdiv" plus the attachment's index in mail.Attachments, not its row number, so skipped
        /// attachments never shift the index that _SetActiveAttachment reads back. Returns an empty
        /// string when no row was added.
        /// </summary>
        private string _PrepareAttachmentsHtml(MailItem mail)
        {
            string html = string.Empty;
            int rcount = 0;
            if (IncludedAttachments)
            {
                html =
                    "<table style='width: 100%; font-size: 8pt; font-family: MS Sans Serif'><tr><td width='50' valign='top'>Attachments:</td><td valign='top'><table width = '100%' border = '0'>";

                for (int i = 0; i < mail.Attachments.Count; i++)
                {
                    if (i != 0)
                        html += "<tr height='2'><td></td></tr>";

                    AttachmentItem att = mail.Attachments[i];
                    // The body type is read again for every attachment because the inline check
                    // below needs it.
                    BodyType bodytype = (BodyType) mail.GetProperBodyType();

                    string name = Mail.GetAttachmentName(mail, i);

                    try
                    {
                        AttachmentType t = (AttachmentType)att.Type;
                        // OLE and embedded-message attachments are left out when the HTML body
                        // mentions their content id, because the body view already shows them
                        // inline. An attachment with no content id stays listed. If the check
                        // throws, the empty catch lets the attachment be listed.
                        if (t == AttachmentType.amOle || t == AttachmentType.amEmbeddedMessage)
                        {
                            if (bodytype == BodyType.btHTML)
                            {
                                string bodyhtml = mail.GetBody(bodytype);
                                string cid = att.CID;
                                if (!string.IsNullOrEmpty(cid) && bodyhtml.Contains(cid))
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    
                    // May be null when no icon file could be made, in which case the row is shown
                    // without an image.
                    string icon = _GetAssocIconFile(Mail.GetAttachmentFileName(mail, i));

                    // By-reference attachments never get a row and do not count toward rcount.
                    if (att.Type != (int)AttachmentType.amByReference)
                    {
                        html += "<tr><td>";
                        // The hover script only underlines and recolours the row. Opening is
                        // handled by the control's Click handler, not by the HTML.
                        html = html + "<div id='attdiv" + i + "' onmouseover='document.attdiv" + i + ".style.textDecoration=\"underline\";this.style.cursor = \"hand\";this.style.color=\"blue\";' onmouseout='this.style.textDecoration=\"none\";this.style.color=\"black\";'>";
                        if (icon != null)
                            html += "<img src='" + System.Net.WebUtility.HtmlEncode(icon) + "' style='margin-right: 3px'/>";
                        html += _PrepareToHtmlTags(name);
                        html += "</div></td></tr>";
                        rcount++;
                    }
                }

                html += "</table></td></tr></table>";
            }

            // Also covers IncludedAttachments being false, since rcount is then still zero.
            if (rcount == 0)
            {
                html = string.Empty;
            }

            return html;
        }

        /// <summary>
        /// Joins each recipient's ToString with "; ". Two recipients A and B give "A; B", and an
        /// empty collection gives an empty string.
        /// </summary>
        private static string _PrepareRecipientsList(Recipients recs)
        {
            string str = string.Empty;
            foreach(RecipientItem ri in recs)
            {
                if (str.Length != 0)
                    str += "; ";

                str += ri.ToString();
            }
            return str;
        }

        #region Events

        /// <summary>
        /// Hit-tests the viewer at the given point and records the attachment index of the element
        /// found there, if any.
        /// </summary>
        bool _DetermineAttIndexByPoint(System.Drawing.Point p)
        {
            HtmlElement el = htmlViewer.GetHtmlElementByPoint(p);
            return _SetActiveAttachment(el);
        }

        /// <summary>
        /// Resets the active index to -1 first, so a miss never leaves a stale index from an
        /// earlier hit. An element counts as an attachment only when its id starts with "attdiv".
        /// </summary>
        bool _SetActiveAttachment(HtmlElement element)
        {
            _active_attachment = -1;
            bool found = false;
            if (element != null && element.Id != null && (element.Id != string.Empty))
            {
                Regex idPattern = new Regex("^attdiv.*$");
                Match idMatch = idPattern.Match(element.Id);
                if (idMatch.Success)
                {
                    // The index is taken from the first run of digits in the element's outer HTML.
                    // For a div rendered as <div id=attdiv3 ...> that run is "3", which sets
                    // _active_attachment to 3.
                    Regex indexPattern = new Regex("(\\d+)");
                    string outerHtml = element.OuterHtml;
                    Match indexMatch = indexPattern.Match(outerHtml);
                    if (indexMatch.Success)
                    {
                        string indexText = indexMatch.Groups[1].Value;
                        _active_attachment = int.Parse(indexText);
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Starting a drag on an attachment row saves that attachment into the temp folder and
        /// offers the saved path as a file drop with copy effect.
        /// </summary>
        void htmlViewer_DragAndDropBegin(object sender, HtmlElement activeelement)
        {
            if (activeelement != null)
            {
                if (_SetActiveAttachment(activeelement))
                {
                    if (_CheckAttachmentOpen())
                    {
                        string folder = TempFolder.GetTempFolder();
                        string path = Mail.SaveAttachment(MailItem, _active_attachment, folder);
                        string[] filenames = new string[] { path };

                        DoDragDrop(new DataObject(DataFormats.FileDrop, filenames), DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// The menu is shown only when the pointer is over an attachment row. "Open with" is
        /// disabled for names that Exec.IsExecFileName accepts. When the index is outside the
        /// attachment collection, the item keeps its previous enabled state.
        /// </summary>
        private void htmlViewer_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            if (_DetermineAttIndexByPoint(e.MousePosition))
            {
                if (_active_attachment < MailItem.Attachments.Count)
                {
                    AttachmentItem item = MailItem.Attachments[_active_attachment];
                    openWithToolStripMenuItem.Enabled = !Exec.IsExecFileName(item.FileName);
                }
                contextMenuStrip1.Show(htmlViewer.WebBrowser, e.MousePosition);
            }
        }

        /// <summary>
        /// Saves the active attachment to the temp folder and opens it. A Win32Exception with
        /// native error code 0x483 falls back to _OpenWith, and any other Win32 error shows a
        /// "can't open" message. Because the catch clauses run in order, ErrorDialogException shows
        /// its own dialog and any other exception shows the crash report.
        /// </summary>
        private void _Open()
        {
            try
            {
                if (_CheckAttachmentOpen())
                {
                    string folder = TempFolder.GetTempFolder();
                    string path = Mail.SaveAttachment(this.MailItem, this._active_attachment, folder);
                    Exec.Open(path);
                }
            }
            catch (Win32Exception e)
            {
                if (0x483 == e.NativeErrorCode)
                {
                    _OpenWith();
                }
                else
                {
                    Watcher.ShowError(Localizer.ErrCantOpenAttachment, e.Message);
                }
            }
            catch(ErrorDialogException ex)
            {
                ex.ShowError();
            }
            catch (Exception e1)
            {
                Watcher.ShowCrash(e1);
            }
        }

        /// <summary>
        /// Same save-to-temp step as _Open, but hands the file to Exec.OpenWith. Any Win32 failure
        /// here is reported directly, with no further fallback.
        /// </summary>
        private void _OpenWith()
        {
            try
            {
                if (_CheckAttachmentOpen())
                {
                    string folder = TempFolder.GetTempFolder();
                    string path = Mail.SaveAttachment(this.MailItem, this._active_attachment, folder);
                    Exec.OpenWith(path);
                }
            }
            catch (Win32Exception e)
            {
                Watcher.ShowError(Localizer.ErrCantOpenAttachment, e.Message);
            }
            catch (ErrorDialogException ex)
            {
                ex.ShowError();
            }
            catch (Exception e1)
            {
                Watcher.ShowCrash(e1);
            }
        }

        private bool _CheckAttachmentOpen()
        {
            return true;
        }

        /// <summary>
        /// Clicking an attachment row opens it at once; clicks elsewhere do nothing.
        /// </summary>
        private void htmlViewer_Click(object sender, HtmlElementEventArgs e)
        {
            if (_DetermineAttIndexByPoint(e.MousePosition))
            {
                _Open();
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _Open();
        }

        private void openWithToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _OpenWith();
        }

        /// <summary>
        /// Saves the active attachment into a folder the user picks. The dialog starts at the last
        /// folder used, and a confirmed choice is stored back in Context.LastFolderToSave.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CheckAttachmentOpen())
                {
                    FolderBrowserDialog d = new FolderBrowserDialog();
                    d.SelectedPath = Context.LastFolderToSave;
                    if (System.Windows.Forms.DialogResult.OK == d.ShowDialog())
                    {
                        Context.LastFolderToSave = d.SelectedPath;
                        Mail.SaveAttachment(this.MailItem, this._active_attachment, d.SelectedPath);
                    }
                }
            }
            catch(ErrorDialogException ex)
            {
                ex.ShowError();
            }
            catch (Exception e1)
            {
                Watcher.ShowCrash(e1);
            }
        }

        /// <summary>
        /// Offers the attachment's own file name in a save dialog. On OK, the chosen file's
        /// directory becomes the new last folder and the attachment is written to the chosen path.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CheckAttachmentOpen())
                {
                    SaveFileDialog d = new SaveFileDialog();
                    d.InitialDirectory = Context.LastFolderToSave;
                    d.FileName = Mail.GetAttachmentFileName(MailItem, _active_attachment);
                    
                    if (System.Windows.Forms.DialogResult.OK == d.ShowDialog(this))
                    {
                        Context.LastFolderToSave = Path.GetDirectoryName(d.FileName);
                        Mail.SaveAttachmentWithPath(MailItem, _active_attachment, d.FileName, false);
                    }
                }
            }
            catch(ErrorDialogException ex)
            {
                ex.ShowError();
            }
            catch (Exception e1)
            {
                Watcher.ShowCrash(e1);
            }
        }

        /// <summary>
        /// Creates the icon folder on first access. If that fails, the crash dialog is shown and
        /// the field stays null, so the next access tries again.
        /// </summary>
        private string _IconFolder
        {
            get
            {
                if (_iconfolder == null)
                {
                    try
                    {
                        _iconfolder = TempFolder.GetTempFolder();
                    }
                    catch(Exception e)
                    {
                        Watcher.ShowCrash(e);
                    }
                }

                return _iconfolder;
            }
        }
        /// <summary>
        /// Returns the path of a GIF icon for the file's extension, cached in the icon folder as
        /// the extension without its dot plus ".gif". For example, "report.pdf" maps to "pdf.gif"
        /// and is created only when that file is missing. Any failure, including a null icon folder
        /// making Path.Combine throw, returns null so the row is shown without an icon.
        /// </summary>
        private string _GetAssocIconFile(string filename)
        {
            string path = null;
            try
            {
                string ext = Path.GetExtension(filename);
                path = Path.Combine(_IconFolder, ext.TrimStart('.') + ".gif");

                if (!File.Exists(path))
                {
                    FileIcon.Save(ext, path, LocalizedResources.GetAttachedDocuments());
                }

            }
            catch
            {
                path = null;
            }

            return path;
        }


        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private HTMLViewer htmlViewer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openWithToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        /// <summary>
        /// Disposes the designer-created components container along with the control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the attachment context menu (Open, Open with, Save to folder, Save as) and fills
        /// the control with the HTML viewer. AllowNavigate is false, so clicks on the page stay
        /// with this control's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htmlViewer = new MessageViewer.GUI.HTMLViewer();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.openWithToolStripMenuItem,
            this.toolStripMenuItem2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(149, 98);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // openWithToolStripMenuItem
            // 
            this.openWithToolStripMenuItem.Name = "openWithToolStripMenuItem";
            this.openWithToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.openWithToolStripMenuItem.Text = "Open with...";
            this.openWithToolStripMenuItem.Click += new System.EventHandler(this.openWithToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(145, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.saveToolStripMenuItem.Text = "Save to folder...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.saveAsToolStripMenuItem.Text = "Save as...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // htmlViewer
            // 
            this.htmlViewer.AllowNavigate = false;
            this.htmlViewer.AutoScroll = true;
            this.htmlViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlViewer.Location = new System.Drawing.Point(0, 0);
            this.htmlViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.Size = new System.Drawing.Size(639, 263);
            this.htmlViewer.TabIndex = 2;
            // 
            // MessageHeaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.htmlViewer);
            this.Name = "MessageHeaderControl";
            this.Size = new System.Drawing.Size(639, 263);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
