namespace MessageViewer.GUI
{
    partial class MainForm
    {
        private string _drop_file_path = string.Empty;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barNav = new DevExpress.XtraBars.Bar();
            this.barButtonItemOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonOpen = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barSubItemFile = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemClose = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCheckFileAssociations = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExit = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemView = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItemHTML = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemPlainText = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemTransportHeader = new DevExpress.XtraBars.BarCheckItem();
            this.barSubItemHelp = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemBuyNow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRegistration = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemStartLogging = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItemOpenLogFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCheckUpdateNow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemConfigureUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barStatusText = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItemTransportHeader = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemProgressBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.messageViewControl = new MessageViewer.GUI.MessageViewControl();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).BeginInit();
            this.SuspendLayout();
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Caramel";
            // 
            // dockManager1
            // 
            this.dockManager1.Form = this;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip"});
            this.dockManager1.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockManager1_ClosedPanel);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barNav,
            this.bar2,
            this.barStatus});
            this.barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("File", new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8")),
            new DevExpress.XtraBars.BarManagerCategory("Navigation", new System.Guid("1b21f5a0-7e7e-44c6-8322-3bdc7dc194eb")),
            new DevExpress.XtraBars.BarManagerCategory("Help", new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799"))});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemFile,
            this.barStatusText,
            this.barButtonItemOpen,
            this.barButtonItemClose,
            this.barButtonItemPrint,
            this.barButtonItemExit,
            this.barEditItem2,
            this.barButtonOpen,
            this.barSubItemHelp,
            this.barButtonItemAbout,
            this.barButtonItemRegistration,
            this.barCheckItemStartLogging,
            this.barButtonItemOpenLogFile,
            this.barButtonItemBuyNow,
            this.barButtonItemCheckFileAssociations,
            this.barButtonItemCheckUpdateNow,
            this.barButtonItemConfigureUpdate,
            this.barSubItemView,
            this.barCheckItemPlainText,
            this.barButtonItemTransportHeader,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barCheckItemHTML,
            this.barCheckItemTransportHeader});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 55;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemButtonEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit4,
            this.repositoryItemProgressBar2,
            this.repositoryItemComboBox1});
            this.barManager1.StatusBar = this.barStatus;
            // 
            // barNav
            // 
            this.barNav.BarName = "Tools";
            this.barNav.DockCol = 0;
            this.barNav.DockRow = 1;
            this.barNav.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barNav.FloatLocation = new System.Drawing.Point(363, 173);
            this.barNav.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPrint),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem2, LocalizedResources.GetText04(), true, true, true, 231),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonOpen)});
            this.barNav.OptionsBar.AllowQuickCustomization = false;
            this.barNav.OptionsBar.UseWholeRow = true;
            this.barNav.Text = "Tools";
            // 
            // barButtonItemOpen
            // 
            this.barButtonItemOpen.Caption = ((string)(resources.GetObject("barButtonItemOpen.Caption")));
            this.barButtonItemOpen.CategoryGuid = new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8");
            this.barButtonItemOpen.Glyph = ((System.Drawing.Image)(LocalizedResources.GetFitCenter()));
            this.barButtonItemOpen.Id = 24;
            this.barButtonItemOpen.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control));
            this.barButtonItemOpen.Name = "barButtonItemOpen";
            this.barButtonItemOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpen_ItemClick);
            // 
            // barButtonItemPrint
            // 
            this.barButtonItemPrint.Caption = ((string)(resources.GetObject("barButtonItemPrint.Caption")));
            this.barButtonItemPrint.CategoryGuid = new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8");
            this.barButtonItemPrint.Enabled = false;
            this.barButtonItemPrint.Glyph = ((System.Drawing.Image)(LocalizedResources.GetFitHeight()));
            this.barButtonItemPrint.Id = 17;
            this.barButtonItemPrint.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control));
            this.barButtonItemPrint.Name = "barButtonItemPrint";
            this.barButtonItemPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPrint_ItemClick);
            // 
            // barEditItem2
            // 
            this.barEditItem2.AutoFillWidth = true;
            this.barEditItem2.Caption = ((string)(resources.GetObject("barEditItem2.Caption")));
            this.barEditItem2.CategoryGuid = new System.Guid("1b21f5a0-7e7e-44c6-8322-3bdc7dc194eb");
            this.barEditItem2.Edit = this.repositoryItemComboBox1;
            this.barEditItem2.Id = 25;
            this.barEditItem2.Name = "barEditItem2";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.ValidateOnEnterKey = true;
            // 
            // barButtonOpen
            // 
            this.barButtonOpen.Caption = ((string)(resources.GetObject("barButtonOpen.Caption")));
            this.barButtonOpen.CategoryGuid = new System.Guid("1b21f5a0-7e7e-44c6-8322-3bdc7dc194eb");
            this.barButtonOpen.Glyph = ((System.Drawing.Image)(LocalizedResources.GetHtmlConvert()));
            this.barButtonOpen.Id = 29;
            this.barButtonOpen.Name = "barButtonOpen";
            this.barButtonOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonOpen_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(125, 282);
            this.bar2.FloatSize = new System.Drawing.Size(59, 24);
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemHelp)});
            this.bar2.OptionsBar.DisableClose = true;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barSubItemFile
            // 
            this.barSubItemFile.Caption = "File";
            this.barSubItemFile.Id = 0;
            this.barSubItemFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPrint, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCheckFileAssociations, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExit)});
            this.barSubItemFile.Name = "barSubItemFile";
            // 
            // barButtonItemClose
            // 
            this.barButtonItemClose.Caption = ((string)(resources.GetObject("barButtonItemClose.Caption")));
            this.barButtonItemClose.CategoryGuid = new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8");
            this.barButtonItemClose.Enabled = false;
            this.barButtonItemClose.Id = 13;
            this.barButtonItemClose.Name = "barButtonItemClose";
            this.barButtonItemClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemClear_ItemClick);
            // 
            // barButtonItemCheckFileAssociations
            // 
            this.barButtonItemCheckFileAssociations.Caption = ((string)(resources.GetObject("barButtonItemCheckFileAssociations.Caption")));
            this.barButtonItemCheckFileAssociations.CategoryGuid = new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8");
            this.barButtonItemCheckFileAssociations.Id = 38;
            this.barButtonItemCheckFileAssociations.Name = "barButtonItemCheckFileAssociations";
            this.barButtonItemCheckFileAssociations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCheckFileAssociations_ItemClick);
            // 
            // barButtonItemExit
            // 
            this.barButtonItemExit.Caption = ((string)(resources.GetObject("barButtonItemExit.Caption")));
            this.barButtonItemExit.CategoryGuid = new System.Guid("0e9d88a0-38b6-4abb-9a55-96f90f9ce6a8");
            this.barButtonItemExit.Id = 15;
            this.barButtonItemExit.Name = "barButtonItemExit";
            this.barButtonItemExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExit_ItemClick);
            // 
            // barSubItemView
            // 
            this.barSubItemView.Caption = ((string)(resources.GetObject("barSubItemView.Caption")));
            this.barSubItemView.Id = 44;
            this.barSubItemView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemHTML),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemPlainText),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemTransportHeader)});
            this.barSubItemView.Name = "barSubItemView";
            // 
            // barCheckItemHTML
            // 
            this.barCheckItemHTML.Caption = "HTML";
            this.barCheckItemHTML.GroupIndex = 1;
            this.barCheckItemHTML.Id = 52;
            this.barCheckItemHTML.Name = "barCheckItemHTML";
            this.barCheckItemHTML.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemHTML_CheckedChanged);
            // 
            // barCheckItemPlainText
            // 
            this.barCheckItemPlainText.Caption = ((string)(resources.GetObject("barCheckItemPlainText.Caption")));
            this.barCheckItemPlainText.GroupIndex = 1;
            this.barCheckItemPlainText.Id = 47;
            this.barCheckItemPlainText.Name = "barCheckItemPlainText";
            this.barCheckItemPlainText.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemPlainText_CheckedChanged);
            // 
            // barCheckItemTransportHeader
            // 
            this.barCheckItemTransportHeader.Caption = ((string)(resources.GetObject("barCheckItemTransportHeader.Caption")));
            this.barCheckItemTransportHeader.GroupIndex = 1;
            this.barCheckItemTransportHeader.Id = 53;
            this.barCheckItemTransportHeader.Name = "barCheckItemTransportHeader";
            this.barCheckItemTransportHeader.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemTransportHeader_CheckedChanged);
            // 
            // barSubItemHelp
            // 
            this.barSubItemHelp.Caption = ((string)(resources.GetObject("barSubItemHelp.Caption")));
            this.barSubItemHelp.Id = 30;
            this.barSubItemHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAbout),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemBuyNow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRegistration),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemStartLogging, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpenLogFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCheckUpdateNow, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemConfigureUpdate)});
            this.barSubItemHelp.Name = "barSubItemHelp";
            // 
            // barButtonItemAbout
            // 
            this.barButtonItemAbout.Caption = ((string)(resources.GetObject("barButtonItemAbout.Caption")));
            this.barButtonItemAbout.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemAbout.Id = 32;
            this.barButtonItemAbout.Name = "barButtonItemAbout";
            this.barButtonItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbout_ItemClick);
            // 
            // barButtonItemBuyNow
            // 
            this.barButtonItemBuyNow.Caption = ((string)(resources.GetObject("barButtonItemBuyNow.Caption")));
            this.barButtonItemBuyNow.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemBuyNow.Id = 37;
            this.barButtonItemBuyNow.Name = "barButtonItemBuyNow";
            this.barButtonItemBuyNow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemBuyNow_ItemClick);
            // 
            // barButtonItemRegistration
            // 
            this.barButtonItemRegistration.Caption = ((string)(resources.GetObject("barButtonItemRegistration.Caption")));
            this.barButtonItemRegistration.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemRegistration.Id = 33;
            this.barButtonItemRegistration.Name = "barButtonItemRegistration";
            this.barButtonItemRegistration.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRegistration_ItemClick);
            // 
            // barCheckItemStartLogging
            // 
            this.barCheckItemStartLogging.Caption = ((string)(resources.GetObject("barCheckItemStartLogging.Caption")));
            this.barCheckItemStartLogging.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barCheckItemStartLogging.Id = 34;
            this.barCheckItemStartLogging.Name = "barCheckItemStartLogging";
            this.barCheckItemStartLogging.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemStartLogging_ItemClick);
            // 
            // barButtonItemOpenLogFile
            // 
            this.barButtonItemOpenLogFile.Caption = ((string)(resources.GetObject("barButtonItemOpenLogFile.Caption")));
            this.barButtonItemOpenLogFile.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemOpenLogFile.Enabled = false;
            this.barButtonItemOpenLogFile.Id = 35;
            this.barButtonItemOpenLogFile.Name = "barButtonItemOpenLogFile";
            this.barButtonItemOpenLogFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpenLogFile_ItemClick);
            // 
            // barButtonItemCheckUpdateNow
            // 
            this.barButtonItemCheckUpdateNow.Caption = ((string)(resources.GetObject("barButtonItemCheckUpdateNow.Caption")));
            this.barButtonItemCheckUpdateNow.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemCheckUpdateNow.Id = 41;
            this.barButtonItemCheckUpdateNow.Name = "barButtonItemCheckUpdateNow";
            this.barButtonItemCheckUpdateNow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCheckNow_ItemClick);
            // 
            // barButtonItemConfigureUpdate
            // 
            this.barButtonItemConfigureUpdate.Caption = ((string)(resources.GetObject("barButtonItemConfigureUpdate.Caption")));
            this.barButtonItemConfigureUpdate.CategoryGuid = new System.Guid("0e29b44b-042a-4006-a079-7a01e3951799");
            this.barButtonItemConfigureUpdate.Id = 42;
            this.barButtonItemConfigureUpdate.Name = "barButtonItemConfigureUpdate";
            this.barButtonItemConfigureUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemConfigure_ItemClick);
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Custom 3";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barStatusText, DevExpress.XtraBars.BarItemPaintStyle.Standard)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            this.barStatus.Text = "Custom 3";
            // 
            // barStatusText
            // 
            this.barStatusText.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.barStatusText.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStatusText.Caption = "Ready";
            this.barStatusText.Id = 11;
            this.barStatusText.Name = "barStatusText";
            this.barStatusText.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusText.Width = 32;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(692, 59);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 449);
            this.barDockControlBottom.Size = new System.Drawing.Size(692, 24);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 59);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 390);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(692, 59);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 390);
            // 
            // barButtonItemTransportHeader
            // 
            this.barButtonItemTransportHeader.Id = 54;
            this.barButtonItemTransportHeader.Name = "barButtonItemTransportHeader";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 49;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 50;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "HTML";
            this.barButtonItem3.Id = 51;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // repositoryItemTextEdit4
            // 
            this.repositoryItemTextEdit4.AutoHeight = false;
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            // 
            // repositoryItemProgressBar2
            // 
            this.repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
            this.repositoryItemProgressBar2.PercentView = false;
            this.repositoryItemProgressBar2.ShowTitle = true;
            this.repositoryItemProgressBar2.Step = 1;
            // 
            // messageViewControl
            // 
            this.messageViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageViewControl.Location = new System.Drawing.Point(0, 59);
            this.messageViewControl.Name = "messageViewControl";
            this.messageViewControl.PlainTextBody = false;
            this.messageViewControl.Size = new System.Drawing.Size(692, 390);
            this.messageViewControl.TabIndex = 5;
            this.messageViewControl.TransportHeader = false;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Sollevan Technologies";
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 473);
            this.Controls.Add(this.messageViewControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.MainForm_DragOver);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barNav;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarSubItem barSubItemFile;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private MessageViewControl messageViewControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraBars.BarStaticItem barStatusText;
        private DevExpress.XtraBars.BarButtonItem barButtonItemClose;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrint;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOpen;
        
        private DevExpress.XtraBars.BarEditItem barEditItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonOpen;
        private DevExpress.XtraBars.BarSubItem barSubItemHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAbout;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRegistration;
        private DevExpress.XtraBars.BarCheckItem barCheckItemStartLogging;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOpenLogFile;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemBuyNow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCheckFileAssociations;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCheckUpdateNow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemConfigureUpdate;
        private DevExpress.XtraBars.BarSubItem barSubItemView;
        private DevExpress.XtraBars.BarCheckItem barCheckItemPlainText;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemTransportHeader;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarCheckItem barCheckItemHTML;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarCheckItem barCheckItemTransportHeader;
    }
}
