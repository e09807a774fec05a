/*
 * The main window of the viewer builds its menus, toolbar and status bar around a
 * MessageViewControl and hands open requests from the file dialog, the navigation box and drag and
 * drop to Context.OpenMailFile. The constructor restores window state and view format from
 * Context.Settings, and FormClosing writes size, place and state back through SaveSettings. The
 * three View check items each put Context, its settings and the view control into one format and
 * reopen the last file. Print and the close paths share the printing and closeAfterPrint flags
 * under one lock, so a close asked for during a print is held back and done by Print when it ends.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using MessageViewer.Helpers;
using MessageViewer.License;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
    /// <summary>
    /// Main form class
    /// </summary>
    public partial class MainForm : XtraForm 
    {
        #region Section private consts

        /// <summary>
        /// The Windows message a window gets when it is asked to close; WndProc watches for it to
        /// hold a close back while a print runs.
        /// </summary>
        private const int WM_CLOSE = 0x0010;

        #endregion // Section private consts

        /// <summary>
        /// True only while messageViewControl.Print runs inside Print; read by WndProc and the Exit
        /// handler to decide whether to close now or later.
        /// </summary>
        private bool printing;
        /// <summary>
        /// Set when a close arrives during a print; Print reads it after printing ends and closes
        /// the form if it is set.
        /// </summary>
        private bool closeAfterPrint;

        #region Section Constructors.

        /// <summary>
        /// InitializeComponent must run first because every control used below is created there.
        /// </summary>
        public MainForm ()
        {
            InitializeComponent();
            // An empty caption makes the title just the product name.
            Caption = string.Empty;
            StatusText = Localizer.TextAppReady;

            // In the designer no settings are loaded and no handlers are attached, so the form can
            // be drawn without the running application's state.
            if (!DesignMode)
            {
                LoadSettings();
                // Runs after LoadSettings, so localized captions replace the resource captions set
                // in InitializeComponent.
                _Localize();

                repositoryItemComboBox1.KeyDown += new KeyEventHandler(repositoryItemComboBox1_KeyDown);
                repositoryItemComboBox1.EditValueChanged += new EventHandler(repositoryItemComboBox1_EditValueChanged);
                // Fills the navigation combo with the stored history so earlier files can be
                // picked at start.
                NavigateHistory.Fill(repositoryItemComboBox1.Items);
            }
        }

        #endregion // Section Constructors.

        #region Section properties

        /// <summary>
        /// Path of the saved properties file; LoadSettings restores window and view settings only
        /// when this file exists.
        /// </summary>
        private static string _properties_file = Path.Combine(Folder.DataFolder, LocalizedResources.GetPropertiesFileName());

        public string Caption
        {
            // Write-only: the title is the given text followed by " - " and the product name, so
            // "Report" gives "Report - " plus the product name, while null or empty gives the
            // product name alone.
            set 
            {
                if (string.IsNullOrEmpty(value))
                {
                    Text = System.Windows.Forms.Application.ProductName;
                    return;
                }
                Text = value + " - " + System.Windows.Forms.Application.ProductName;
            }
        }

        /// <summary>
        /// Set value to NotifyIcon.Visible
        /// </summary>
        public bool NotifyIconShown
        {
            get { return this.notifyIcon1.Visible; }
            set { this.notifyIcon1.Visible = value; }
        }
        
        /// <summary>
        /// Passes straight through to the view control; the View handlers set the control directly
        /// instead.
        /// </summary>
        public bool PlainTextBody
        {
            get 
            {
                return messageViewControl.PlainTextBody;
            }
            set 
            {
                messageViewControl.PlainTextBody = value;
            }
        }

        /// <summary>
        /// Reads and writes the caption of the status bar text item.
        /// </summary>
        public string StatusText
        {
            get { return barStatusText.Caption; }
            set { barStatusText.Caption = value; }
        }

        #endregion // Section properties.

        #region Section public methods.

        /// <summary>
        /// Shows the mail in the view control, puts its subject in the title, and turns on Print
        /// and Close, which start disabled and are turned off again by Clear.
        /// </summary>
        public void Deploy(MVCOM.MailItem mail)
        {
            Caption = mail.Subject;
            messageViewControl.Deploy(mail);
            barButtonItemPrint.Enabled = true;
            barButtonItemClose.Enabled = true;
        }

        /// <summary>
        /// Only an existing file can be chosen; the chosen path goes to Context.OpenMailFile rather
        /// than being opened here.
        /// </summary>
        public void Open()
        {
            var fileDialog = new OpenFileDialog();
            fileDialog.CheckFileExists = true;
            fileDialog.RestoreDirectory = true;
            fileDialog.Filter = "_ALLSTRING";
            fileDialog.Filter += "_ALLSTRING";
            fileDialog.Filter += "_ALLSTRING";
            fileDialog.Filter += "_ALLSTRING";
            // FilterIndex is one-based, so 2 preselects the second filter pair in the filter
            // string.
            fileDialog.FilterIndex = 2;

            if (DialogResult.OK == fileDialog.ShowDialog(Context.MainForm))
            {
                Context.OpenMailFile(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Open Print form and print mail
        /// </summary>
        public void Print()
        {
            // The print dialog is shown unless the application runs silently.
            Print(!Context.Silent);
        }

        public void Print(bool dialog)
        {
            // Copied out of the lock so that Close is called after the lock is released.
            var needClose = false;
            // The printing and closeAfterPrint pair is only read or written under this lock, here,
            // in WndProc and in barButtonItemExit_ItemClick.
            lock (this)
            {
                printing = true;
                StatusText = Localizer.TextAppPrinting;
                // A print that fails still ends the printing state, so a later close is not deferred.
                try
                {
                    messageViewControl.Print(dialog);
                    StatusText = Localizer.TextAppReady;
                }
                finally
                {
                    printing = false;
                }
                // Read after printing ends, so a close asked for during the print is carried out
                // here.
                needClose = closeAfterPrint;
            }

            if (needClose)
            {
                Close();
            }
        }

        /// <summary>
        /// Reverses Deploy: empties the view, turns Print and Close off, and sets the title back to
        /// the product name alone.
        /// </summary>
        public void Clear()
        {
            messageViewControl.Clear();
            barButtonItemPrint.Enabled = false;
            barButtonItemClose.Enabled = false;
            Caption = string.Empty;
        }

        /// <summary>
        /// Puts the file in the navigation box, adds it to NavigateHistory and refills the combo
        /// items from it so the list shows the updated history.
        /// </summary>
        public void AddToNavigateHistory(string file)
        {
            barEditItem2.EditValue = file;
            repositoryItemComboBox1.Items.Clear();
            NavigateHistory.Add(file);
            NavigateHistory.Fill(repositoryItemComboBox1.Items);
        }

        /// <summary>
        /// Any exception while restoring falls through to the catch, which still maximizes the
        /// window.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                // The layout version is set before the upgrade handler is attached; the handler
                // resets the main menu when the bar manager reports a layout upgrade.
                barManager1.LayoutVersion = MessageViewer.Properties.Settings.Default.LayoutVersion;
                barManager1.LayoutUpgrade += new DevExpress.Utils.LayoutUpgradeEventHandler(_LayoutUpgradeEventHandler);

                // With no saved properties file the window opens centred and maximized and the
                // view check items keep their designer state.
                if (File.Exists(_properties_file))
                {
                    StartPosition = FormStartPosition.Manual;
                    // A manual start position is needed for the saved location to take effect.
                    Location = Context.Settings.MainFormLocation;
                    // a minimized form needs to be shown normal
                    if (FormWindowState.Minimized == Context.Settings.MainFormState)
                    {
                        WindowState = FormWindowState.Normal;
                    }
                    else
                    {

                        WindowState = Context.Settings.MainFormState;
                    }

                    // if plain text parameter for body is not specifeid
                    if (!Context.Silent && !Context.PlainTextFormatDefined)
                    {
                        Context.PlainTextBody = Context.Settings.PlainTextBody;
                    }

                    // A silent run keeps its own transport header choice instead of the saved one.
                    if (!Context.Silent)
                    {
                        Context.TransportHeader = Context.Settings.TransportHeader;
                    }

                    // Transport header takes priority over plain text when choosing which view
                    // item to check. The three items share GroupIndex 1, so checking one unchecks
                    // the others. Checking an item runs its handler, which saves its choice: the
                    // saved choice is put back after, so a format switch or a silent start holds for
                    // this start only.
                    bool savedPlain = Context.Settings.PlainTextBody, savedHeader = Context.Settings.TransportHeader;
                    if (Context.TransportHeader)
                    {
                        barCheckItemTransportHeader.Checked = true;
                    }
                    else if (Context.PlainTextBody)
                    {
                        barCheckItemPlainText.Checked = true;
                    }
                    else
                    {
                        barCheckItemHTML.Checked = true;
                    }

                    barCheckItemPlainText.Checked = Context.PlainTextBody;
                    Context.Settings.PlainTextBody = savedPlain;
                    Context.Settings.TransportHeader = savedHeader;
                    // The view control gets the final format only after the handlers and the
                    // restore of the saved values have run.
                    messageViewControl.PlainTextBody = Context.PlainTextBody;
                    messageViewControl.TransportHeader = Context.TransportHeader;
                }
                else
                {
                    // First run without saved settings.
                    StartPosition = FormStartPosition.CenterScreen;
                    WindowState = FormWindowState.Maximized;
                }
            }
            catch
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Called from FormClosing; any error while storing is caught so the form still closes.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                Context.Settings.MainFormSize = this.Size;
                // The place is kept only from the normal state: a minimized or maximized form's
                // place is not where it is restored to.
                if (FormWindowState.Normal == this.WindowState) { Context.Settings.MainFormLocation = this.Location; }
                Context.Settings.MainFormState = this.WindowState;
            }
            catch
            {
                
            }
        }

        #endregion // Section public methods.

        #region Mail manager menu hadnler

        /// <summary>
        /// Each of the three toolbar buttons gets a super tooltip with a title and contents from
        /// Localizer, then menu captions are replaced with localized text.
        /// </summary>
        private void _Localize ()
        {
            barButtonItemOpen.SuperTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTipSetupArgs args1 = new DevExpress.Utils.SuperToolTipSetupArgs();
            args1.Title.Text = Localizer.TipTOpenFile;
            args1.Contents.Text = Localizer.TipCOpenFile;
            barButtonItemOpen.SuperTip.Setup(args1);
            
            barButtonItemPrint.SuperTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTipSetupArgs args3 = new DevExpress.Utils.SuperToolTipSetupArgs();
            args3.Title.Text = Localizer.TipTPrintMail;
            args3.Contents.Text = Localizer.TipCPrintMail;
            barButtonItemPrint.SuperTip.Setup(args3);
            
            barButtonOpen.SuperTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SuperToolTipSetupArgs args5 = new DevExpress.Utils.SuperToolTipSetupArgs();
            args5.Title.Text = Localizer.TipTNavigate;
            args5.Contents.Text = Localizer.TipCNavigate;
            barButtonOpen.SuperTip.Setup(args5);

            barSubItemFile.Caption = Localizer.Form_MainForm_Menu_File;
            barButtonItemOpen.Caption = Localizer.Form_MainForm_Menu_File_Open;
            barButtonItemClose.Caption = Localizer.Form_MainForm_Menu_File_Close;
            barButtonItemPrint.Caption = Localizer.Form_MainForm_Menu_File_Print;
            barButtonItemCheckFileAssociations.Caption = Localizer.Form_MainForm_Menu_File_CheckFileAssociation;
            barButtonItemExit.Caption = Localizer.Form_MainForm_Menu_File_Exit;
            barSubItemView.Caption = Localizer.Form_MainForm_Menu_View;
            barCheckItemPlainText.Caption = Localizer.Form_MainForm_Menu_View_Plain;
            barButtonItemTransportHeader.Caption = Localizer.Form_MainForm_Menu_Transport_Header;
            barSubItemHelp.Caption = Localizer.Form_MainForm_Menu_Help;
            barButtonItemAbout.Caption = Localizer.Form_MainForm_Menu_Help_About;
            barButtonItemBuyNow.Caption = Localizer.Form_MainForm_Menu_Help_BuyNow;
            barButtonItemRegistration.Caption = Localizer.Form_MainForm_Menu_Help_Registration;
            barCheckItemStartLogging.Caption = Localizer.Form_MainForm_Menu_Help_StartLogging;
            barButtonItemOpenLogFile.Caption = Localizer.Form_MainForm_Menu_Help_OpenLogFile;
            barButtonItemCheckUpdateNow.Caption = Localizer.Form_MainForm_Menu_Help_CheckUpdateNow;
            barButtonItemConfigureUpdate.Caption = Localizer.Form_MainForm_Menu_Help_ConfigureUpdate;
        }

        /// <summary>
        /// Buy Now stays enabled for every license type except Permanent.
        /// </summary>
        public void CheckViewMenuFlags()
        {
            var registered = (LicType.Permanent == LicManager.License);
            barButtonItemBuyNow.Enabled = !registered;
        }

        /// <summary>
        /// Resets the main menu to its designer layout when a stored bar layout is upgraded to a
        /// new layout version.
        /// </summary>
        private void _LayoutUpgradeEventHandler(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e)
        {
            barManager1.MainMenu.Reset();
        }

        /// <summary>
        /// Open from navigation field event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Only a non-empty value whose type is exactly string is opened; other edit values are
            // ignored.
            var eval = barEditItem2.EditValue;
            if (null != eval && typeof(System.String) == eval.GetType())
            {
                var text = (eval as string);
                if (!string.IsNullOrEmpty(text))
                {
                    // The box is emptied before the file is opened, unlike the Enter key path,
                    // which leaves the text in place.
                    barEditItem2.EditValue = string.Empty;
                    Context.OpenMailFile(text);
                }
            }
        }

        /// <summary>
        /// Open from menu event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Open();
        }
        
        private void barButtonItemClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Context.Clear();
        }

        /// <summary>
        /// Closeform from menu event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemExit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same rule as WndProc: during a print the close is only recorded, and Print closes
            // the form when printing ends.
            lock (this)
            {
                if (printing)
                {
                    closeAfterPrint = true;
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Print to form from menu event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Closing a dock panel refreshes the Buy Now state.
        /// </summary>
        private void dockManager1_ClosedPanel(object sender, DevExpress.XtraBars.Docking.DockPanelEventArgs e)
        {
            CheckViewMenuFlags();
        }

        private void barButtonItemBarCustomize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barManager1.Customize();
        }

        private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare Enter opens a file; Enter with Shift, Ctrl or Alt is ignored.
            if (Keys.Return == e.KeyCode && e.Modifiers == Keys.None)
            {
                // The editor's typed text is committed to the bar item first, so the item holds
                // what was opened.
                this.barManager1.ActiveEditItemLink.EditValue = this.barManager1.ActiveEditor.Text;
                var text = this.barManager1.ActiveEditor.Text;
                Context.OpenMailFile(text);
            }
        }

        private void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            
        }

        #endregion // Mail manager menu hadnler

        #region Help menu handler

        private void barButtonItemAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var af = new AboutForm();
            // The about form is shown modally and disposed as soon as it closes.
            af.ShowDialog(this);
            af.Dispose();
        }

        private void barButtonItemRegistration_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The menu is refreshed only when activation succeeds.
            if (LicManager.Activate())
            {
                CheckViewMenuFlags();
            }
        }

        #endregion // Help menu handler

        #region Form handler

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Only the close message is inspected; all other messages go straight to the base
            // handler.
            if (WM_CLOSE == m.Msg)
            {
                lock (this)
                {
                    if (printing)
                    {
                        // The close message is not passed on, so the window stays open until Print
                        // sees the flag and calls Close.
                        closeAfterPrint = true;
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }
        
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }
        
        private void barCheckItemStartLogging_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // After the call, the item is disabled and checked once logging is running, and Open
            // Log File is enabled only then.
            Watcher.StartLogging();
            e.Item.Enabled = !Watcher.LogStarted;
            barCheckItemStartLogging.Checked = Watcher.LogStarted;
            barButtonItemOpenLogFile.Enabled = Watcher.LogStarted;
        }

        private void barButtonItemOpenLogFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Watcher.OpenLogFile();
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Cleared on every drag entry so a path from an earlier drag cannot be dropped.
            _drop_file_path = string.Empty;
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Exactly one dropped file is accepted, and only when Helpers.Mail.IsMessageFile
            // approves it; several files or other data leave the path empty.
            if (null != files && 1 == files.Length && Helpers.Mail.IsMessageFile(files[0]))
            {
                _drop_file_path = files[0];
            }
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Opens the path kept by DragEnter.
            Context.OpenMailFile(_drop_file_path);
        }

        private void MainForm_DragOver(object sender, DragEventArgs e)
        {
            // The copy cursor is shown only when DragEnter accepted the dragged file.
            if (!string.IsNullOrEmpty(_drop_file_path))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void barButtonItemBuyNow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            LicManager.OpenBuyNowURL();
        }
        
        #endregion // Form handler.
        
        #region Internal file association checker

        private void barButtonItemCheckFileAssociations_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // When the associations are already in place an info message is shown and the
            // associations form is not run.
            bool assoc = FileAssociationsForm.CheckAssociation();
            if (assoc)
            {
                Watcher.ShowInfo(Localizer.Form_FileAssoc_Already);
                return;
            }
            FileAssociationsForm.Run();
        }
        
        #endregion // Internal file association checker

        #region Checks for updates

        private void barButtonItemCheckNow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Updater.CheckNow();
        }

        private void barButtonItemConfigure_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Updater.Configure();
        }

        #endregion // Checks for updates
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Logging may be started at load when the startup option asks for it.
            if ((Context.StartLogOnStartup))
            {
                Watcher.StartLogging();
            }

            // The logging menu items are changed only when logging is running; otherwise they keep
            // their designer state.
            if (Watcher.LogStarted)
            {
                barCheckItemStartLogging.Enabled = !Watcher.LogStarted;
                barCheckItemStartLogging.Checked = Watcher.LogStarted;
                barButtonItemOpenLogFile.Enabled = Watcher.LogStarted;
            }
        }

        /// <summary>
        /// HTML view: plain text and transport header both off in Context, its saved settings and
        /// the view control, then the last file is reopened in that format.
        /// </summary>
        private void barCheckItemHTML_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                Context.PlainTextBody = false;
                Context.Settings.PlainTextBody = false;
                Context.TransportHeader = false;
                Context.Settings.TransportHeader = false;
                messageViewControl.TransportHeader = false;
                messageViewControl.PlainTextBody = false;
                Context.ReopenLastFile();
            }
            catch (Exception ex)
            {
                // A failure while switching or reopening is shown to the user instead of leaving
                // the handler.
                Watcher.ShowError(ex);
            }
        }

        /// <summary>
        /// Plain text view: plain text on and transport header off in all three places, then the
        /// last file is reopened.
        /// </summary>
        private void barCheckItemPlainText_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                Context.PlainTextBody = true;
                Context.Settings.PlainTextBody = true;
                Context.TransportHeader = false;
                Context.Settings.TransportHeader = false;
                messageViewControl.TransportHeader = false;
                messageViewControl.PlainTextBody = true;
                Context.ReopenLastFile();
            }
            catch (Exception ex)
            {
                Watcher.ShowError(ex);
            }
        }

        /// <summary>
        /// Transport header view: transport header on and plain text off in all three places, then
        /// the last file is reopened.
        /// </summary>
        private void barCheckItemTransportHeader_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                Context.PlainTextBody = false;
                Context.Settings.PlainTextBody = false;
                Context.TransportHeader = true;
                Context.Settings.TransportHeader = true;
                messageViewControl.TransportHeader = true;
                messageViewControl.PlainTextBody = false;
                Context.ReopenLastFile();
            }
            catch (Exception ex)
            {
                Watcher.ShowError(ex);
            }
        }
    }
}
