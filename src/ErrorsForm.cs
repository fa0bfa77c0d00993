/*
 * Displays a list of key and text error pairs in a read-only text box inside a top-most dialog,
 * which its single button or the Esc key closes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using Microsoft.FSharp.Collections;

public static class ErrorsForm
{
	public class ErrorsDialog : System.Windows.Forms.Form
	{
		#region Windows Controls Collecions
		internal System.ComponentModel.Container components;
		internal System.Windows.Forms.TextBox txtErrors;
		internal System.Windows.Forms.Button btnClose;

		/// <summary>
		/// Shows every error on its own line as "key -> text", in the order of the list.
		/// </summary>
		public ErrorsDialog(FSharpList<Tuple<string, string>> lstErr)
		{
			InitializeComponent();

			var sb = new StringBuilder();
			foreach (var err in lstErr)
			{
				// The separator goes before every entry except the first, so there is no trailing
				// newline; an empty list leaves the box blank.
				if (sb.Length > 0)
					sb.Append(Environment.NewLine);
				sb.Append(err.Item1 + " -> " + err.Item2);
			}
			this.txtErrors.Text = sb.ToString();
			// Puts the caret at the start with nothing selected, so the text does not open
			// highlighted.
			this.txtErrors.Select(0, 0);
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing))
				if ((components != null))
					components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and text come from the form's resources, and CancelButton ties the Esc key to
		/// btnClose.
		/// </summary>
		internal void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorsDialog));
			this.txtErrors = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//txtErrors
			//
			resources.ApplyResources(this.txtErrors, "txtErrors");
			this.txtErrors.Name = "txtErrors";
			this.txtErrors.ReadOnly = true;
			//
			//btnClose
			//
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			//ErrorsForm
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.txtErrors);
			this.MinimizeBox = false;
			this.Name = "ErrorsForm";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
