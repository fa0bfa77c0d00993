/*
 * Checks the main window's startup state, the About dialog, and how ShowListErrors reports errors:
 * one error in a message box, several in an ErrorsDialog. The assembly attribute turns off
 * parallel test runs in this assembly, so the tests take turns with Application.OpenForms and the
 * message loop. CloseModal reads a modal window while it is open: a Windows Forms timer keeps
 * ticking inside the modal loop, finds the window, hands it to the test and closes it, which lets
 * the modal call return.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.FSharp.Collections;
using UrlDownLoader;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UrlDownLoader.Tests
{
  [Collection("Windows")]
  public class WindowTests
  {
    /// <summary>
    /// Builds count pairs, ("k1", "t1") and so on; each one is expected back as a line in the form
    /// "k1 -&gt; t1".
    /// </summary>
    static FSharpList<Tuple<string, string>> Errors(int count) =>
      ListModule.OfSeq(Enumerable.Range(1, count).Select(i => Tuple.Create("k" + i, "t" + i)));

    // Runs the modal call while a timer waits for a window other than the main one, hands it to
    // onForm and closes it.
    static void CloseModal(MainForm.MainWindow main, Action<Form> onForm, Action showModal)
    {
      Form found = null;
      // A Windows Forms timer ticks on the UI thread, so it runs inside the modal call's message
      // loop and may touch the form.
      var timer = new Timer { Interval = 100 };
      timer.Tick += (s, e) =>
      {
        var frm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != main && f.Visible);
        if (frm == null)
          return;
        // Stopping first keeps a later tick from catching a second window while onForm runs.
        timer.Stop();
        found = frm;
        onForm(frm);
        frm.Close();
      };
      timer.Start();
      try
      {
        showModal();
      }
      finally
      {
        // Stopped and disposed even if showModal throws, so no tick reaches a later test.
        timer.Stop();
        timer.Dispose();
      }
      // A null here means no window other than main became visible during the call.
      Assert.NotNull(found);
    }

    [Fact]
    public void MainWindowStarts()
    {
      using (var main = new MainForm.MainWindow())
      {
        main.Show();
        Assert.Equal("UrlDownLoader", main.Text);
        Assert.Contains(main.tabPgBrowse, main.tabControl.TabPages.Cast<TabPage>());
        Assert.Contains(main.tabPgOptions, main.tabControl.TabPages.Cast<TabPage>());
        Assert.Equal(new[] { "File", "Window" }, main.menuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
        Assert.Contains(main.statusStrip, main.Controls.Cast<Control>());
        Assert.False(main.terminateOperationToolStripMenuItem.Enabled);
        Assert.False(main.frmTimer.Enabled);
        // The language box starts on one of the two languages it offers.
        Assert.Contains((string)main.cobLang.SelectedItem, new[] { "en-us", "ru-ru" });
        main.Close();
      }
    }

    [Fact]
    public void AboutShowsTitleAndVersion()
    {
      using (var about = new AboutBox.AboutDialog())
      {
        Assert.Equal("About UrlDownLoader", about.Text);
        Assert.Equal("Version 1.0.0.0", about.labelVersion.Text);
        Assert.Equal(DialogResult.OK, about.okButton.DialogResult);
      }
    }

    [Fact]
    public void SeveralErrorsOpenTheErrorsDialog()
    {
      using (var main = new MainForm.MainWindow())
      {
        main.Show();
        string[] lines = null;
        CloseModal(main, f => lines = ((ErrorsForm.ErrorsDialog)f).txtErrors.Lines,
          () => main.ShowListErrors(Errors(2)));
        // Two errors go to ErrorsDialog, one line per error, in list order.
        Assert.Equal(new[] { "k1 -> t1", "k2 -> t2" }, lines);
        main.Close();
      }
    }

    [Fact]
    public void OneErrorOpensAMessageBox()
    {
      using (var main = new MainForm.MainWindow())
      {
        main.Show();
        Form box = null;
        string text = null;
        CloseModal(main, f =>
        {
          box = f;
          // Mono's message box keeps its text in a private field.
          text = f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .Where(fi => fi.FieldType == typeof(string))
            .Select(fi => (string)fi.GetValue(f)).FirstOrDefault(v => v == "k1 -> t1");
        }, () => main.ShowListErrors(Errors(1)));
        // A single error must not open ErrorsDialog, only a message box holding that error's line.
        Assert.IsNotType<ErrorsForm.ErrorsDialog>(box);
        Assert.Equal("k1 -> t1", text);
        main.Close();
      }
    }
  }
}
