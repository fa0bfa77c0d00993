/*
 * Main window that mirrors a web site into a local folder and browses the saved pages in a tree
 * and an embedded browser. Browse, DownloadAll, LoadTOCAll, UpdateNode and ReplaceAllLinks each
 * start one background WebTools operation. Each one snapshots the folder, URL and language,
 * disables the other commands and starts frmTimer. The timer polls the shared statusStripValues to
 * update the status strip. When the operation reports completion, the timer re-enables the
 * commands, shows collected errors and may start a follow-up. A non-null cancelltionSource marks
 * an operation as running, and a second command while one runs cancels it instead of starting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace UrlDownLoader
{
  public static partial class MainForm
  {
    public partial class MainWindow : System.Windows.Forms.Form
    {
      internal System.ComponentModel.Container components;

      internal TabControl tabControl;
      internal TabPage tabPgBrowse;
      internal SplitContainer splitContainer;
      internal TreeView treeView;
      internal WebBrowser webBrowser;
      internal TabPage tabPgOptions;
      internal MenuStrip menuStrip;
      internal ToolStripMenuItem fileToolStripMenuItem;
      internal ToolStripMenuItem exitToolStripMenuItem;
      internal ToolStripMenuItem windowToolStripMenuItem;
      internal ToolStripMenuItem aboutToolStripMenuItem;
      internal ToolStripMenuItem openToolStripMenuItem;
      internal ToolStripMenuItem downloadAllToolStripMenuItem;
      internal ToolStripMenuItem relplaceAllLinksToolStripMenuItem;
      internal ToolStripMenuItem terminateOperationToolStripMenuItem;
      internal ToolStripMenuItem refreshTOCToolStripMenuItem;
      internal ToolStripMenuItem updateNodeToolStripMenuItem;
      internal ToolStripSeparator toolStripSeparator1;
      internal ToolStripSeparator toolStripSeparator2;
      internal Button btnSelect;
      internal TextBox txtFolder;
      internal Label lblFolder;
      internal TextBox txtUrl;
      internal Label lblUrl;
      internal FolderBrowserDialog folderBrowserDialog;
      internal Button btnBrowse;
      internal ComboBox cobLang;
      internal Label lblLang;
      internal Button btnSyncWithTOC;
      internal Button btnGoForward;
      internal Button btnGoBack;
      internal Button btnFind;
      internal TextBox txtQuery;
      internal TextBox txtDepthTocLevel;
      internal Label lblDepthTocLevel;
      internal CheckBox chkAutoReplaceUrls;
      internal StatusStrip statusStrip;
      internal ToolStripStatusLabel toolStripStatusLabel;
      internal ToolStripProgressBar toolStripProgressBar;
      internal System.Windows.Forms.Timer frmTimer;

      /// <summary>
      /// Progress, status text, error list and the completed/terminated flags, written by the
      /// WebTools operation and read by frmTimer_Tick on each tick.
      /// </summary>
      public WebTools.StatusStripValues statusStripValues = new WebTools.StatusStripValues();

      /// <summary>
      /// Non-null only while an operation runs. Each start method creates it, TerminateOperation
      /// cancels it, and frmTimer_Tick disposes it and sets it back to null.
      /// </summary>
      internal CancellationTokenSource cancelltionSource;

      /// <summary>
      /// Snapshot of txtFolder taken when an operation starts, so later edits to the text box don't
      /// affect that run. frmTimer_Tick uses it for follow-ups and empties it after a normal
      /// finish.
      /// </summary>
      internal string currentFolder;

      internal string currentUrl;

      internal string currentLang;

      /// <summary>
      /// The operation frmTimer_Tick checks after a normal finish to choose a follow-up: LoadTOCAll
      /// after a download that added XML files, or navigation to the start page after BrowseAll.
      /// </summary>
      public WebTools.Operation runningOperation;

      /// <summary>
      /// After a cancelled run, frmTimer_Tick restarts Browse only when this is BrowseAll.
      /// </summary>
      public WebTools.Operation nextOperation;

      /// <summary>
      /// Count of *.xml files in the folder just before DownloadAll. If the count grows by the end
      /// of the run, the contents tree is reloaded.
      /// </summary>
      internal int lastXmlFiles;

      /// <summary>
      /// Case-insensitive file name sets passed to every WebTools call. Browse clears both before
      /// each run, so names from an earlier folder are not reused.
      /// </summary>
      internal HashSet<string> hsFilesInFolder = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      internal HashSet<string> hsFilesInSubfolder = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      /// <summary>
      /// Contents of AdditionalLinks.xml in the chosen folder, or null when that file is absent. It
      /// is loaded by Browse and written back in MainWindow_Closing.
      /// </summary>
      public XElement additionalLinks;

      public MainWindow()
      {
        InitializeComponent();

        // Preselects the first language so that (string)cobLang.SelectedItem, which every
        // operation passes on, is not null when the list has items.
        if ((cobLang.SelectedIndex == -1) && (cobLang.Items.Count > 0))
          cobLang.SelectedIndex = 0;
      }
      protected override void Dispose(bool disposing)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        };

        base.Dispose(disposing);
      }

      /// <summary>
      /// Empties the tree and blanks the browser. With showMessage the browser shows the localized
      /// "no document loaded" text. Nothing is written to the browser if it has never had a
      /// document.
      /// </summary>
      public void ClearAllViewObjs(bool showMessage)
      {
        if (treeView.Nodes.Count > 0)
        {
          treeView.Nodes.Clear();
        };

        if (webBrowser.Document != null)
        {
          webBrowser.DocumentText = string.Empty;
          if (showMessage)
            webBrowser.Document.Write("<HTML><BODY><CENTER>" + Resoures.ModuleResoures.GetAppResourceString("NoAnyLoadedDoc") + "</CENTER></BODY></HTML>");
          webBrowser.Refresh();
        }
        else
        { };

        // Lets the message loop repaint the cleared controls before a long call that may follow on
        // the UI thread.
        Application.DoEvents();
      }

      /// <summary>
      /// Like ClearAllViewObjs but keeps the tree and always writes the "no document loaded" page.
      /// </summary>
      public void ClearBrowser()
      {
        if (webBrowser.Document != null)
        {
          webBrowser.DocumentText = string.Empty;
          webBrowser.Document.Write("<HTML><BODY><CENTER>" + Resoures.ModuleResoures.GetAppResourceString("NoAnyLoadedDoc") + "</CENTER></BODY></HTML>");
          webBrowser.Refresh();
        }
        else
        { };
      }
      /// <summary>
      /// An empty list does nothing, two or more entries open the errors dialog, and exactly one is
      /// shown as "first item -&gt; second item" in an error message box.
      /// </summary>
      public void ShowListErrors(FSharpList<Tuple<string, string>> lstErr)
      {
        if (lstErr.Length <= 0)
          return;

        // Clears the wait cursor first so that the dialog is not shown under a busy cursor.
        Application.UseWaitCursor = false;

        if (lstErr.Length > 1)
        {
          var errFrm = new ErrorsForm.ErrorsDialog(lstErr);
          errFrm.ShowDialog(this);
        }
        else
        {
          MessageBox.Show(this,
            lstErr[0].Item1 + " -> " + lstErr[0].Item2,
            Resoures.ModuleResoures.GetAppResourceString("CaptionError"),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        };
      }
      /// <summary>
      /// Only requests cancellation and marks the run as terminated. Clean-up happens later in
      /// frmTimer_Tick once the run reports completion. Without a running operation the call does
      /// nothing.
      /// </summary>
      public void TerminateOperation()
      {
        if (cancelltionSource != null)
        {
          // Set before Cancel so that frmTimer_Tick takes the terminated branch and the status
          // strip shows the "wait for completion" marker.
          statusStripValues.OperationTerminated = true;
          toolStripStatusLabel.Text = Resoures.ModuleResoures.GetAppResourceString("StatusTerminated");
          terminateOperationToolStripMenuItem.Enabled = false;
          cancelltionSource.Cancel();
        }
        else
        { };
      }

      /// <summary>
      /// Shows the folder dialog. On OK the path goes into txtFolder and into the settings, which
      /// are saved, and the result is true.
      /// </summary>
      public bool SelectFolder()
      {
        if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
        {
          txtFolder.Text = folderBrowserDialog.SelectedPath;

          var settings = new Properties.Settings();
          settings.LastPathConfig = folderBrowserDialog.SelectedPath;
          settings.Save();

          return true;
        }
        else
          return false;
      }

      /// <summary>
      /// Reads siteInfo.xml through SiteInfo's DataContract.
      /// </summary>
      public SiteInfo getObjFromFileSiteInfo(string path)
      {
        using (var stream = File.OpenRead(path))
          return (SiteInfo)new DataContractSerializer(typeof(SiteInfo)).ReadObject(stream);
      }

      /// <summary>
      /// Writes the URL and the language into siteInfo.xml through SiteInfo's DataContract; false
      /// when the file can't be written.
      /// </summary>
      public bool SaveAsFileSiteInfo(string url, string lang, string path)
      {
        try
        {
          // File.Create overwrites an existing file, so the record always holds exactly one URL
          // and language pair.
          using (var stream = File.Create(path))
            new DataContractSerializer(typeof(SiteInfo)).WriteObject(stream, new SiteInfo(FSharpOption<string>.Some(url), FSharpOption<string>.Some(lang)));
          return true;
        }
        catch (Exception)
        {
          return false;
        };
      }

      /// <summary>
      /// Does nothing unless both the folder and the URL are filled in. Creates the folder if
      /// needed and keeps siteInfo.xml in step with the current URL and language. Then it either
      /// starts BrowseAll or cancels the running operation so that BrowseAll starts again
      /// afterwards.
      /// </summary>
      public void Browse()
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (!string.IsNullOrEmpty(txtUrl.Text)))
        {
          var file_siteInfo = Path.Combine(txtFolder.Text, "siteInfo.xml");

          if (!Directory.Exists(txtFolder.Text))
          {
            Directory.CreateDirectory(txtFolder.Text);
          };

          if (Directory.Exists(txtFolder.Text))
          {
            if (File.Exists(file_siteInfo))
            {
              var siteInfo = getObjFromFileSiteInfo(file_siteInfo);

              // An existing record is rewritten only when its URL or language differs from the
              // form, for example after pointing an old folder at another site.
              if ((siteInfo.m_url.CompareTo(txtUrl.Text) != 0) || (siteInfo.m_lang.CompareTo((string)cobLang.SelectedItem) != 0))
              {
                File.Delete(file_siteInfo);

                SaveAsFileSiteInfo(txtUrl.Text, (string)cobLang.SelectedItem, file_siteInfo);
              };
            }
            else
            {
              SaveAsFileSiteInfo(txtUrl.Text, (string)cobLang.SelectedItem, file_siteInfo);
            };

            // While another operation runs, Browse cancels it and sets nextOperation to BrowseAll.
            // frmTimer_Tick sees that after the cancelled run ends and calls Browse again.
            if (cancelltionSource != null)
            {
              nextOperation = WebTools.Operation.BrowseAll;
              TerminateOperation();
            }
            else
            {
              // A running timer means the previous run has not been cleaned up yet, so nothing is
              // started.
              if (!frmTimer.Enabled)
              {
                ClearAllViewObjs(false);

                statusStripValues.Reset();

                frmTimer.Start();

                runningOperation = WebTools.Operation.BrowseAll;
                nextOperation = WebTools.Operation.None;

                refreshTOCToolStripMenuItem.Enabled = false;

                downloadAllToolStripMenuItem.Enabled = false;
                relplaceAllLinksToolStripMenuItem.Enabled = false;
                updateNodeToolStripMenuItem.Enabled = false;

                terminateOperationToolStripMenuItem.Enabled = true;
                btnBrowse.Enabled = false;

                cancelltionSource = new CancellationTokenSource();
                currentFolder = txtFolder.Text;
                currentUrl = txtUrl.Text;
                currentLang = (string)cobLang.SelectedItem;

                // The extra links file is reread on each Browse, so edits made to it outside the
                // program are picked up. Without the file, the previous run's links are dropped.
                var pathFileAdditionalLinks = Path.Combine(txtFolder.Text, "AdditionalLinks.xml");

                if (File.Exists(pathFileAdditionalLinks))
                {
                  additionalLinks = XElement.Load(pathFileAdditionalLinks);
                }
                else
                { additionalLinks = null; };

                hsFilesInFolder.Clear();
                hsFilesInSubfolder.Clear();
                var files = Directory.GetFiles(currentFolder, "*.htm");

                // Folders with more than 1500 saved .htm pages turn off automatic link replacement
                // and, if no depth is given, limit the tree depth to 1. Smaller folders turn
                // replacement on and clear the depth field, which then passes 0.
                if (files.Length > 1500)
                {
                  if (chkAutoReplaceUrls.Checked)
                    chkAutoReplaceUrls.Checked = false;

                  if (string.IsNullOrEmpty(txtDepthTocLevel.Text))
                    txtDepthTocLevel.Text = "1";
                }
                else
                {
                  if (!chkAutoReplaceUrls.Checked)
                    chkAutoReplaceUrls.Checked = true;

                  if (!string.IsNullOrEmpty(txtDepthTocLevel.Text))
                    txtDepthTocLevel.Text = string.Empty;
                };

                // An empty or non-numeric depth field is passed as 0.
                WebTools.BrowseAll(treeView, statusStripValues, cancelltionSource,
                  chkAutoReplaceUrls.Checked, additionalLinks, currentLang,
                  int.TryParse(txtDepthTocLevel.Text, out int depth) ? depth : 0,
                  0, currentFolder, currentUrl, hsFilesInFolder, hsFilesInSubfolder);
              }
              else
              { };
            };
          }
          else
          { };
        }
        else
        { }
      }

      /// <summary>
      /// Starts WebTools.DownloadAll over the folder. When another operation is running, it only
      /// cancels that one, with no restart.
      /// </summary>
      public void DownloadAll()
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (!string.IsNullOrEmpty(txtUrl.Text)))
        {
          if (cancelltionSource != null)
          {
            nextOperation = WebTools.Operation.None;
            TerminateOperation();
          }
          else
          {
            if (!frmTimer.Enabled)
            {
              statusStripValues.Reset();

              frmTimer.Start();

              terminateOperationToolStripMenuItem.Enabled = true;
              downloadAllToolStripMenuItem.Enabled = false;

              refreshTOCToolStripMenuItem.Enabled = false;

              relplaceAllLinksToolStripMenuItem.Enabled = false;
              updateNodeToolStripMenuItem.Enabled = false;

              btnBrowse.Enabled = false;

              runningOperation = WebTools.Operation.DownloadAll;
              nextOperation = WebTools.Operation.None;

              cancelltionSource = new CancellationTokenSource();
              currentFolder = txtFolder.Text;
              currentUrl = txtUrl.Text;
              currentLang = (string)cobLang.SelectedItem;

              // Shows the "searching data" status at once, because counting the folder's files
              // below runs on the UI thread before the download starts.
              statusStripValues.StatusLabelValue = Resoures.ModuleResoures.GetAppResourceString("StatusSearchData") + " - " + currentFolder;
              toolStripStatusLabel.Text = statusStripValues.StatusLabelValue;
              Application.DoEvents();

              // Baseline for the check in frmTimer_Tick. For example, 40 files now and 52 at the
              // end trigger LoadTOCAll.
              lastXmlFiles = Directory.GetFiles(currentFolder, "*.xml").Length;

              WebTools.DownloadAll(statusStripValues, cancelltionSource, additionalLinks, currentFolder, currentUrl, currentLang, chkAutoReplaceUrls.Checked, hsFilesInFolder, hsFilesInSubfolder);
            }
            else
            { };
          };
        }
        else
        { };
      }
      /// <summary>
      /// Rebuilds the whole contents tree from the saved pages through WebTools.LoadTOC, with the
      /// same start-or-cancel rule as the other commands.
      /// </summary>
      public void LoadTOCAll()
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (!string.IsNullOrEmpty(txtUrl.Text)))
        {
          if (cancelltionSource != null)
          {
            nextOperation = WebTools.Operation.None;
            TerminateOperation();
          }
          else
          {
            if (!frmTimer.Enabled)
            {
              statusStripValues.Reset();

              frmTimer.Start();

              terminateOperationToolStripMenuItem.Enabled = true;
              downloadAllToolStripMenuItem.Enabled = false;

              refreshTOCToolStripMenuItem.Enabled = false;

              relplaceAllLinksToolStripMenuItem.Enabled = false;
              updateNodeToolStripMenuItem.Enabled = false;

              btnBrowse.Enabled = false;

              runningOperation = WebTools.Operation.AddChildNodes;
              // nextOperation is set to ReplaceAll here, but frmTimer_Tick checks nextOperation
              // only for BrowseAll and only after a cancel.
              nextOperation = WebTools.Operation.ReplaceAll;

              cancelltionSource = new CancellationTokenSource();
              currentFolder = txtFolder.Text;
              currentUrl = txtUrl.Text;
              currentLang = (string)cobLang.SelectedItem;

              WebTools.LoadTOC(statusStripValues, cancelltionSource,
                treeView, additionalLinks, currentFolder, 0, 0, currentUrl, currentLang, chkAutoReplaceUrls.Checked, hsFilesInFolder, hsFilesInSubfolder);
            }
            else
            { };
          };
        }
        else
        { };
      }

      /// <summary>
      /// Downloads the page of the selected node again and rebuilds the contents tree from the
      /// saved start page. With no node selected nothing happens.
      /// </summary>
      public void UpdateNode()
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (!string.IsNullOrEmpty(txtUrl.Text)) && (treeView.SelectedNode != null))
        {
          if (cancelltionSource != null)
          {
            nextOperation = WebTools.Operation.None;
            TerminateOperation();
          }
          else
          {
            if (!frmTimer.Enabled)
            {
              statusStripValues.Reset();

              frmTimer.Start();

              terminateOperationToolStripMenuItem.Enabled = true;
              downloadAllToolStripMenuItem.Enabled = false;

              refreshTOCToolStripMenuItem.Enabled = false;

              relplaceAllLinksToolStripMenuItem.Enabled = false;
              updateNodeToolStripMenuItem.Enabled = false;

              btnBrowse.Enabled = false;

              runningOperation = WebTools.Operation.AddChildNodes;
              nextOperation = WebTools.Operation.None;

              cancelltionSource = new CancellationTokenSource();
              currentFolder = txtFolder.Text;
              currentUrl = txtUrl.Text;
              currentLang = (string)cobLang.SelectedItem;

              // The URL is read before the tree is cleared, because clearing removes the selected
              // node.
              var nodeUrl = (string)treeView.SelectedNode.Tag;
              treeView.Nodes.Clear();

              // Reloads the tree starting from the local copy of the site's start page, and
              // downloads the saved node URL again.
              WebTools.LoadAllChildNodes(statusStripValues, cancelltionSource,
                treeView, additionalLinks, currentFolder, Path.Combine(currentFolder, WebTools.GetLocalFileForUrl(currentUrl)),
                0, 0, nodeUrl, currentLang, chkAutoReplaceUrls.Checked, hsFilesInFolder, hsFilesInSubfolder);
            }
            else
            { };
          };
        }
        else
        { };
      }

      /// <summary>
      /// Runs WebTools.ReplaceAll on the saved pages in the folder, using only hsFilesInFolder,
      /// with the same start-or-cancel rule as the other commands.
      /// </summary>
      public void ReplaceAllLinks()
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (!string.IsNullOrEmpty(txtUrl.Text)))
        {
          if (cancelltionSource != null)
          {
            nextOperation = WebTools.Operation.None;
            TerminateOperation();
          }
          else
          {
            if (!frmTimer.Enabled)
            {
              statusStripValues.Reset();

              frmTimer.Start();

              terminateOperationToolStripMenuItem.Enabled = true;
              downloadAllToolStripMenuItem.Enabled = false;

              refreshTOCToolStripMenuItem.Enabled = false;

              relplaceAllLinksToolStripMenuItem.Enabled = false;
              updateNodeToolStripMenuItem.Enabled = false;

              btnBrowse.Enabled = false;

              runningOperation = WebTools.Operation.ReplaceAll;
              nextOperation = WebTools.Operation.None;

              cancelltionSource = new CancellationTokenSource();
              currentFolder = txtFolder.Text;
              currentUrl = txtUrl.Text;
              currentLang = (string)cobLang.SelectedItem;

              WebTools.ReplaceAll(statusStripValues, cancelltionSource,
                currentFolder, currentUrl, hsFilesInFolder);
            }
            else
            { };
          };
        }
        else
        { };
      }

      /// <summary>
      /// Searches the saved .htm files by item name and title, writes the result page to search.tmp
      /// in the folder and shows it. Unlike the other commands, this runs on the UI thread with a
      /// wait cursor.
      /// </summary>
      public void Search()
      {
        if ((!string.IsNullOrEmpty(txtQuery.Text)) && (!string.IsNullOrEmpty(txtFolder.Text)))
        {
          try
          {
            Application.UseWaitCursor = true;
            Application.DoEvents();

            // Each inner list holds one hit as pairs of strings, which GenHtmlForQueryResult turns
            // into an HTML page.
            FSharpList<FSharpList<Tuple<string, string>>> resultQuery =
              SearchTools.SearchUserQuery(txtFolder.Text, ".htm", "System.ItemName,System.Title", txtQuery.Text);

            var resHtmlQuery = SearchTools.GenHtmlForQueryResult(txtFolder.Text, txtQuery.Text, resultQuery);

            // The old result file is deleted first, so each search starts from an empty file.
            var file_Search = Path.Combine(txtFolder.Text, "search.tmp");

            if (File.Exists(file_Search))
            {
              File.Delete(file_Search);
            }
            else
            { };

            WebTools.SaveAsFile(file_Search, resHtmlQuery);

            webBrowser.Navigate(file_Search);

            Application.UseWaitCursor = false;
          }
          catch (Exception ex)
          {
            // Any error in the query or in writing the file is shown in full in a message box, and
            // the cursor is restored.
            Application.UseWaitCursor = false;

            MessageBox.Show(this,
              ex.ToString(),
              Resoures.ModuleResoures.GetAppResourceString("CaptionError"),
              MessageBoxButtons.OK, MessageBoxIcon.Error);
          };
        }
        else
        { };
      }

      /// <summary>
      /// Selects the tree node for the page shown in the browser. First it looks up the page's own
      /// URL, then its canonical URL, among the node keys at every tree level.
      /// </summary>
      private void btnSyncWithTOC_Click(object sender, EventArgs e)
      {
        if (webBrowser.Document != null)
        {
          // The pattern removes a server page extension, so "…/intro.aspx" becomes "…/intro". The
          // dot is a regex wildcard, so it also matches any character followed by "asp". Node keys
          // are compared in this form.
          var url = Regex.Replace(WebTools.GetUrlForHtmlDoc(webBrowser.DocumentText), ".asp[x]{0,1}", string.Empty);

          if (!string.IsNullOrEmpty(url))
          {
            // TreeNodeCollection.Find matches on the node's Name key, and the second argument
            // makes it search all descendants.
            var nodes = treeView.Nodes.Find(url, true);

            if ((nodes != null) && (nodes.Length > 0))
            {
              treeView.SelectedNode = nodes[0];
            }
            else
            {
              // Fallback when no node has the page URL: the same extension stripping is applied to
              // the canonical URL of the document.
              var canonicalUrl = Regex.Replace(WebTools.GetCanonicalUrlForHtmlDoc(webBrowser.DocumentText), ".asp[x]{0,1}", string.Empty);

              if (!string.IsNullOrEmpty(canonicalUrl))
              {
                var canonicalNodes = treeView.Nodes.Find(canonicalUrl, true);

                if ((canonicalNodes != null) && (canonicalNodes.Length > 0))
                  treeView.SelectedNode = canonicalNodes[0];
              }
              else
              { };
            };
          }
          else
          { };
        }
        else
        { };
      }

      private void btnGoForward_Click(object sender, EventArgs e)
      {
        webBrowser.GoForward();
      }

      private void btnGoBack_Click(object sender, EventArgs e)
      {
        webBrowser.GoBack();
      }

      /// <summary>
      /// Shows the page behind the selected node. A saved page is opened directly and gets its
      /// child nodes built on first selection. A missing page is downloaded through GetDataToView,
      /// then its children are added and it is shown.
      /// </summary>
      private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
      {
        var node = e.Node;
        var tag = (string)node.Tag;
        // True for any node under the localized "Additionally" branch, because the branch name is
        // part of FullPath.
        bool isAdditionally = node.FullPath.Contains(Resoures.ModuleResoures.GetAppResourceString("Additionally"));
        int level = node.Level;

        // The "#Additionally#" tag marks the group node of the extra links, which has no page of
        // its own.
        if (!string.Equals(tag, "#Additionally#"))
        {
          // The local file name is the last segment of the URL with its extension replaced by
          // ".htm", so "…/guide.aspx" maps to "guide.htm" in the folder.
          var fileHtm = Path.Combine(txtFolder.Text, Path.GetFileNameWithoutExtension(tag) + ".htm");
          var tokenSource = new CancellationTokenSource();

          if (File.Exists(fileHtm))
          {
            // Child nodes are built only once. A node that already has children just navigates.
            if (node.Nodes.Count == 0)
            {
              Application.UseWaitCursor = true;
              Application.DoEvents();

              // The depth limit is measured from this node. For example, a depth of 2 at level 3
              // gives 5, and an empty or non-numeric field gives 0.
              WebTools.AddChildNodes(null, tokenSource.Token, treeView, node, additionalLinks, txtFolder.Text,
                int.TryParse(txtDepthTocLevel.Text, out int depth) ? (depth + level) : 0,
                0, level, fileHtm);
            }
            else
            { };

            webBrowser.Navigate(fileHtm);
            Application.UseWaitCursor = false;
          }
          else
          {
            // Missing pages are fetched except for a node under the "Additionally" branch whose
            // parent tag contains "#Additionally#", which is then skipped.
            if ((!isAdditionally) || (!((string)node.Parent.Tag).Contains("#Additionally#")))
            {
              Application.UseWaitCursor = true;
              Application.DoEvents();

              try
              {
                // Returns the local file the page was saved to and a list of errors collected on
                // the way.
                var dataToView = WebTools.GetDataToView(additionalLinks, txtFolder.Text, tag, (string)cobLang.SelectedItem,
                  chkAutoReplaceUrls.Checked, hsFilesInFolder, hsFilesInSubfolder);
                var lstErr = dataToView.Item2;
                var fileLocal = dataToView.Item1;
                var oldName = Path.GetFileNameWithoutExtension(tag);
                var newName = Path.GetFileNameWithoutExtension(fileLocal);

                // When the page was saved under a different name, every occurrence of the old name
                // in the tag is replaced. For example, tag "…/setup" saved as "setup-2.htm"
                // becomes "…/setup-2", so the next selection finds the file.
                if (!string.Equals(oldName, newName))
                {
                  node.Tag = Regex.Replace(tag, Regex.Escape(oldName), newName);
                }
                else
                { };

                // If nothing was saved, the node stays as it is and the browser keeps its current
                // page.
                if (File.Exists(fileLocal))
                {
                  WebTools.AddChildNodes(null, tokenSource.Token, treeView, node, additionalLinks, txtFolder.Text,
                    int.TryParse(txtDepthTocLevel.Text, out int depth) ? (depth + level) : 0,
                    0, level, fileLocal);

                  webBrowser.Navigate(fileLocal);

                  // Errors are shown only after the page is displayed, so the dialog appears over
                  // the loaded page.
                  if (lstErr.Length > 0)
                    ShowListErrors(lstErr);
                }
                else
                { };
              }
              catch (Exception ex)
              {
                Application.UseWaitCursor = false;

                MessageBox.Show(this,
                  ex.ToString(),
                  Resoures.ModuleResoures.GetAppResourceString("CaptionError"),
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
              };

              Application.UseWaitCursor = false;
            }
            else
            { };
          };
        }
        else
        { };
      }

      private void btnBrowse_Click(object sender, EventArgs e)
      {
        Browse();
      }

      private void btnFind_Click(object sender, EventArgs e)
      {
        Search();
      }

      /// <summary>
      /// A newly chosen folder empties the views and shows the "no document loaded" page. The Open
      /// menu below chooses a folder and starts Browse at once.
      /// </summary>
      private void btnSelect_Click(object sender, EventArgs e)
      {
        if (SelectFolder())
          ClearAllViewObjs(true);
      }

      private void openToolStripMenuItem_Click(object sender, EventArgs e)
      {
        if (SelectFolder())
          Browse();
      }

      /// <summary>
      /// Clicking this separator closes the form, as Exit does.
      /// </summary>
      private void toolStripSeparator1_Click(object sender, EventArgs e)
      {
        Close();
      }

      private void downloadAllToolStripMenuItem_Click(object sender, EventArgs e)
      {
        DownloadAll();
      }

      private void relplaceAllLinksToolStripMenuItem_Click(object sender, EventArgs e)
      {
        ReplaceAllLinks();
      }

      private void refreshTOCToolStripMenuItem_Click(object sender, EventArgs e)
      {
        LoadTOCAll();
      }

      private void updateNodeToolStripMenuItem_Click(object sender, EventArgs e)
      {
        UpdateNode();
      }

      private void terminateOperationToolStripMenuItem_Click(object sender, EventArgs e)
      {
        TerminateOperation();
      }

      private void toolStripSeparator2_Click(object sender, EventArgs e)
      {
        Close();
      }

      private void exitToolStripMenuItem_Click(object sender, EventArgs e)
      {
        Close();
      }

      private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
      {
        var aboutFrm = new AboutBox.AboutDialog();
        aboutFrm.ShowDialog(this);
      }

      /// <summary>
      /// Polls the running operation. When it has finished, the tick cleans up and chooses any
      /// follow-up. On every tick it then copies progress and status text from statusStripValues to
      /// the status strip.
      /// </summary>
      private void frmTimer_Tick(object sender, EventArgs e)
      {
        // A null source also counts as finished, so a timer left running with no operation stops
        // on the next tick.
        if (statusStripValues.OperationCompleted || (cancelltionSource == null))
        {
          frmTimer.Stop();

          if (statusStripValues.ListErrors.Length > 0)
            ShowListErrors(statusStripValues.ListErrors);

          // Disposing and clearing the source is what lets the next start method begin a new run.
          if (cancelltionSource != null)
          {
            cancelltionSource.Dispose();
            cancelltionSource = null;
          }
          else
          { };

          // Each command is re-enabled only if it is off, so this block can run after any
          // operation whatever it had disabled.
          if (!downloadAllToolStripMenuItem.Enabled)
            downloadAllToolStripMenuItem.Enabled = true;

          if (terminateOperationToolStripMenuItem.Enabled)
            terminateOperationToolStripMenuItem.Enabled = false;

          if (!refreshTOCToolStripMenuItem.Enabled)
            refreshTOCToolStripMenuItem.Enabled = true;

          if (!updateNodeToolStripMenuItem.Enabled)
            updateNodeToolStripMenuItem.Enabled = true;

          if (!relplaceAllLinksToolStripMenuItem.Enabled)
            relplaceAllLinksToolStripMenuItem.Enabled = true;

          if (!btnBrowse.Enabled)
            btnBrowse.Enabled = true;

          if (!statusStripValues.OperationTerminated)
          {
            // Reset before the follow-up, so that an operation it starts keeps its own state.
            statusStripValues.Reset();

            // After DownloadAll, the tree is reloaded only when new XML files appeared. After
            // BrowseAll, the browser opens the local copy of the start page on the Browse tab.
            if (runningOperation.Tag == WebTools.Operation.Tags.DownloadAll)
            {
              if (Directory.GetFiles(currentFolder, "*.xml").Length > lastXmlFiles)
                LoadTOCAll();
            }
            else if (runningOperation.Tag == WebTools.Operation.Tags.BrowseAll)
            {
              webBrowser.Navigate(Path.Combine(currentFolder, WebTools.GetLocalFileForUrl(currentUrl)));
              tabControl.SelectedTab = tabPgBrowse;
            }
            else
            { };

            // The snapshots are cleared only after a normal finish. The follow-ups above still
            // need them, and LoadTOCAll takes fresh ones.
            currentFolder = string.Empty;
            currentUrl = string.Empty;
            currentLang = string.Empty;
          }
          else
          {
            statusStripValues.Reset();

            // Restarts Browse after a cancel that Browse requested.
            if (nextOperation.Tag == WebTools.Operation.Tags.BrowseAll)
              Browse();
          };
        }
        else
        { };

        try
        {
          // Progress appears only when the bar value is above zero. For example, CurCount 30 and
          // MaxCount 120 give "[30/120 (25.00%)] ", with two decimals in the current culture's
          // format.
          var progressText = (statusStripValues.ProgressBarValue > 0)
            ? "[" + statusStripValues.CurCount.ToString() + "/" + statusStripValues.MaxCount.ToString() + " ("
              + (statusStripValues.CurCount * 100d / statusStripValues.MaxCount).ToString("F") + "%)] "
            : string.Empty;

          // While a cancel is pending, a localized "wait for completion" marker is placed before
          // the status text.
          var waitText = statusStripValues.OperationTerminated
            ? " [" + Resoures.ModuleResoures.GetAppResourceString("StatusWaitCompletion") + "] "
            : string.Empty;

          var statusText = progressText + waitText + statusStripValues.StatusLabelValue;

          // The label and the bar are assigned only when their values change, so an unchanged tick
          // leaves the controls untouched.
          if (toolStripStatusLabel.Text.CompareTo(statusText) != 0)
            toolStripStatusLabel.Text = statusText;

          if (toolStripProgressBar.Value != statusStripValues.ProgressBarValue)
          {
            toolStripProgressBar.Value = statusStripValues.ProgressBarValue;

            // The bar is shown only while there is progress to show, and is hidden again when the
            // value returns to zero.
            if (statusStripValues.ProgressBarValue > 0)
            {
              if (!toolStripProgressBar.Visible)
                toolStripProgressBar.Visible = true;
            }
            else
            {
              if (toolStripProgressBar.Visible)
                toolStripProgressBar.Visible = false;
            };
          }
          else
          { };
        }
        catch (Exception)
        { };
      }

      /// <summary>
      /// Before the window closes, the extra links are written back to AdditionalLinks.xml in the
      /// current folder. Nothing is written when no folder is set, no links were loaded, or the
      /// element has no content.
      /// </summary>
      private void MainWindow_Closing(object sender, CancelEventArgs e)
      {
        if ((!string.IsNullOrEmpty(txtFolder.Text)) && (additionalLinks != null) && (!additionalLinks.IsEmpty))
        {
          additionalLinks.Save(Path.Combine(txtFolder.Text, "AdditionalLinks.xml"));
        }
        else
        { };
      }
    }
  }
}
