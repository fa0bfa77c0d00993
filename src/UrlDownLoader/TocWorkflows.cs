/*
 * Builds two F# async workflows as chains of closure objects that download a root page and then
 * fill a WinForms TreeView with child nodes. In each chain an outer closure wraps the work in
 * try/with, followed by a trailing step that sets OperationCompleted. The work first registers an
 * OnCancel handler that also sets that flag. Then, under Using so the registration is disposed at
 * the end, it calls GetDataToView, appends the returned errors and, if the returned local file
 * exists, calls AddChildNodes. The ga chain (fx, gm, gl, gk, handler fy) tags errors "LoadTOC()"
 * and builds the tree from the downloaded file; the gi chain (gf, ge, gd, gc, handler gg) tags
 * them "LoadAllChildNodes()" and builds it from the captured file argument. Every step shares one
 * StatusStripValues instance, which carries the status label, progress maximum, error list and
 * completion flag.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;

namespace UrlDownLoader
{
public static partial class WebTools
{
	internal partial class fy : FSharpFunc<Exception, FSharpAsync<Unit>> 
	{
		/// <summary>
		/// Exception handler for the LoadTOC chain, that is fx and everything it binds. It records
		/// the exception as a (source, text) pair and returns an empty async, so the exception does
		/// not propagate and ga's Combine goes on to fz.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Exception error)
		{
			StackOverflowException overflow = error as StackOverflowException;
			// Any exception other than StackOverflowException takes this branch; statusStripValues
			// is checked for null only on the overflow path below.
			if (overflow == null)
			{
				// Cons puts the newest entry at the head, so with existing errors [a] a failure
				// gives [(LoadTOC(), text); a].
				statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("LoadTOC()", error.ToString()), statusStripValues.ListErrors);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			else
			{
				if (!LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<WebTools.StatusStripValues>(statusStripValues, null))
				{
					// On this path ListErrors is replaced by a one-entry list built on Empty, so
					// entries recorded earlier are no longer in it.
					statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("LoadTOC()", overflow.ToString()), FSharpList<Tuple<string, string>>.Empty);
					return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
				}
				// With a null statusStripValues nothing is recorded, and the exception is still
				// swallowed.
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
		}
	}

	/// <summary>
	/// Trailing step of ga's Combine: it runs once the try/with finishes, whether the body
	/// succeeded or fy handled an exception, and marks the operation completed.
	/// </summary>
	[Serializable]
	internal class fz : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		internal fz(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			statusStripValues.OperationCompleted = true;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Entry closure for the LoadTOC chain; because each step is a separate object, every captured
	/// argument is copied forward into the next closure it creates.
	/// </summary>
	internal class ga : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		/// <summary>
		/// Only its Token is read, for AddChildNodes in gk; the OnCancel handlers react to the
		/// async's own cancellation, which this code does not tie to this source.
		/// </summary>
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		/// <summary>
		/// hsFilesInFolder is passed to GetDataToView and later sets the progress maximum in gk;
		/// hsFilesInSubfolder is only passed to GetDataToView.
		/// </summary>
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal ga(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// Shape is Combine(TryWith(Delay fx, fy), Delay fz); Delay keeps fx from building its
			// workflow until the async runs, so exceptions from the later steps, including
			// GetDataToView in gl, are raised inside the try and reach fy.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Combine<Unit>(ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith<Unit>(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.fx(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder)), new WebTools.fy(statusStripValues)), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.fz(statusStripValues)));
		}
	}

	/// <summary>
	/// Callback handed to FSharpAsync.OnCancel by gf; it runs only if cancellation happens while
	/// the registration scoped by ge is alive, and sets the same flag as gh.
	/// </summary>
	[Serializable]
	internal class gb : FSharpFunc<Unit, Unit> 
	{
		public WebTools.StatusStripValues statusStripValues;
		internal gb(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
		public override Unit Invoke(Unit unitVar0)
		{
			// Returning null is how F# unit is represented on the .NET side.
			statusStripValues.OperationCompleted = true;
			return null;
		}
	}

	/// <summary>
	/// Final step of the LoadAllChildNodes chain, created by gd after GetDataToView has returned;
	/// lfHtm holds the local path that call produced.
	/// </summary>
	internal class gc : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public string file;
		public int depthTocLevel;
		public int limitChildItems;
		public HashSet<string> hsFilesInFolder;
		public string lfHtm;
		internal gc(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, HashSet<string> hsFilesInFolder, string lfHtm)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.file = file;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.hsFilesInFolder = hsFilesInFolder;
			this.lfHtm = lfHtm;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// If no file exists at that path, this step completes with Zero and the status label
			// keeps the root-page message set in gd.
			if (File.Exists(lfHtm))
			{
				statusStripValues.StatusLabelValue = Resoures.ModuleResoures.GetAppResourceString("StatusDwnLoadTOC");
				// The progress maximum is the number of entries in hsFilesInFolder; with 40 names
				// in the set, MaxCount becomes 40.
				statusStripValues.MaxCount = hsFilesInFolder.Count;
				// Pumps pending window messages so the new label and maximum can be painted before
				// the synchronous AddChildNodes call holds the thread.
				Application.DoEvents();
				// Unlike gk, which passes lfHtm, this passes the captured file argument, so the
				// path checked for existence and the path the tree is built from can differ.
				WebTools.AddChildNodes(statusStripValues, cancelltionSource.Token, treeView, null, additionalLinks, folder, depthTocLevel, limitChildItems, 0, file);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Body run under Using in the LoadAllChildNodes chain: it downloads the root page and then
	/// defers the tree step to gc; cancelRegistration is owned by ge's Using and is not touched
	/// here.
	/// </summary>
	internal class gd : FSharpFunc<IDisposable, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public string file;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal gd(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.file = file;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(IDisposable cancelRegistration)
		{
			statusStripValues.StatusLabelValue = Resoures.ModuleResoures.GetAppResourceString("StatusDwnLoadRootPage");
			// GetDataToView runs synchronously when this closure is invoked and returns a pair of
			// (local file path, error list).
			Tuple<string, FSharpList<Tuple<string, string>>> result = WebTools.GetDataToView(additionalLinks, folder, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder);
			FSharpList<Tuple<string, string>> errors = result.Item2;
			string localFile = result.Item1;
			FSharpAsync<Unit> logErrors;
			// Errors are appended after those already recorded, keeping their order: existing [a]
			// plus [b; c] gives [a; b; c]. Both branches yield Zero, so this side effect is the
			// only difference between them.
			if (errors.Length > 0)
			{
				statusStripValues.ListErrors = Operators.op_Append<Tuple<string, string>>(statusStripValues.ListErrors, errors);
				logErrors = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			else
			{
				logErrors = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			// Delay makes gc run after logErrors in sequence, with this call's local file passed
			// in as lfHtm.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Combine<Unit>(logErrors, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.gc(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, file, depthTocLevel, limitChildItems, hsFilesInFolder, localFile)));
		}
	}

	/// <summary>
	/// Continuation of the OnCancel bind in gf; it receives the IDisposable registration.
	/// </summary>
	internal class ge : FSharpFunc<IDisposable, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public string file;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal ge(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.file = file;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(IDisposable cancelRegistration)
		{
			// Using ties the registration to gd's workflow and disposes it when gd finishes, on
			// success or exception, so gb cannot fire after that point.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IDisposable, Unit>(cancelRegistration, new WebTools.gd(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, file, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder));
		}
	}

	/// <summary>
	/// Body of the try/with in gi, in the same role as fx in the LoadTOC chain.
	/// </summary>
	internal class gf : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public string file;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal gf(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.file = file;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// OnCancel yields the registration for gb to ge; because it is bound before the
			// download and tree steps, a cancellation during either of them still sets the
			// completion flag.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<IDisposable, Unit>(FSharpAsync.OnCancel(new WebTools.gb(statusStripValues)), new WebTools.ge(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, file, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder));
		}
	}

	[Serializable]
	internal class gg : FSharpFunc<Exception, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		internal gg(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
		/// <summary>
		/// Same handling as fy, except entries are tagged LoadAllChildNodes() so the error list
		/// shows which chain failed.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Exception error)
		{
			StackOverflowException overflow = error as StackOverflowException;
			if (overflow == null)
			{
				statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("LoadAllChildNodes()", error.ToString()), statusStripValues.ListErrors);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			else
			{
				if (!LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<WebTools.StatusStripValues>(statusStripValues, null))
				{
					// As in fy, the overflow path starts a fresh one-entry list instead of
					// prepending to the existing one.
					statusStripValues.ListErrors = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("LoadAllChildNodes()", overflow.ToString()), FSharpList<Tuple<string, string>>.Empty);
					return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
				}
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
		}
	}

	/// <summary>
	/// Trailing step of gi's Combine; it runs after the try/with completes normally or after gg has
	/// handled an exception.
	/// </summary>
	[Serializable]
	internal class gh : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		internal gh(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			statusStripValues.OperationCompleted = true;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Entry closure for the LoadAllChildNodes chain; beyond ga's fields it also captures file,
	/// which becomes the AddChildNodes source in gc.
	/// </summary>
	internal class gi : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public string file;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal gi(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, string file, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.file = file;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// Same Combine/TryWith/Delay shape as ga, with gf as the body, gg as the handler and
			// gh as the trailing step.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Combine<Unit>(ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith<Unit>(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.gf(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, file, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder)), new WebTools.gg(statusStripValues)), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.gh(statusStripValues)));
		}
	}

	/// <summary>
	/// OnCancel callback for the LoadTOC chain, registered in fx and scoped by gm's Using.
	/// </summary>
	[Serializable]
	internal class gj : FSharpFunc<Unit, Unit> 
	{
		public WebTools.StatusStripValues statusStripValues;
		internal gj(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
		public override Unit Invoke(Unit unitVar0)
		{
			statusStripValues.OperationCompleted = true;
			return null;
		}
	}

	/// <summary>
	/// Final step of the LoadTOC chain; it matches gc except that the downloaded file itself is the
	/// source of the tree.
	/// </summary>
	internal class gk : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public int depthTocLevel;
		public int limitChildItems;
		public HashSet<string> hsFilesInFolder;
		public string lfHtm;
		internal gk(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, HashSet<string> hsFilesInFolder, string lfHtm)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.hsFilesInFolder = hsFilesInFolder;
			this.lfHtm = lfHtm;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			if (File.Exists(lfHtm))
			{
				statusStripValues.StatusLabelValue = Resoures.ModuleResoures.GetAppResourceString("StatusDwnLoadTOC");
				// Sizes the progress maximum from hsFilesInFolder before any nodes are added, so
				// the status strip can track progress against that count.
				statusStripValues.MaxCount = hsFilesInFolder.Count;
				Application.DoEvents();
				// Here the checked path and the path given to AddChildNodes are the same lfHtm.
				WebTools.AddChildNodes(statusStripValues, cancelltionSource.Token, treeView, null, additionalLinks, folder, depthTocLevel, limitChildItems, 0, lfHtm);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Body run under Using in the LoadTOC chain; gm creates it after the cancel registration
	/// exists.
	/// </summary>
	internal class gl : FSharpFunc<IDisposable, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal gl(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(IDisposable cancelRegistration)
		{
			statusStripValues.StatusLabelValue = Resoures.ModuleResoures.GetAppResourceString("StatusDwnLoadRootPage");
			// Runs before any tree work; errors returned in the list are merged into ListErrors
			// below rather than raised, so they do not reach fy.
			Tuple<string, FSharpList<Tuple<string, string>>> result = WebTools.GetDataToView(additionalLinks, folder, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder);
			FSharpList<Tuple<string, string>> errors = result.Item2;
			string localFile = result.Item1;
			FSharpAsync<Unit> logErrors;
			if (errors.Length > 0)
			{
				statusStripValues.ListErrors = Operators.op_Append<Tuple<string, string>>(statusStripValues.ListErrors, errors);
				logErrors = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			else
			{
				logErrors = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			// gk receives the local file as lfHtm and, unlike gc, has no separate file field.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Combine<Unit>(logErrors, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WebTools.gk(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, depthTocLevel, limitChildItems, hsFilesInFolder, localFile)));
		}
	}

	internal partial class gm : FSharpFunc<IDisposable, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		/// <summary>
		/// Only stores the captured values; gm's Invoke, which wraps gl in Using, is declared in
		/// the second part of this partial class.
		/// </summary>
		internal gm(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
	}

	/// <summary>
	/// The fields of fy.
	/// </summary>
	[Serializable]
	internal partial class fy
	{
		/// <summary>
		/// The only state fy needs is the shared StatusStripValues that receives the error entry.
		/// </summary>
		public WebTools.StatusStripValues statusStripValues;
		internal fy(WebTools.StatusStripValues statusStripValues)
		{
			this.statusStripValues = statusStripValues;

		}
	}

	/// <summary>
	/// The body of the try/with in ga: the cancel handler gj is registered first and the work
	/// of gm is bound to it.
	/// </summary>
	internal class fx : FSharpFunc<Unit, FSharpAsync<Unit>> 
	{
		public WebTools.StatusStripValues statusStripValues;
		public CancellationTokenSource cancelltionSource;
		public TreeView treeView;
		public XElement additionalLinks;
		public string folder;
		public int depthTocLevel;
		public int limitChildItems;
		public string url;
		public string lang;
		public bool autoReplaceUrls;
		public HashSet<string> hsFilesInFolder;
		public HashSet<string> hsFilesInSubfolder;
		internal fx(WebTools.StatusStripValues statusStripValues, CancellationTokenSource cancelltionSource, TreeView treeView, XElement additionalLinks, string folder, int depthTocLevel, int limitChildItems, string url, string lang, bool autoReplaceUrls, HashSet<string> hsFilesInFolder, HashSet<string> hsFilesInSubfolder)
		{
			this.statusStripValues = statusStripValues;
			this.cancelltionSource = cancelltionSource;
			this.treeView = treeView;
			this.additionalLinks = additionalLinks;
			this.folder = folder;
			this.depthTocLevel = depthTocLevel;
			this.limitChildItems = limitChildItems;
			this.url = url;
			this.lang = lang;
			this.autoReplaceUrls = autoReplaceUrls;
			this.hsFilesInFolder = hsFilesInFolder;
			this.hsFilesInSubfolder = hsFilesInSubfolder;

		}
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// FSharpAsync.OnCancel returns an async that registers gj only when it runs, so the
			// handler is registered only when this body starts inside ga's try/with.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<IDisposable, Unit>(FSharpAsync.OnCancel(new WebTools.gj(statusStripValues)), new WebTools.gm(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder));
		}
	}

	internal partial class gm
	{
		/// <summary>
		/// As ge over gd: Using disposes the OnCancel registration when gl's workflow ends.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(IDisposable cancelRegistration)
		{
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IDisposable, Unit>(cancelRegistration, new WebTools.gl(statusStripValues, cancelltionSource, treeView, additionalLinks, folder, depthTocLevel, limitChildItems, url, lang, autoReplaceUrls, hsFilesInFolder, hsFilesInSubfolder));
		}
	}
}
}
