using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.Search.Interop;
using Resoures;

namespace UrlDownLoader
{
    public static partial class WebTools
    {
		/// <summary>
		/// Для массового скачивания.
		/// Скачать весь сайт по узловым объектам
		/// </summary>
        public static async void BrowseAll(
            System.Windows.Forms.TreeView treeView,
            StatusStripValues statusStripValues,
            CancellationTokenSource cancelltionSource,
            bool autoReplaceUrls,
            XElement additionalLinks,
            string lang,
            int depthTocLevel,
            int limitChildItems,
            string folder,
            string url,
            // Множество пройденных файлов (чистые файлы без прехода на новый уровень)
            HashSet<string> hsFilesInFolder,
            // Файлы скачанные в подкаталогах
            HashSet<string> hsFilesInSubfolder
            )
        {
            // Every failure is caught and added to ListErrors, and the status strip is still
            // marked completed at the end. The method is async void, so nothing reaches the
            // caller.
            try
            {
                // На отмену операции:
                using (cancelltionSource.Token.Register(() => statusStripValues.OperationCompleted = true))
                {
                    statusStripValues.OperationCompleted = false;

                    // Pumps pending window messages so the status strip shows the reset state
                    // before the long work begins.
                    Application.DoEvents();

                    // ---------------- Main async operation ---------------
                    // Собрать файлы в дереве, начиная от главного файла.
                    // Files from deeper levels land in Subfolder first. They are moved up to
                    // folder once collection ends.
                    string subfolder = Path.Combine(folder, "Subfolder");
                    Directory.CreateDirectory(subfolder);
                        
                    // Скачать index.htm
                    WebTools.DownloadFile(url, Path.Combine(folder, "index.htm"), lang);
                    // The start page is recorded as index.htm, so later link rewriting treats it
                    // like any other local file.
                    hsFilesInFolder.Add("index.htm");
                    statusStripValues.StatusLabelValue = ModuleResoures.GetAppResourceString("StatusBrowse") + " " + folder;
                    // Adds one to depthTocLevel before passing it on. For example, a setting of 2
                    // goes in as 3, because the start page is level 0.
                    await WebTools.CollectFilesAndNodes(treeView, folder, url, lang, string.Empty, 0,
                        hsFilesInFolder, hsFilesInSubfolder, depthTocLevel + 1, limitChildItems);
                    // ---------------- Main async operation ---------------
                    statusStripValues.OperationCompleted = true;

                    // Переместить скачанные файлы из подкаталогов в корень:
                    if (hsFilesInSubfolder.Count > 0)
                    {
                        // File.Move throws if a file of that name already exists in folder. The
                        // catch below then records it as an error.
                        foreach (string sfile in Directory.GetFiles(subfolder))
                            File.Move(sfile, Path.Combine(folder, Path.GetFileName(sfile)));
                        // From here hsFilesInFolder lists every saved page, so link rewriting can
                        // point to any of them.
                        hsFilesInFolder.UnionWith(hsFilesInSubfolder);
                    } // --if (hsFilesInSubfolder.Count > 0)
                    // Directory.Delete without recursion throws unless Subfolder is empty by
                    // now.
                    Directory.Delete(subfolder);

					// Если задействована опция - Заменить ссылки на локальные файлы:
					// Запустить операцию заменить ссылки на локальные файлы.
                    if (autoReplaceUrls) 
                    {
                        // Rewriting runs on a pool thread, and the status strip is updated from
                        // that thread. This loop does not check for cancellation.
                        await System.Threading.Tasks.Task.Run(() =>
                        {
                            statusStripValues.MaxCount = hsFilesInFolder.Count;
                            statusStripValues.CurCount = 0;
                            // Works on a snapshot array, so ReplaceHrefsToLocalFiles can be given
                            // the set while the loop does not enumerate it directly.
                            string[] files = new string[hsFilesInFolder.Count];
                            hsFilesInFolder.CopyTo(files);
                            Application.DoEvents();
                            foreach (string f in files)
                            {
                                statusStripValues.CurCount++;
                                statusStripValues.StatusLabelValue = ModuleResoures.GetAppResourceString("StatusReplaceUrlToHtm") + " - " + f;
                                // CurCount cannot pass MaxCount here. The guard also keeps
                                // MaxCount of zero from reaching the division. Example: CurCount 3
                                // of MaxCount 8 gives 3*100/8 = 37 percent.
                                if (statusStripValues.CurCount > statusStripValues.MaxCount)
                                {
                                    if (statusStripValues.ProgressBarValue != 0)
                                        statusStripValues.ProgressBarValue = 0;
                                }
                                else
                                    statusStripValues.ProgressBarValue = statusStripValues.CurCount * 100 / statusStripValues.MaxCount;
                                Application.DoEvents();
                                WebTools.ReplaceHrefsToLocalFiles(folder, f, hsFilesInFolder);
                            } // --- foreach (string f in files), --Task.Run ----
                        });
                    }
                }
            }
            catch (StackOverflowException e)
            {
                // Only this catch checks statusStripValues for null. Here it replaces the error
                // list with a single entry.
                if (statusStripValues != null)
                    statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("BrowseAll()", e.ToString()), FSharpList<Tuple<string, string>>.Empty);
            }
            catch (Exception e)
            {
                // The newest error goes to the head of the immutable F# list, and earlier entries
                // are kept.
                statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("BrowseAll()", e.ToString()), statusStripValues.ListErrors);
            }
            statusStripValues.OperationCompleted = true;
        }

		/// <summary>
		/// Заменить ссылки на локальные файлы во всех скачанных файлах каталога.
		/// </summary>
        public static async void ReplaceAll(
            StatusStripValues statusStripValues,
            CancellationTokenSource cancelltionSource,
            string folder,
            string url,
            HashSet<string> hsFilesInFolder
            )
        {
            try
            {
                // На отмену операции:
                using (cancelltionSource.Token.Register(() => statusStripValues.OperationCompleted = true))
                {
                    // The main page is expected as the url's base name with ".htm", for example
                    // "page.aspx" becomes "page.htm". If that file is missing, nothing is done.
                    string mainFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(url) + ".htm");
                    if (File.Exists(mainFile))
                    {
                        statusStripValues.StatusLabelValue = ModuleResoures.GetAppResourceString("StatusSearchData") + " - " + folder;
                        // Если список файлов пуст - взять все htm-файлы каталога:
                        if (hsFilesInFolder.Count == 0)
                            hsFilesInFolder.UnionWith(Directory.GetFiles(folder, "*.htm").Select(f => Path.GetFileName(f)));

                        await System.Threading.Tasks.Task.Run(() =>
                        {
                            statusStripValues.MaxCount = hsFilesInFolder.Count;
                            statusStripValues.CurCount = 0;
                            string[] files = new string[hsFilesInFolder.Count];
                            hsFilesInFolder.CopyTo(files);
                            Application.DoEvents();
                            foreach (string f in files)
                            {
                                // Stops between files when cancellation is requested. A file
                                // already being rewritten is finished.
                                if (cancelltionSource.Token.IsCancellationRequested)
                                    break;
                                statusStripValues.CurCount++;
                                statusStripValues.StatusLabelValue = ModuleResoures.GetAppResourceString("StatusReplaceUrlToHtm") + " - " + f;
                                if (statusStripValues.CurCount > statusStripValues.MaxCount)
                                {
                                    if (statusStripValues.ProgressBarValue != 0)
                                        statusStripValues.ProgressBarValue = 0;
                                }
                                else
                                    statusStripValues.ProgressBarValue = statusStripValues.CurCount * 100 / statusStripValues.MaxCount;
                                Application.DoEvents();
                                WebTools.ReplaceHrefsToLocalFiles(folder, f, hsFilesInFolder);
                            }
                        });
                    }
                }
            }
            catch (StackOverflowException e)
            {
                if (statusStripValues != null)
                    statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("ReplaceAll()", e.ToString()), FSharpList<Tuple<string, string>>.Empty);
            }
            catch (Exception e)
            {
                statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("ReplaceAll()", e.ToString()), statusStripValues.ListErrors);
            }
            // Runs after success, cancellation or an error, so the UI always leaves the busy
            // state.
            statusStripValues.OperationCompleted = true;
        }

		/// <summary>
		/// Скачать все страницы сайта.
		/// From the start page, every page of the same site that links reach, with no depth limit,
		/// and every link of additionalLinks, is saved into folder under its local name unless it
		/// is saved there already. A page that fails is an error entry and the others go on.
		/// </summary>
        public static async void DownloadAll(
            StatusStripValues statusStripValues,
            CancellationTokenSource cancelltionSource,
            XElement additionalLinks,
            string folder,
            string url,
            string lang,
            bool autoReplaceUrls,
            HashSet<string> hsFilesInFolder,
            HashSet<string> hsFilesInSubfolder
            )
        {
            // The timer disposes the source once the operation is marked completed, so the token
            // is taken while the source still stands.
            CancellationToken token = cancelltionSource.Token;
            try
            {
                // На отмену операции:
                using (token.Register(() => statusStripValues.OperationCompleted = true))
                {
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        // Local names already queued, so that each page is fetched once.
                        HashSet<string> hsQueued = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        Queue<string> pages = new Queue<string>();
                        foreach (string pageUrl in new[] { url }.Concat(additionalLinks == null ? Enumerable.Empty<string>() : additionalLinks.Elements().Select(link => (string)link.Attribute("url"))))
                            if (hsQueued.Add(WebTools.GetLocalFileForUrl(pageUrl)))
                                pages.Enqueue(pageUrl);
                        statusStripValues.MaxCount = pages.Count;
                        statusStripValues.CurCount = 0;
                        while (pages.Count > 0 && !token.IsCancellationRequested)
                        {
                            string pageUrl = pages.Dequeue();
                            string file = Path.Combine(folder, WebTools.GetLocalFileForUrl(pageUrl));
                            statusStripValues.CurCount++;
                            statusStripValues.StatusLabelValue = ModuleResoures.GetAppResourceString("StatusDwnLoadPage") + " - " + pageUrl;
                            statusStripValues.ProgressBarValue = statusStripValues.CurCount * 100 / statusStripValues.MaxCount;
                            try
                            {
                                if (!File.Exists(file))
                                    WebTools.DownloadFile(pageUrl, file, lang);
                                hsFilesInFolder.Add(Path.GetFileName(file));
                                string html = File.ReadAllText(file);
                                Uri pageUri = new Uri(new Uri(pageUrl), WebTools.GetUrlForHtmlDoc(html));
                                foreach (Match href in Regex.Matches(html, @"<a\s[^>]*?href\s*=\s*[""']([^""'#]*)", RegexOptions.IgnoreCase))
                                {
                                    Uri linkUri;
                                    if (Uri.TryCreate(pageUri, WebUtility.HtmlDecode(href.Groups[1].Value), out linkUri)
                                        && Uri.Compare(linkUri, pageUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0
                                        && hsQueued.Add(WebTools.GetLocalFileForUrl(linkUri.AbsoluteUri)))
                                    {
                                        pages.Enqueue(linkUri.GetLeftPart(UriPartial.Query));
                                        statusStripValues.MaxCount++;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("DownloadAll()", pageUrl + " - " + e.Message), statusStripValues.ListErrors);
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("DownloadAll()", e.ToString()), statusStripValues.ListErrors);
            }
            // Links are rewritten as BrowseAll rewrites them; ReplaceAll then marks the operation
            // completed.
            if (autoReplaceUrls && !token.IsCancellationRequested)
                WebTools.ReplaceAll(statusStripValues, cancelltionSource, folder, url, hsFilesInFolder);
            else
                statusStripValues.OperationCompleted = true;
        }

		/// <summary>
		/// Rebuilds the whole contents tree through the workflow ga: the start page is downloaded
		/// again and the tree is built from it. Its steps pump messages and change the tree, so it
		/// starts on the UI thread.
		/// </summary>
        public static void LoadTOC(StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
        {
            treeView.Nodes.Clear();
            FSharpAsync.StartImmediate(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.ga(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder)), FSharpOption<CancellationToken>.Some(cancelltionSource.Token));
        }

		/// <summary>
		/// Downloads the page of url again and builds the tree from the saved page file, through
		/// the workflow gi, started as LoadTOC starts ga.
		/// </summary>
        public static void LoadAllChildNodes(StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
        {
            FSharpAsync.StartImmediate(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.gi(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, file, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder)), FSharpOption<CancellationToken>.Some(cancelltionSource.Token));
        }

		/// <summary>
		/// Collects the tree as AddChildNodes does, downloading the pages on its way: the page at
		/// level 0 into folder, deeper pages into folder/Subfolder. A name already in either set,
		/// or already saved in folder, is not downloaded again, and its page is gone into once.
		/// parent is the Name of the node to add under, empty for the top of the tree. Every page
		/// is asked for in lang.
		/// </summary>
        public static async Task CollectFilesAndNodes(TreeView treeView, string folder, string url, string lang, string parent, int level,
            HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder, int depthTocLevel, int limitChildItems)
        {
            string name = WebTools.GetLocalFileForUrl(url);
            string file = Path.Combine(folder, name);
            if ((level > 0) && (hsFilesInFolder.Contains(name) || hsFilesInSubfolder.Contains(name)))
                return;
            if (File.Exists(file))
                hsFilesInFolder.Add(name);
            else
            {
                string downloadTo = (level == 0) ? file : Path.Combine(folder, "Subfolder", name);
                try
                {
                    await System.Threading.Tasks.Task.Run(() => WebTools.DownloadFile(url, downloadTo, lang));
                }
                catch (Exception)
                {
                    // A page that can't be had keeps its node without children; the others go on.
                    return;
                }
                file = downloadTo;
                (level == 0 ? hsFilesInFolder : hsFilesInSubfolder).Add(name);
            }

            TreeNode parentNode = string.IsNullOrEmpty(parent) ? null : treeView.Nodes.Find(parent, true)[0];
            TreeNodeCollection nodes = (parentNode == null) ? treeView.Nodes : parentNode.Nodes;
            int firstNew = nodes.Count;
            // A depth of level + 1 keeps AddChildNodes to the nodes of this one page.
            WebTools.AddChildNodes(null, CancellationToken.None, treeView, parentNode, null, folder, level + 1, limitChildItems, level, file);
            if (level + 1 < depthTocLevel)
                foreach (TreeNode node in nodes.Cast<TreeNode>().Skip(firstNew).ToArray())
                    await WebTools.CollectFilesAndNodes(treeView, folder, (string)node.Tag, lang, node.Name, level + 1,
                        hsFilesInFolder, hsFilesInSubfolder, depthTocLevel, limitChildItems);
        }

		/// <summary>
		/// Adds a node for each link of the saved page fileHtm to another page of the same site,
		/// under parentNode or at the top of the tree, in page order, and goes on into the
		/// children whose pages are saved in folder while depthTocLevel is 0 or level + 1 is below
		/// it. A node's Tag is its URL and its Name the URL without ".asp"/".aspx", the key that
		/// btnSyncWithTOC looks up.
		/// </summary>
        public static void AddChildNodes(StatusStripValues statusStripValues, CancellationToken token, TreeView treeView, TreeNode parentNode,
            XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, int level, string fileHtm)
        {
            // Pages gone into in this call, so that none is gone into twice.
            HashSet<string> hsPagesDone = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Path.GetFullPath(fileHtm) };
            Queue<Tuple<TreeNode, string, int>> pages = new Queue<Tuple<TreeNode, string, int>>();
            pages.Enqueue(new Tuple<TreeNode, string, int>(parentNode, fileHtm, level));
            while (pages.Count > 0 && !token.IsCancellationRequested)
            {
                Tuple<TreeNode, string, int> page = pages.Dequeue();
                string html = File.ReadAllText(page.Item2);
                Uri pageUri;
                if (!Uri.TryCreate(WebTools.GetUrlForHtmlDoc(html), UriKind.Absolute, out pageUri))
                    continue;
                // Links are told apart by their local names, so that a link already rewritten to
                // a saved copy counts as the page it names.
                HashSet<string> hsNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Path.GetFileName(page.Item2) };
                List<TreeNode> children = new List<TreeNode>();
                foreach (Match link in Regex.Matches(html, @"<a\s[^>]*?href\s*=\s*[""']([^""'#]*)[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                {
                    if ((limitChildItems > 0) && (children.Count >= limitChildItems))
                        break;
                    Uri linkUri;
                    if (Uri.TryCreate(pageUri, WebUtility.HtmlDecode(link.Groups[1].Value), out linkUri)
                        && Uri.Compare(linkUri, pageUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0
                        && hsNames.Add(WebTools.GetLocalFileForUrl(linkUri.AbsoluteUri)))
                    {
                        string linkUrl = linkUri.GetLeftPart(UriPartial.Query);
                        // A link rewritten to a saved copy stands for the URL that the copy records.
                        string linkFile = Path.Combine(folder, WebTools.GetLocalFileForUrl(linkUrl));
                        string recordedUrl = File.Exists(linkFile) ? WebTools.GetUrlForHtmlDoc(File.ReadLines(linkFile).FirstOrDefault()) : string.Empty;
                        if (recordedUrl.Length > 0)
                            linkUrl = recordedUrl;
                        children.Add(new TreeNode(WebUtility.HtmlDecode(Regex.Replace(link.Groups[2].Value, "<[^>]*>", string.Empty)).Trim())
                            { Tag = linkUrl, Name = Regex.Replace(linkUrl, ".asp[x]{0,1}", string.Empty) });
                    }
                }
                List<TreeNode> added = new List<TreeNode>(children);
                if ((page.Item1 == null) && (additionalLinks != null) && additionalLinks.HasElements)
                {
                    TreeNode additionally = new TreeNode(ModuleResoures.GetAppResourceString("Additionally")) { Tag = "#Additionally#", Name = "#Additionally#" };
                    foreach (XElement link in additionalLinks.Elements())
                        additionally.Nodes.Add(new TreeNode((string)link.Attribute("title")) { Tag = (string)link.Attribute("url"), Name = Regex.Replace((string)link.Attribute("url"), ".asp[x]{0,1}", string.Empty) });
                    added.Add(additionally);
                }
                TreeNodeCollection nodes = (page.Item1 == null) ? treeView.Nodes : page.Item1.Nodes;
                Action addNodes = () => nodes.AddRange(added.ToArray());
                if (treeView.InvokeRequired)
                    treeView.Invoke(addNodes);
                else
                    addNodes();

                if (statusStripValues != null)
                {
                    statusStripValues.CurCount++;
                    statusStripValues.ProgressBarValue = (statusStripValues.CurCount > statusStripValues.MaxCount) ? 0 : statusStripValues.CurCount * 100 / statusStripValues.MaxCount;
                }

                if ((depthTocLevel == 0) || (page.Item3 + 1 < depthTocLevel))
                    foreach (TreeNode child in children)
                    {
                        string file = Path.Combine(folder, WebTools.GetLocalFileForUrl((string)child.Tag));
                        if (File.Exists(file) && hsPagesDone.Add(Path.GetFullPath(file)))
                            pages.Enqueue(new Tuple<TreeNode, string, int>(child, file, page.Item3 + 1));
                    }
            }
        }

		/// <summary>
		/// Downloads url into folder under its local name (of the URL the server redirected to,
		/// where it did), names it in hsFilesInFolder and, when autoReplaceUrls, rewrites its
		/// links. A failed download comes back as an entry ("GetDataToView()", message).
		/// </summary>
        public static Tuple<string, FSharpList<Tuple<string, string>>> GetDataToView(XElement additionalLinks, string folder, string url, string lang,
            bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
        {
            string localFile = Path.Combine(folder, WebTools.GetLocalFileForUrl(url));
            try
            {
                string localName = WebTools.GetLocalFileForUrl(WebTools.DownloadFile(url, localFile, lang));
                if (!string.Equals(localName, Path.GetFileName(localFile)))
                {
                    string redirectedFile = Path.Combine(folder, localName);
                    File.Delete(redirectedFile);
                    File.Move(localFile, redirectedFile);
                    localFile = redirectedFile;
                }
                hsFilesInFolder.Add(localName);
                if (autoReplaceUrls)
                    WebTools.ReplaceHrefsToLocalFiles(folder, localName, hsFilesInFolder);
                return new Tuple<string, FSharpList<Tuple<string, string>>>(localFile, FSharpList<Tuple<string, string>>.Empty);
            }
            catch (Exception e)
            {
                return new Tuple<string, FSharpList<Tuple<string, string>>>(localFile,
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("GetDataToView()", url + " - " + e.Message), FSharpList<Tuple<string, string>>.Empty));
            }
        }

		/// <summary>
		/// In folder/file, each link whose target's local name is in hsFilesInFolder is rewritten
		/// to that name; the other links stay as they are.
		/// </summary>
        public static void ReplaceHrefsToLocalFiles(string folder, string file, HashSet<string> hsFilesInFolder)
        {
            string path = Path.Combine(folder, file);
            string html = File.ReadAllText(path);
            Uri pageUri;
            if (!Uri.TryCreate(WebTools.GetUrlForHtmlDoc(html), UriKind.Absolute, out pageUri))
                return;
            WebTools.SaveAsFile(path, Regex.Replace(html, @"(<a\s[^>]*?href\s*=\s*[""'])([^""']*)", href =>
            {
                Uri linkUri;
                if (Uri.TryCreate(pageUri, WebUtility.HtmlDecode(href.Groups[2].Value), out linkUri)
                    && Uri.Compare(linkUri, pageUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0
                    && hsFilesInFolder.Contains(WebTools.GetLocalFileForUrl(linkUri.AbsoluteUri)))
                    return href.Groups[1].Value + WebTools.GetLocalFileForUrl(linkUri.AbsoluteUri) + linkUri.Fragment;
                return href.Value;
            }, RegexOptions.IgnoreCase));
        }

		/// <summary>
		/// The local file name of a page: the file name of the URL's path without its extension,
		/// plus ".htm"; query and fragment don't count, so "page.aspx?id=1" gives "page.htm".
		/// </summary>
        public static string GetLocalFileForUrl(string url)
        {
            return Path.GetFileNameWithoutExtension(url.Split('?', '#')[0]) + ".htm";
        }

		/// <summary>
		/// HTTP GET of url, with Accept-Language: lang when lang is given, saved to path behind a
		/// first line that records the URL the page came from, which GetUrlForHtmlDoc reads back.
		/// Returns that URL: the one the server redirected to, where it did.
		/// </summary>
        public static string DownloadFile(string url, string path, string lang)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(lang))
                request.Headers[HttpRequestHeader.AcceptLanguage] = lang;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                Match charset = Regex.Match(response.ContentType ?? string.Empty, @"charset=[""']?([\w.:-]+)", RegexOptions.IgnoreCase);
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), charset.Success ? Encoding.GetEncoding(charset.Groups[1].Value) : Encoding.UTF8))
                {
                    string responseUrl = response.ResponseUri.AbsoluteUri;
                    WebTools.SaveAsFile(path, "<!-- saved from url=(" + responseUrl.Length.ToString("0000") + ")" + responseUrl + " -->" + Environment.NewLine + reader.ReadToEnd());
                    return responseUrl;
                }
            }
        }

        public static void SaveAsFile(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

		/// <summary>
		/// The URL that the first line of a saved page records; "" where there is none.
		/// </summary>
        public static string GetUrlForHtmlDoc(string html)
        {
            Match saved = Regex.Match(html ?? string.Empty, @"<!--\s*saved from url=\(\d+\)(\S+?)\s*-->", RegexOptions.IgnoreCase);
            return saved.Success ? saved.Groups[1].Value : string.Empty;
        }

		/// <summary>
		/// The href of the page's &lt;link rel="canonical"&gt;; "" where there is none.
		/// </summary>
        public static string GetCanonicalUrlForHtmlDoc(string html)
        {
            foreach (Match link in Regex.Matches(html ?? string.Empty, @"<link\s[^>]*>", RegexOptions.IgnoreCase))
            {
                Match href = Regex.Match(link.Value, @"\bhref\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase);
                if (Regex.IsMatch(link.Value, @"\brel\s*=\s*[""']?canonical\b", RegexOptions.IgnoreCase) && href.Success)
                    return href.Groups[1].Value;
            }
            return string.Empty;
        }
    }
}
