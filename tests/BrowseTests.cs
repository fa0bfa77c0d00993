/*
 * Tests the main window and the WebTools helpers against a local TestSite. Root serves the pages,
 * Folder receives the saved .htm files, Requests logs each download as the page name plus its
 * language, and Dialogs collects any boxes shown. Browse and ReplaceAllLinks finish later, so
 * their results are checked only after TestSite.PumpUntil sees the window idle. Selecting a node
 * is checked right away, since the asserts follow the assignment with no pumping. The static
 * helpers are also called without a window to check depth and node limits, cancellation and how
 * URLs are read from saved pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.FSharp.Collections;
using Xunit;

namespace UrlDownLoader.Tests
{
  /// <summary>
  /// Browse, node selection, link replacement and the site engine under them.
  /// </summary>
  [Collection("Windows")]
  public class BrowseTests
  {
    /// <summary>
    /// Captions of one level of nodes in display order, so a whole level can be compared with an
    /// expected array in one assertion.
    /// </summary>
    static string[] Texts(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

    [Fact]
    public void BrowseSavesTheStartPageFillsTheTreeAndRewritesLinks()
    {
      using (var site = new TestSite())
      using (var main = site.Window())
      {
        main.cobLang.SelectedItem = "ru-ru";
        main.Browse();
        // The wait also needs the saved start.htm to point at start.htm#top, so it lasts until the
        // link rewriting for the page has run, not just until the download ends.
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main) && site.Saved("start.htm").Contains("start.htm#top")));
        // Both requests for start.html carry ru-ru, so the language picked before Browse reaches
        // every download of the operation.
        Assert.Equal(new[] { "start.html ru-ru", "start.html ru-ru" }, site.Requests);
        Assert.True(File.Exists(Path.Combine(site.Folder, "index.htm")));
        Assert.False(Directory.Exists(Path.Combine(site.Folder, "Subfolder")));
        // One top-level node per link on the start page, in page order; the third stands for a
        // page the site cannot serve.
        Assert.Equal(new[] { "Page A", "Page B", "Missing" }, Texts(main.treeView.Nodes));
        // A node's Tag holds the absolute page URL, Root plus the relative link, not the local
        // file name.
        Assert.Equal(site.Root + "a.html", main.treeView.Nodes[0].Tag);
        // a.html is not saved, so its link stays as the page has it.
        Assert.Contains("href=\"a.html\"", site.Saved("start.htm"));
        // The missing page ends the browse without any error box.
        Assert.Empty(site.Dialogs);
      }
    }

    [Fact]
    public void BrowseAllWithDepthTwoSavesTwoLevelsDownAndSkipsTheMissingPage()
    {
      using (var site = new TestSite())
      using (var main = site.Window())
      {
        var status = new WebTools.StatusStripValues();
        // Called directly with depth 2 and its own StatusStripValues, so the end of the run is
        // read from status.OperationCompleted, not from the window.
        WebTools.BrowseAll(main.treeView, status, new CancellationTokenSource(), true, null, "en-us", 2, 0, site.Folder, site.Root + "start.html", main.hsFilesInFolder, main.hsFilesInSubfolder);
        Assert.True(TestSite.PumpUntil(() => status.OperationCompleted && site.Saved("a.htm").Contains("href=\"c.htm\"")));
        // Depth 2 saves start and two levels below it (a, b, c) but not d.htm, which lies three
        // levels down under c.
        Assert.Equal(new[] { "a.htm", "b.htm", "c.htm", "index.htm", "start.htm" }, Directory.GetFiles(site.Folder).Select(Path.GetFileName).OrderBy(f => f));
        Assert.Contains("href=\"start.htm\"", site.Saved("a.htm"));
        // missing.html is not saved, so its link keeps the relative form it has on the page.
        Assert.Contains("href=\"missing.html\"", site.Saved("start.htm"));
        // The tree still lists Page D from c.htm's links, one level deeper than anything saved.
        Assert.Equal(new[] { "Page C", "Home" }, Texts(main.treeView.Nodes[0].Nodes));
        Assert.Equal(new[] { "Page D" }, Texts(main.treeView.Nodes[0].Nodes[0].Nodes));
        Assert.Empty(main.treeView.Nodes[2].Nodes);
        Assert.Empty(status.ListErrors);
        // The language passed to BrowseAll, not the combo box value, is sent with every request.
        Assert.All(site.Requests, request => Assert.EndsWith(" en-us", request));
      }
    }

    [Fact]
    public void SelectingANodeDownloadsItsPageOnceWithTheLanguage()
    {
      using (var site = new TestSite())
      using (var main = site.Window())
      {
        main.Browse();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        // Language and depth change after the browse, so the selection below must read their
        // current values.
        main.cobLang.SelectedItem = "ru-ru";
        main.txtDepthTocLevel.Text = "1";
        TreeNode pageA = main.treeView.Nodes[0];
        main.treeView.SelectedNode = pageA;
        Assert.Equal(new[] { "Page C", "Home" }, Texts(pageA.Nodes));
        // The request made on selection carries ru-ru, the language chosen after browsing.
        Assert.Contains("a.html ru-ru", site.Requests);
        main.treeView.SelectedNode = main.treeView.Nodes[1];
        main.treeView.SelectedNode = pageA;
        // Leaving the node and selecting it again still gives two children, so a node that is
        // already filled gets no duplicates.
        Assert.Equal(2, pageA.Nodes.Count);
        // The missing page raises nothing and shows nothing.
        main.treeView.SelectedNode = main.treeView.Nodes[2];
        Assert.Empty(main.treeView.Nodes[2].Nodes);
        // A depth that is not a number counts as none, for a saved page and one to download.
        main.txtDepthTocLevel.Text = "x";
        // Home links back to start.htm, which is saved, so its children come from the local file:
        // the start page's three links.
        main.treeView.SelectedNode = pageA.Nodes[1];
        Assert.Equal(new[] { "Page A", "Page B", "Missing" }, Texts(pageA.Nodes[1].Nodes));
        main.treeView.SelectedNode = main.treeView.Nodes[1];
        Assert.Equal(new[] { "Page A" }, Texts(main.treeView.Nodes[1].Nodes));
        // The wait cursor is off again once the selections have returned.
        Assert.False(Application.UseWaitCursor);
        Assert.Empty(site.Dialogs);
      }
    }

    [Fact]
    public void ReplaceAllLinksRewritesLinksToSavedPagesOnly()
    {
      using (var site = new TestSite())
      using (var main = site.Window())
      {
        main.Browse();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        main.treeView.SelectedNode = main.treeView.Nodes[0];
        // Page A was selected, so a.htm is saved by now and its links can be rewritten along with
        // those of start.htm.
        main.ReplaceAllLinks();
        Assert.True(TestSite.PumpUntil(() => TestSite.Idle(main)));
        Assert.Contains("href=\"a.htm\"", site.Saved("start.htm"));
        Assert.Contains("href=\"start.htm\"", site.Saved("a.htm"));
        // b.html was never saved, so its link becomes absolute under Root, while missing.html and
        // the outside link keep their text as written.
        Assert.Contains("href=\"" + site.Root + "b.html\"", site.Saved("start.htm"));
        Assert.Contains("href=\"missing.html\"", site.Saved("start.htm"));
        Assert.Contains("href=\"http://example.invalid/x.html\"", site.Saved("start.htm"));
      }
    }

    [Fact]
    public void GetDataToViewReturnsAMissingPageAsAnErrorEntry()
    {
      using (var site = new TestSite())
      {
        // A page the site cannot serve still gives the local path it would have had, with the
        // extension changed to .htm.
        var result = WebTools.GetDataToView(null, site.Folder, site.Root + "missing.html", "en-us", true, new System.Collections.Generic.HashSet<string>(), null);
        Assert.Equal(Path.Combine(site.Folder, "missing.htm"), result.Item1);
        // The failure comes back as a single error entry keyed by the method name, and no file is
        // written.
        Assert.Equal("GetDataToView()", Assert.Single(result.Item2).Item1);
        Assert.False(File.Exists(result.Item1));
      }
    }

    [Fact]
    public void AddChildNodesKeepsTheLimitTheDepthAndTheAdditionalLinks()
    {
      using (var site = new TestSite())
      {
        foreach (var page in new[] { "start", "a", "sub/c", "d" })
          WebTools.DownloadFile(site.Root + page + ".html", Path.Combine(site.Folder, Path.GetFileName(page) + ".htm"), null);
        var tree = new TreeView();
        var links = new XElement("AdditionalLinks", new XElement("link", new XAttribute("url", site.Root + "extra.aspx"), new XAttribute("title", "Extra")));
        // With 2, 1 and 0, each level keeps one link node and the tree stops two levels down: Page
        // A, then Page C, and nothing under Page C.
        WebTools.AddChildNodes(null, CancellationToken.None, tree, null, links, site.Folder, 2, 1, 0, Path.Combine(site.Folder, "start.htm"));
        // The additional link goes under its own "Additionally" node, after the page nodes.
        Assert.Equal(new[] { "Page A", "Additionally" }, Texts(tree.Nodes));
        Assert.Equal(new[] { "Page C" }, Texts(tree.Nodes[0].Nodes));
        Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
        // The extra node is named by its URL with the .aspx extension dropped.
        Assert.Equal(site.Root + "extra", tree.Nodes[1].Nodes[0].Name);

        // No limit: it goes down every saved page, each once, even through the link back home.
        tree.Nodes.Clear();
        WebTools.AddChildNodes(null, CancellationToken.None, tree, null, null, site.Folder, 0, 0, 0, Path.Combine(site.Folder, "start.htm"));
        Assert.Equal(new[] { "Page D" }, Texts(tree.Nodes[0].Nodes[0].Nodes));
        Assert.Empty(tree.Nodes[0].Nodes[1].Nodes);

        var cancelled = new CancellationTokenSource();
        // The token is cancelled before the call starts.
        cancelled.Cancel();
        tree.Nodes.Clear();
        WebTools.AddChildNodes(null, cancelled.Token, tree, null, null, site.Folder, 0, 0, 0, Path.Combine(site.Folder, "start.htm"));
        // A token that is already cancelled leaves the tree with no nodes at all.
        Assert.Empty(tree.Nodes);
      }
    }

    [Fact]
    public void SavedPagesTellTheirUrlAndCanonicalUrl()
    {
      string html = "<!-- saved from url=(0024)http://127.0.0.1/a.aspx -->\r\n<html><head><link href=\"http://127.0.0.1/A\" rel=\"canonical\"></head></html>";
      // The URL is taken from the saved-from comment that opens the file.
      Assert.Equal("http://127.0.0.1/a.aspx", WebTools.GetUrlForHtmlDoc(html));
      // The canonical link is found even though href comes before rel in the tag.
      Assert.Equal("http://127.0.0.1/A", WebTools.GetCanonicalUrlForHtmlDoc(html));
      Assert.Equal("", WebTools.GetUrlForHtmlDoc("<html></html>"));
      // A link tag whose rel is not canonical gives an empty string, the same result as a page
      // with no such tag.
      Assert.Equal("", WebTools.GetCanonicalUrlForHtmlDoc("<link rel=\"stylesheet\" href=\"s.css\">"));
      // Folder, query and fragment are dropped and .aspx becomes .htm, so dir/page.aspx?id=1#top
      // maps to page.htm.
      Assert.Equal("page.htm", WebTools.GetLocalFileForUrl("http://127.0.0.1/dir/page.aspx?id=1#top"));
    }
  }
}
