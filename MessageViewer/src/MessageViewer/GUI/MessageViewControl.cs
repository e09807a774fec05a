/*
 * Stacks the HTML header control above a hosted ActiveX body viewer and keeps their heights in
 * step. Deploy hands the same mail to both. When the header's HTML finishes loading, or the
 * control is resized, the header is sized to its content, capped at 70% of the height, and the
 * body viewer gets the rest. Printing picks between a separate mail printer and the ActiveX
 * viewer's own print path.
 */
namespace MessageViewer.GUI
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using Zaltenor.Mail;

    using MVCOM;

    using QlmLicenseLib;

    using MessageViewer.Helpers;

    public class MessageViewControl: XtraUserControl
    {
        /// <summary>
        /// Mail passed to the last Deploy; null after Clear.
        /// </summary>
        private MailItem _item;

        #region Constructors

        public MessageViewControl()
        {
            InitializeComponent();

            // The header height can only be measured after its HTML has loaded, so layout is
            // redone when loading completes.
            messageHeaderControl.HTMLViewer.DeployCompleted += HTMLViewer_DeployCompleted;
        }

        #endregion

        #region Public

        public bool PlainTextBody
        {
            get
            {
                return axMessageViewerCtl.PlainTextBody;
            }
            set
            {
                axMessageViewerCtl.PlainTextBody = value;
            }
        }

        public bool TransportHeader
        {
            get
            {
                return axMessageViewerCtl.TransportHeader;
            }
            set
            {
                axMessageViewerCtl.TransportHeader = value;
            }
        }

        /// <summary>
        /// The header is deployed and painted before the body viewer receives the mail.
        /// </summary>
        public void Deploy(MailItem mail)
        {
            _item = mail;
            messageHeaderControl.Deploy(mail);
            messageHeaderControl.Update();

            axMessageViewerCtl.MailItem = mail;
        }

        /// <summary>
        /// Clears both views and drops the mail. Collecting twice, each time waiting for
        /// finalizers, lets objects freed by the first round's finalizers be reclaimed in the
        /// second round.
        /// </summary>
        public void Clear()
        {
            messageHeaderControl.Clear();
            axMessageViewerCtl.Clear();
            _item = null;

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public void Print()
        {
            Print(true);
        }

        /// <summary>
        /// When dialog is false, a wait form is shown for the length of the print and is closed in
        /// the finally block, even when printing throws.
        /// </summary>
        public void Print(bool dialog)
        {
            try
            {
                // If reading MailItem throws, the print is silently skipped, the same as for a
                // null mail.
                if(MailItem == null)
                    return;
            }
            catch
            {
                return;
            }
            WaitForm waitForm = null;
            if (!dialog)
            {
                waitForm = new WaitForm();
                waitForm.Text = Localizer.Form_MainForm_Printing;
                waitForm.Show();
            }

            // The formats are put back and the wait form closed even when the print fails.
            try
            {
                // On Windows 7 and later (version 6.1 or higher), MailPrinter handles every mail
                // whose proper body type is not RTF, and RTF mails too when plain-text body view
                // is on. Older systems and RTF bodies go through the ActiveX control's own
                // PrintOut.
                Version windows7 = new Version(6, 1); // win7
                if (Environment.OSVersion.Version >= windows7 &&
                    (MailItem.GetProperBodyType() != (int)BodyType.btRTF || PlainTextBody))
                {
                    MailPrinter.PrintMail(axMessageViewerCtl, MailItem, dialog, PlainTextBody, TransportHeader);
                }
                else
                {
                    string Timeform = Context.MVLibrary.TimeFormat;
                    string Dateform = Context.MVLibrary.DateFormat;

                    // The library's time and date formats are blanked only for the duration of
                    // PrintOut, and the finally block always puts the saved values back.
                    Context.MVLibrary.TimeFormat = string.Empty;
                    Context.MVLibrary.DateFormat = string.Empty;

                    try
                    {
                        axMessageViewerCtl.PrintOut(dialog);
                    }
                    finally
                    {
                        Context.MVLibrary.TimeFormat = Timeform;
                        Context.MVLibrary.DateFormat = Dateform;
                    }
                }
            }
            finally
            {
                if (waitForm != null)
                    waitForm.Close();
            }
        }

        public MailItem MailItem
        {
            get
            {
                return _item;
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Sizes the header to its preferred content height, capped at 70% of the client height,
        /// and gives the body viewer the remainder. For example, with a 500-pixel client the cap is
        /// 350, so content 400 pixels tall gets 350 and the body gets 150. When the content is
        /// wider than the header, the horizontal scroll bar's height is added before the cap is
        /// applied.
        /// </summary>
        private void _AdjustLayout()
        {
            int actual_browser_height, container_height, max_browser_height, actual_browser_width;

            System.Drawing.Size contentSize = messageHeaderControl.HTMLViewer.PreferSize;

            actual_browser_height = contentSize.Height;
            container_height = ClientSize.Height;
            max_browser_height = (container_height * 70) / 100;

            actual_browser_width = contentSize.Width - (messageHeaderControl.HTMLViewer.WebBrowser.Margin.Left +
                messageHeaderControl.HTMLViewer.WebBrowser.Margin.Right);

            if (actual_browser_width > messageHeaderControl.Width)
            {
                actual_browser_height += SystemInformation.HorizontalScrollBarHeight;
            }

            if (actual_browser_height > max_browser_height)
            {
                actual_browser_height = max_browser_height;
            }

            messageHeaderControl.Height = actual_browser_height;
            axMessageViewerCtl.Height = container_height - actual_browser_height;
        }

        private void MessageViewControl_Resize(object sender, EventArgs e)
        {
            _AdjustLayout();
        }

        private void HTMLViewer_DeployCompleted(object sender, EventArgs e)
        {
            _AdjustLayout();
        }

        #endregion

        #region Dispose functionality

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion        
        
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private MessageHeaderControl messageHeaderControl;
        /// <summary>
        /// Hosted ActiveX body viewer. Its state is restored from the resources in
        /// InitializeComponent, and it fills the space left below the top-docked header.
        /// </summary>
        private AxMVCOM.AxMessageViewerCtl axMessageViewerCtl;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageViewControl));
            this.axMessageViewerCtl = new AxMVCOM.AxMessageViewerCtl();
            this.messageHeaderControl = new MessageViewer.GUI.MessageHeaderControl();
            ((System.ComponentModel.ISupportInitialize)(this.axMessageViewerCtl)).BeginInit();
            this.SuspendLayout();
            // 
            // axMessageViewerCtl
            // 
            this.axMessageViewerCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axMessageViewerCtl.Enabled = true;
            this.axMessageViewerCtl.Location = new System.Drawing.Point(0, 165);
            this.axMessageViewerCtl.Name = "axMessageViewerCtl";
            this.axMessageViewerCtl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMessageViewerCtl.OcxState")));
            this.axMessageViewerCtl.Size = new System.Drawing.Size(488, 305);
            this.axMessageViewerCtl.TabIndex = 1;
            // 
            // messageHeaderControl
            // 
            this.messageHeaderControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageHeaderControl.IncludedAttachments = true;
            this.messageHeaderControl.Location = new System.Drawing.Point(0, 0);
            this.messageHeaderControl.Name = "messageHeaderControl";
            this.messageHeaderControl.Size = new System.Drawing.Size(488, 165);
            this.messageHeaderControl.TabIndex = 0;
            // 
            // MessageViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axMessageViewerCtl);
            this.Controls.Add(this.messageHeaderControl);
            this.Name = "MessageViewControl";
            this.Size = new System.Drawing.Size(488, 470);
            this.Resize += new System.EventHandler(this.MessageViewControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.axMessageViewerCtl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
