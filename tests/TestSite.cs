/*
 * Serves a fixed set of HTML pages from an HttpListener on a free loopback port and gives tests a
 * shown main window pointed at them. A background thread answers each request from Pages, records
 * it in Requests and waits DelayMs first. Tests pump window messages with PumpUntil until a
 * condition holds, often Idle, while a timer closes any modal dialog and keeps its caption in
 * Dialogs. Dispose stops the listener, which ends the serving thread, and deletes the temporary
 * Folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace UrlDownLoader.Tests
{
  /// <summary>
  /// A small site on 127.0.0.1: start links to a (relative), b (absolute), a missing page and
  /// another host; a links to sub/c, c to ../d, so d lies three levels down.
  /// </summary>
  public sealed class TestSite : IDisposable
  {
    readonly HttpListener listener = new HttpListener();
    public readonly string Root;
    /// <summary>
    /// Keys are paths below /site/, such as "sub/c.html"; Serve reads them under a lock on this
    /// dictionary.
    /// </summary>
    public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
    /// <summary>
    /// Each entry is the page path, a space and the Accept-Language header, such as "a.html en".
    /// </summary>
    public readonly List<string> Requests = new List<string>();
    public int DelayMs;
    public readonly List<string> Dialogs = new List<string>();
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "udl-" + Guid.NewGuid().ToString("N"));

    public TestSite()
    {
      // Binding port 0 lets the system choose an unused port, which is then reused for the
      // listener.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Root = "http://127.0.0.1:" + port + "/site/";
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      listener.Start();
      Pages["start.html"] = Page("Start", "<a href=\"#top\">Top</a> <a href=\"a.html\">Page A</a> <a href=\"" + Root + "b.html\">Page <b>B</b></a> <a href=\"missing.html\">Missing</a> <a href=\"http://example.invalid/x.html\">Elsewhere</a>");
      Pages["a.html"] = Page("A", "<a href=\"sub/c.html\">Page C</a> <a href=\"start.html\">Home</a>");
      Pages["b.html"] = Page("B", "<a href=\"a.html\">Page A</a>");
      Pages["sub/c.html"] = Page("C", "<a href=\"../d.html\">Page D</a>");
      Pages["d.html"] = Page("D", "The end.");
      Directory.CreateDirectory(Folder);
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public static string Page(string title, string body) =>
      "<html><head><title>" + title + "</title></head><body>" + body + "</body></html>";

    public string Saved(string name) => File.ReadAllText(Path.Combine(Folder, name));

    void Serve()
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        // GetContext throws once Dispose closes the listener, which ends this thread.
        try { context = listener.GetContext(); } catch (Exception) { return; }
        // "/site/sub/c.html" becomes "sub/c.html", matching the keys of Pages.
        string path = context.Request.Url.AbsolutePath.Substring("/site/".Length), page;
        lock (Requests)
          Requests.Add(path + " " + context.Request.Headers["Accept-Language"]);
        Thread.Sleep(DelayMs);
        bool found;
        lock (Pages)
          found = Pages.TryGetValue(path, out page);
        // Unknown paths get status 404 with the body "not found".
        byte[] body = Encoding.UTF8.GetBytes(found ? page : "not found");
        context.Response.StatusCode = found ? 200 : 404;
        context.Response.ContentType = "text/html; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
      }
    }

    /// <summary>
    /// Pumps the window messages (timer, continuations) until done holds or the time is up.
    /// </summary>
    public static bool PumpUntil(Func<bool> done, int seconds = 30)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      while (!done() && DateTime.Now < end)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
      // Checks again, so a condition met just at the deadline still counts as done.
      return done();
    }

    /// <summary>
    /// The main window, shown, with its folder and URL set to this site, as the program has it.
    /// </summary>
    public MainForm.MainWindow Window()
    {
      // Async continuations then run on this thread's message loop, which PumpUntil drives.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      var main = new MainForm.MainWindow();
      main.Show();
      main.txtFolder.Text = Folder;
      main.txtUrl.Text = Root + "start.html";
      // The errors that the timer shows are modal: close them, keeping their captions.
      var closer = new System.Windows.Forms.Timer { Interval = 100 };
      closer.Tick += (s, e) =>
      {
        // Closing a form changes OpenForms, so a copy is enumerated.
        foreach (Form dialog in new List<Form>(Application.OpenForms.Cast<Form>()))
          if (dialog != main && dialog.Visible)
          {
            Dialogs.Add(dialog.Text);
            dialog.Close();
          }
      };
      closer.Start();
      // Stops the timer from firing after the window is gone.
      main.Disposed += (s, e) => closer.Dispose();
      return main;
    }

    /// <summary>
    /// True when frmTimer is not enabled and cancelltionSource is null.
    /// </summary>
    public static bool Idle(MainForm.MainWindow main) => !main.frmTimer.Enabled && main.cancelltionSource == null;

    public void Dispose()
    {
      listener.Close();
      // A folder that cannot be deleted is left behind without failing the test.
      try { Directory.Delete(Folder, true); } catch (Exception) { }
    }
  }
}
