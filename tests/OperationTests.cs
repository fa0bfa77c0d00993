/*
 * Runs the window's menu operations against a TestSite. These are rebuilding the TOC, updating one
 * node, downloading everything, stopping or replacing a running operation, and the siteInfo.xml
 * and AdditionalLinks.xml files that Browse and Close write. Most tests begin with Browsed, which
 * returns a window that has already browsed the start page. Each then starts an operation and
 * pumps messages until TestSite.Idle holds before checking files and nodes. DelayMs slows each
 * response, so Terminate or a second Browse arrives while downloads are still in flight.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace UrlDownLoader.Tests
{
  /// <summary>
  /// The menu's long operations, siteInfo.xml and what closing the window saves.
  /// </summary>
  [Collection("Windows")]
  public class OperationTests
  {
    /// <summary>
    /// Lists every node depth first, each parent before its children, by FullPath, so "Page A\\Page
    /// C" is Page C under Page A.
    /// </summary>
    static string[] Paths(TreeNodeCollection nodes) =>
      nodes.Cast<TreeNode>().SelectMany(n => new[] { n.FullPath }.Concat(Paths(n.Nodes))).ToArray();

    /// <summary>
    /// The caller owns the returned window and must dispose or close it.
    /// </summary>
    static MainForm.MainWindow Browsed(TestSite site)
    {
      var main = site.Window();
      main.Browse();
      Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
      return main;
    }

    [Fact]
    public void RefreshTocRebuildsTheSameTreeEachTime()
    {
      using (var site = new TestSite())
      using (var main = Browsed(site))
      {
        // Selecting Page A downloads a.html, so the rebuild below has its children; clearing the
        // selection keeps UpdateNode and selection out of the comparison.
        main.treeView.SelectedNode = main.treeView.Nodes[0];
        main.treeView.SelectedNode = null;
        main.LoadTOCAll();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        var first = Paths(main.treeView.Nodes);
        main.LoadTOCAll();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        Assert.Equal(first, Paths(main.treeView.Nodes));
        // Home is listed but has no children of its own in the rebuilt tree.
        Assert.Equal(new[] { "Page A", "Page A\\Page C", "Page A\\Home", "Page B", "Missing" }, first);
      }
    }

    [Fact]
    public void UpdateNodeDownloadsTheNodesPageAgainOnlyWithANodeSelected()
    {
      using (var site = new TestSite())
      using (var main = Browsed(site))
      {
        main.treeView.SelectedNode = main.treeView.Nodes[0];
        // With the links rewritten, the node of a.htm still stands for a.html.
        main.ReplaceAllLinks();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        main.LoadTOCAll();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        Assert.Equal(site.Root + "a.html", main.treeView.Nodes[0].Tag);
        // The site now serves different text for a.html, so a new download shows up in a.htm.
        site.Pages["a.html"] = TestSite.Page("A", "Changed <a href=\"b.html\">Page B</a>");
        main.treeView.SelectedNode = null;
        main.UpdateNode();
        // With no node selected, UpdateNode starts nothing: the timer stays off and the saved file
        // is unchanged.
        Assert.False(main.frmTimer.Enabled);
        Assert.DoesNotContain("Changed", site.Saved("a.htm"));

        main.treeView.SelectedNode = main.treeView.Nodes[0];
        main.UpdateNode();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        Assert.Contains("Changed", site.Saved("a.htm"));
        Assert.Equal(new[] { "Page A", "Page B", "Missing" }, main.treeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
        // The node's old children, Page C and Home, are replaced by the single link of the changed
        // page.
        Assert.Equal("Page B", main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
        Assert.Empty(site.Dialogs);
      }
    }

    [Fact]
    public void DownloadAllSavesEveryPageAndListsTheBrokenLinkAsOneError()
    {
      // A 100 ms delay per page keeps the operation running long enough for the progress bar to be
      // seen above zero.
      using (var site = new TestSite { DelayMs = 100 })
      using (var main = site.Window())
      {
        int progress = 0;
        main.DownloadAll();
        // The assignment inside the condition is always true; it only records the highest progress
        // value seen while pumping.
        Assert.True(TestSite.PumpUntil(() => (progress = Math.Max(progress, main.toolStripProgressBar.Value)) >= 0 && TestSite.Idle(main)));
        // Unlike BrowseAll at depth 2, DownloadAll also saves d.htm, three levels down.
        Assert.Equal(new[] { "a.htm", "b.htm", "c.htm", "d.htm", "start.htm" }, Directory.GetFiles(site.Folder, "*.htm").Select(Path.GetFileName).OrderBy(f => f));
        Assert.True(progress > 0);
        // The broken link yields exactly one dialog, titled Error.
        Assert.Equal(new[] { "Error" }, site.Dialogs);
        Assert.True(main.downloadAllToolStripMenuItem.Enabled);
      }
    }

    [Fact]
    public void TerminateStopsDownloadAllAndTheMenusComeBack()
    {
      using (var site = new TestSite { DelayMs = 300 })
      using (var main = site.Window())
      {
        main.DownloadAll();
        // The condition never holds, so this only pumps briefly to let the download start before
        // it is stopped.
        TestSite.PumpUntil(() => false, 1);
        main.TerminateOperation();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        Assert.True(main.downloadAllToolStripMenuItem.Enabled);
        Assert.False(main.terminateOperationToolStripMenuItem.Enabled);
        // The wait is longer than the site delay, so any download still pending would have written
        // d.htm by now.
        Thread.Sleep(1000);
        Assert.False(File.Exists(Path.Combine(site.Folder, "d.htm")));
      }
    }

    [Fact]
    public void BrowseDuringDownloadAllCancelsItAndBrowsesAgain()
    {
      using (var site = new TestSite { DelayMs = 300 })
      using (var main = site.Window())
      {
        main.DownloadAll();
        TestSite.PumpUntil(() => false, 1);
        main.Browse();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main) && main.treeView.Nodes.Count == 3));
        // The operation left running is the new browse, not the cancelled DownloadAll.
        Assert.Equal(WebTools.Operation.Tags.BrowseAll, main.runningOperation.Tag);
        Thread.Sleep(1000);
        Assert.False(File.Exists(Path.Combine(site.Folder, "d.htm")));
      }
    }

    [Fact]
    public void LoadTocCompletesWithTheErrorEntryOrWhenCancelled()
    {
      using (var site = new TestSite { DelayMs = 500 })
      {
        var tree = new TreeView();
        var status = new WebTools.StatusStripValues();
        WebTools.LoadTOC(status, new CancellationTokenSource(), tree, null, site.Folder, 0, 0, site.Root + "missing.html", "en-us", false,
          new System.Collections.Generic.HashSet<string>(), new System.Collections.Generic.HashSet<string>());
        // No pumping is needed: LoadTOC has finished by the time it returns.
        Assert.True(status.OperationCompleted);
        Assert.Equal("GetDataToView()", Assert.Single(status.ListErrors).Item1);

        status.Reset();
        var cancel = new CancellationTokenSource();
        // Cancellation comes after 100 ms, well before the first 500 ms page arrives, so the tree
        // stays empty yet the operation still counts as completed.
        cancel.CancelAfter(100);
        WebTools.LoadTOC(status, cancel, tree, null, site.Folder, 0, 0, site.Root + "start.html", "en-us", false,
          new System.Collections.Generic.HashSet<string>(), new System.Collections.Generic.HashSet<string>());
        Assert.True(status.OperationCompleted);
        Assert.Empty(tree.Nodes);
      }
    }

    [Fact]
    public void BrowseWritesSiteInfoAndRewritesItForAnotherLanguage()
    {
      using (var site = new TestSite())
      using (var main = Browsed(site))
      {
        string file = Path.Combine(site.Folder, "siteInfo.xml");
        // siteInfo.xml records the start URL and language of the last browse.
        Assert.Equal(site.Root + "start.html", main.getObjFromFileSiteInfo(file).url);
        Assert.Equal("en-us", main.getObjFromFileSiteInfo(file).lang);
        main.cobLang.SelectedItem = "ru-ru";
        main.Browse();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        // Browsing again in another language rewrites the stored language in the same file.
        Assert.Equal("ru-ru", main.getObjFromFileSiteInfo(file).lang);
        Assert.Contains("start.html ru-ru", site.Requests);
      }
    }

    [Fact]
    public void ClosingSavesTheAdditionalLinksThatBrowseLoaded()
    {
      using (var site = new TestSite())
      {
        new XElement("AdditionalLinks", new XElement("link", new XAttribute("url", site.Root + "d.html"), new XAttribute("title", "Page D")))
          .Save(Path.Combine(site.Folder, "AdditionalLinks.xml"));
        var main = Browsed(site);
        // The file is deleted after Browse read it, so it can only reappear if Close writes the
        // links kept in memory.
        File.Delete(Path.Combine(site.Folder, "AdditionalLinks.xml"));
        main.Close();
        var saved = XElement.Load(Path.Combine(site.Folder, "AdditionalLinks.xml"));
        Assert.Equal(site.Root + "d.html", (string)saved.Element("link").Attribute("url"));

        // A folder with no links of its own doesn't take those of the folder browsed before.
        main = Browsed(site);
        string other = Path.Combine(site.Folder, "other");
        main.txtFolder.Text = other;
        main.Browse();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        main.Close();
        // The second folder had no AdditionalLinks.xml, so none is written there.
        Assert.False(File.Exists(Path.Combine(other, "AdditionalLinks.xml")));
      }
    }
  }
}
