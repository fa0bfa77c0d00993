using System;
using System.Windows.Forms;

namespace UrlDownLoader
{
  public static partial class MainForm
  {
    public partial class MainWindow
    {
      #region Windows Form Designer generated code
      /// <summary>
      /// Creates the controls. The Browse tab keeps its top 34 pixels free through its Padding:
      /// the navigation buttons and the query box sit there, and the split container fills the
      /// rest.
      /// </summary>
      private void InitializeComponent()
      {
        this.components = new System.ComponentModel.Container();
        this.menuStrip = new System.Windows.Forms.MenuStrip();
        this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.downloadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.relplaceAllLinksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.refreshTOCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.updateNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.terminateOperationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.tabControl = new System.Windows.Forms.TabControl();
        this.tabPgBrowse = new System.Windows.Forms.TabPage();
        this.btnGoBack = new System.Windows.Forms.Button();
        this.btnGoForward = new System.Windows.Forms.Button();
        this.btnSyncWithTOC = new System.Windows.Forms.Button();
        this.txtQuery = new System.Windows.Forms.TextBox();
        this.btnFind = new System.Windows.Forms.Button();
        this.splitContainer = new System.Windows.Forms.SplitContainer();
        this.treeView = new System.Windows.Forms.TreeView();
        this.webBrowser = new System.Windows.Forms.WebBrowser();
        this.tabPgOptions = new System.Windows.Forms.TabPage();
        this.lblFolder = new System.Windows.Forms.Label();
        this.txtFolder = new System.Windows.Forms.TextBox();
        this.btnSelect = new System.Windows.Forms.Button();
        this.lblUrl = new System.Windows.Forms.Label();
        this.txtUrl = new System.Windows.Forms.TextBox();
        this.lblLang = new System.Windows.Forms.Label();
        this.cobLang = new System.Windows.Forms.ComboBox();
        this.lblDepthTocLevel = new System.Windows.Forms.Label();
        this.txtDepthTocLevel = new System.Windows.Forms.TextBox();
        this.chkAutoReplaceUrls = new System.Windows.Forms.CheckBox();
        this.btnBrowse = new System.Windows.Forms.Button();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
        this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        this.frmTimer = new System.Windows.Forms.Timer(this.components);
        this.menuStrip.SuspendLayout();
        this.tabControl.SuspendLayout();
        this.tabPgBrowse.SuspendLayout();
        this.splitContainer.Panel1.SuspendLayout();
        this.splitContainer.Panel2.SuspendLayout();
        this.splitContainer.SuspendLayout();
        this.tabPgOptions.SuspendLayout();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        //
        // menuStrip
        //
        this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.fileToolStripMenuItem,
          this.windowToolStripMenuItem});
        this.menuStrip.Location = new System.Drawing.Point(0, 0);
        this.menuStrip.Name = "menuStrip";
        this.menuStrip.Size = new System.Drawing.Size(800, 24);
        this.menuStrip.TabIndex = 0;
        //
        // fileToolStripMenuItem
        //
        this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.openToolStripMenuItem,
          this.downloadAllToolStripMenuItem,
          this.relplaceAllLinksToolStripMenuItem,
          this.refreshTOCToolStripMenuItem,
          this.updateNodeToolStripMenuItem,
          this.toolStripSeparator1,
          this.terminateOperationToolStripMenuItem,
          this.toolStripSeparator2,
          this.exitToolStripMenuItem});
        this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        this.fileToolStripMenuItem.Text = "File";
        //
        // openToolStripMenuItem
        //
        this.openToolStripMenuItem.Name = "openToolStripMenuItem";
        this.openToolStripMenuItem.Text = "Open...";
        this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
        //
        // downloadAllToolStripMenuItem
        //
        this.downloadAllToolStripMenuItem.Name = "downloadAllToolStripMenuItem";
        this.downloadAllToolStripMenuItem.Text = "Download all";
        this.downloadAllToolStripMenuItem.Click += new System.EventHandler(this.downloadAllToolStripMenuItem_Click);
        //
        // relplaceAllLinksToolStripMenuItem
        //
        this.relplaceAllLinksToolStripMenuItem.Name = "relplaceAllLinksToolStripMenuItem";
        this.relplaceAllLinksToolStripMenuItem.Text = "Replace all links";
        this.relplaceAllLinksToolStripMenuItem.Click += new System.EventHandler(this.relplaceAllLinksToolStripMenuItem_Click);
        //
        // refreshTOCToolStripMenuItem
        //
        this.refreshTOCToolStripMenuItem.Name = "refreshTOCToolStripMenuItem";
        this.refreshTOCToolStripMenuItem.Text = "Refresh TOC";
        this.refreshTOCToolStripMenuItem.Click += new System.EventHandler(this.refreshTOCToolStripMenuItem_Click);
        //
        // updateNodeToolStripMenuItem
        //
        this.updateNodeToolStripMenuItem.Name = "updateNodeToolStripMenuItem";
        this.updateNodeToolStripMenuItem.Text = "Update node";
        this.updateNodeToolStripMenuItem.Click += new System.EventHandler(this.updateNodeToolStripMenuItem_Click);
        //
        // toolStripSeparator1
        //
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Click += new System.EventHandler(this.toolStripSeparator1_Click);
        //
        // terminateOperationToolStripMenuItem
        //
        this.terminateOperationToolStripMenuItem.Enabled = false;
        this.terminateOperationToolStripMenuItem.Name = "terminateOperationToolStripMenuItem";
        this.terminateOperationToolStripMenuItem.Text = "Terminate operation";
        this.terminateOperationToolStripMenuItem.Click += new System.EventHandler(this.terminateOperationToolStripMenuItem_Click);
        //
        // toolStripSeparator2
        //
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Click += new System.EventHandler(this.toolStripSeparator2_Click);
        //
        // exitToolStripMenuItem
        //
        this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        this.exitToolStripMenuItem.Text = "Exit";
        this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
        //
        // windowToolStripMenuItem
        //
        this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.aboutToolStripMenuItem});
        this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
        this.windowToolStripMenuItem.Text = "Window";
        //
        // aboutToolStripMenuItem
        //
        this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
        this.aboutToolStripMenuItem.Text = "About...";
        this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
        //
        // tabControl
        //
        this.tabControl.Controls.Add(this.tabPgBrowse);
        this.tabControl.Controls.Add(this.tabPgOptions);
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.Location = new System.Drawing.Point(0, 24);
        this.tabControl.Name = "tabControl";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(800, 554);
        this.tabControl.TabIndex = 1;
        //
        // tabPgBrowse
        //
        this.tabPgBrowse.Controls.Add(this.splitContainer);
        this.tabPgBrowse.Controls.Add(this.btnGoBack);
        this.tabPgBrowse.Controls.Add(this.btnGoForward);
        this.tabPgBrowse.Controls.Add(this.btnSyncWithTOC);
        this.tabPgBrowse.Controls.Add(this.txtQuery);
        this.tabPgBrowse.Controls.Add(this.btnFind);
        this.tabPgBrowse.Location = new System.Drawing.Point(4, 22);
        this.tabPgBrowse.Name = "tabPgBrowse";
        this.tabPgBrowse.Padding = new System.Windows.Forms.Padding(3, 34, 3, 3);
        this.tabPgBrowse.Size = new System.Drawing.Size(792, 528);
        this.tabPgBrowse.TabIndex = 0;
        this.tabPgBrowse.Text = "Browse";
        this.tabPgBrowse.UseVisualStyleBackColor = true;
        //
        // btnGoBack
        //
        this.btnGoBack.Location = new System.Drawing.Point(3, 5);
        this.btnGoBack.Name = "btnGoBack";
        this.btnGoBack.Size = new System.Drawing.Size(75, 24);
        this.btnGoBack.TabIndex = 1;
        this.btnGoBack.Text = "Back";
        this.btnGoBack.UseVisualStyleBackColor = true;
        this.btnGoBack.Click += new System.EventHandler(this.btnGoBack_Click);
        //
        // btnGoForward
        //
        this.btnGoForward.Location = new System.Drawing.Point(84, 5);
        this.btnGoForward.Name = "btnGoForward";
        this.btnGoForward.Size = new System.Drawing.Size(75, 24);
        this.btnGoForward.TabIndex = 2;
        this.btnGoForward.Text = "Forward";
        this.btnGoForward.UseVisualStyleBackColor = true;
        this.btnGoForward.Click += new System.EventHandler(this.btnGoForward_Click);
        //
        // btnSyncWithTOC
        //
        this.btnSyncWithTOC.Location = new System.Drawing.Point(165, 5);
        this.btnSyncWithTOC.Name = "btnSyncWithTOC";
        this.btnSyncWithTOC.Size = new System.Drawing.Size(100, 24);
        this.btnSyncWithTOC.TabIndex = 3;
        this.btnSyncWithTOC.Text = "Sync with TOC";
        this.btnSyncWithTOC.UseVisualStyleBackColor = true;
        this.btnSyncWithTOC.Click += new System.EventHandler(this.btnSyncWithTOC_Click);
        //
        // txtQuery
        //
        this.txtQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
        this.txtQuery.Location = new System.Drawing.Point(275, 7);
        this.txtQuery.Name = "txtQuery";
        this.txtQuery.Size = new System.Drawing.Size(433, 20);
        this.txtQuery.TabIndex = 4;
        //
        // btnFind
        //
        this.btnFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnFind.Location = new System.Drawing.Point(714, 5);
        this.btnFind.Name = "btnFind";
        this.btnFind.Size = new System.Drawing.Size(75, 24);
        this.btnFind.TabIndex = 5;
        this.btnFind.Text = "Find";
        this.btnFind.UseVisualStyleBackColor = true;
        this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
        //
        // splitContainer
        //
        this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer.Location = new System.Drawing.Point(3, 34);
        this.splitContainer.Name = "splitContainer";
        //
        // splitContainer.Panel1
        //
        this.splitContainer.Panel1.Controls.Add(this.treeView);
        //
        // splitContainer.Panel2
        //
        this.splitContainer.Panel2.Controls.Add(this.webBrowser);
        this.splitContainer.Size = new System.Drawing.Size(786, 491);
        this.splitContainer.SplitterDistance = 260;
        this.splitContainer.TabIndex = 6;
        //
        // treeView
        //
        this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeView.HideSelection = false;
        this.treeView.Location = new System.Drawing.Point(0, 0);
        this.treeView.Name = "treeView";
        this.treeView.Size = new System.Drawing.Size(260, 491);
        this.treeView.TabIndex = 0;
        this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
        //
        // webBrowser
        //
        this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
        this.webBrowser.Location = new System.Drawing.Point(0, 0);
        this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
        this.webBrowser.Name = "webBrowser";
        this.webBrowser.Size = new System.Drawing.Size(522, 491);
        this.webBrowser.TabIndex = 0;
        //
        // tabPgOptions
        //
        this.tabPgOptions.Controls.Add(this.lblFolder);
        this.tabPgOptions.Controls.Add(this.txtFolder);
        this.tabPgOptions.Controls.Add(this.btnSelect);
        this.tabPgOptions.Controls.Add(this.lblUrl);
        this.tabPgOptions.Controls.Add(this.txtUrl);
        this.tabPgOptions.Controls.Add(this.lblLang);
        this.tabPgOptions.Controls.Add(this.cobLang);
        this.tabPgOptions.Controls.Add(this.lblDepthTocLevel);
        this.tabPgOptions.Controls.Add(this.txtDepthTocLevel);
        this.tabPgOptions.Controls.Add(this.chkAutoReplaceUrls);
        this.tabPgOptions.Controls.Add(this.btnBrowse);
        this.tabPgOptions.Location = new System.Drawing.Point(4, 22);
        this.tabPgOptions.Name = "tabPgOptions";
        this.tabPgOptions.Padding = new System.Windows.Forms.Padding(3);
        this.tabPgOptions.Size = new System.Drawing.Size(792, 528);
        this.tabPgOptions.TabIndex = 1;
        this.tabPgOptions.Text = "Options";
        this.tabPgOptions.UseVisualStyleBackColor = true;
        //
        // lblFolder
        //
        this.lblFolder.AutoSize = true;
        this.lblFolder.Location = new System.Drawing.Point(8, 15);
        this.lblFolder.Name = "lblFolder";
        this.lblFolder.Size = new System.Drawing.Size(39, 13);
        this.lblFolder.TabIndex = 0;
        this.lblFolder.Text = "Folder:";
        //
        // txtFolder
        //
        this.txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
        this.txtFolder.Location = new System.Drawing.Point(130, 12);
        this.txtFolder.Name = "txtFolder";
        this.txtFolder.Size = new System.Drawing.Size(568, 20);
        this.txtFolder.TabIndex = 1;
        //
        // btnSelect
        //
        this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnSelect.Location = new System.Drawing.Point(704, 10);
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.Size = new System.Drawing.Size(80, 24);
        this.btnSelect.TabIndex = 2;
        this.btnSelect.Text = "Select...";
        this.btnSelect.UseVisualStyleBackColor = true;
        this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
        //
        // lblUrl
        //
        this.lblUrl.AutoSize = true;
        this.lblUrl.Location = new System.Drawing.Point(8, 45);
        this.lblUrl.Name = "lblUrl";
        this.lblUrl.Size = new System.Drawing.Size(32, 13);
        this.lblUrl.TabIndex = 3;
        this.lblUrl.Text = "URL:";
        //
        // txtUrl
        //
        this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
        this.txtUrl.Location = new System.Drawing.Point(130, 42);
        this.txtUrl.Name = "txtUrl";
        this.txtUrl.Size = new System.Drawing.Size(654, 20);
        this.txtUrl.TabIndex = 4;
        //
        // lblLang
        //
        this.lblLang.AutoSize = true;
        this.lblLang.Location = new System.Drawing.Point(8, 75);
        this.lblLang.Name = "lblLang";
        this.lblLang.Size = new System.Drawing.Size(58, 13);
        this.lblLang.TabIndex = 5;
        this.lblLang.Text = "Language:";
        //
        // cobLang
        //
        this.cobLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cobLang.FormattingEnabled = true;
        this.cobLang.Items.AddRange(new object[] {
          "en-us",
          "ru-ru"});
        this.cobLang.Location = new System.Drawing.Point(130, 72);
        this.cobLang.Name = "cobLang";
        this.cobLang.Size = new System.Drawing.Size(120, 21);
        this.cobLang.TabIndex = 6;
        //
        // lblDepthTocLevel
        //
        this.lblDepthTocLevel.AutoSize = true;
        this.lblDepthTocLevel.Location = new System.Drawing.Point(8, 105);
        this.lblDepthTocLevel.Name = "lblDepthTocLevel";
        this.lblDepthTocLevel.Size = new System.Drawing.Size(91, 13);
        this.lblDepthTocLevel.TabIndex = 7;
        this.lblDepthTocLevel.Text = "Depth of TOC level:";
        //
        // txtDepthTocLevel
        //
        this.txtDepthTocLevel.Location = new System.Drawing.Point(130, 102);
        this.txtDepthTocLevel.Name = "txtDepthTocLevel";
        this.txtDepthTocLevel.Size = new System.Drawing.Size(60, 20);
        this.txtDepthTocLevel.TabIndex = 8;
        //
        // chkAutoReplaceUrls
        //
        this.chkAutoReplaceUrls.AutoSize = true;
        this.chkAutoReplaceUrls.Location = new System.Drawing.Point(11, 134);
        this.chkAutoReplaceUrls.Name = "chkAutoReplaceUrls";
        this.chkAutoReplaceUrls.Size = new System.Drawing.Size(172, 17);
        this.chkAutoReplaceUrls.TabIndex = 9;
        this.chkAutoReplaceUrls.Text = "Replace links with local files";
        this.chkAutoReplaceUrls.UseVisualStyleBackColor = true;
        //
        // btnBrowse
        //
        this.btnBrowse.Location = new System.Drawing.Point(11, 164);
        this.btnBrowse.Name = "btnBrowse";
        this.btnBrowse.Size = new System.Drawing.Size(80, 24);
        this.btnBrowse.TabIndex = 10;
        this.btnBrowse.Text = "Browse";
        this.btnBrowse.UseVisualStyleBackColor = true;
        this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
        //
        // statusStrip
        //
        // AutoSize is off so the strip keeps its height while the label is empty (Mono shrinks an
        // auto-sized strip with no text to a few pixels).
        this.statusStrip.AutoSize = false;
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.toolStripStatusLabel,
          this.toolStripProgressBar});
        this.statusStrip.Location = new System.Drawing.Point(0, 578);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Size = new System.Drawing.Size(800, 22);
        this.statusStrip.TabIndex = 2;
        //
        // toolStripStatusLabel
        //
        this.toolStripStatusLabel.Name = "toolStripStatusLabel";
        this.toolStripStatusLabel.Spring = true;
        this.toolStripStatusLabel.Text = "";
        this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // toolStripProgressBar
        //
        this.toolStripProgressBar.Maximum = 100;
        this.toolStripProgressBar.Name = "toolStripProgressBar";
        this.toolStripProgressBar.Size = new System.Drawing.Size(150, 16);
        this.toolStripProgressBar.Visible = false;
        //
        // frmTimer
        //
        this.frmTimer.Interval = 200;
        this.frmTimer.Tick += new System.EventHandler(this.frmTimer_Tick);
        //
        // w
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 600);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.menuStrip);
        this.MainMenuStrip = this.menuStrip;
        this.MinimumSize = new System.Drawing.Size(480, 320);
        this.Name = "MainWindow";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "UrlDownLoader";
        this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
        this.menuStrip.ResumeLayout(false);
        this.menuStrip.PerformLayout();
        this.tabControl.ResumeLayout(false);
        this.tabPgBrowse.ResumeLayout(false);
        this.tabPgBrowse.PerformLayout();
        this.splitContainer.Panel1.ResumeLayout(false);
        this.splitContainer.Panel2.ResumeLayout(false);
        this.splitContainer.ResumeLayout(false);
        this.tabPgOptions.ResumeLayout(false);
        this.tabPgOptions.PerformLayout();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
      }
      #endregion
    }
  }
}
