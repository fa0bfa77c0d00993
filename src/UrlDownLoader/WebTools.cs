using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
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
            string url
            )
        {
			// Names are compared with OrdinalIgnoreCase, so files whose names differ only in
			// letter case count as one entry.
			HashSet<string> 
            // Множество пройденных файлов (чистые файлы без прехода на новый уровень)
            hsFilesInFolder = new HashSet<string>(StringComparer.OrdinalIgnoreCase),
            // Файлы скачанные в подкаталогах
            hsFilesInSubfolder = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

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
                    for (; 
                        string.IsNullOrEmpty(folder = Path.Combine("..", Path.GetFileNameWithoutExtension(WebTools.hq(url))));
                        folder = folder + (char)(((int)'a') + StaticInfo.rand.Next(5)))
                        ;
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
                    await WebTools.CollectFilesAndNodes(treeView, folder, url, string.Empty, 0,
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
                        // Directory.Delete without recursion throws unless Subfolder is empty by
                        // now.
                        Directory.Delete(subfolder);
                    } // --if (hsFilesInSubfolder.Count > 0)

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
                            hsFilesInFolder.UnionWith(Directory.GetFiles(folder, "*" + ".htm").Select(f => Path.GetFileName(f)));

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
    }
}
