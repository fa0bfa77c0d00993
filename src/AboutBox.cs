/*
 * Shows an About dialog whose labels are filled from the executing assembly's attributes when the
 * form is built. The constructor runs the designer setup first, then reads each Assembly*
 * property, which looks up one custom attribute on the assembly and mostly yields "" when it is
 * absent. The window caption, the version label and the description can instead come from strings
 * in the AppResoures resource set, which take precedence when they are non-empty.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Resources;

public static partial class AboutBox
{
	public partial class AboutDialog : System.Windows.Forms.Form
	{
		#region Windows Controls Collecions
		internal System.ComponentModel.Container components;
		internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		internal System.Windows.Forms.PictureBox logoPictureBox;
		internal System.Windows.Forms.Label labelProductName;
		internal System.Windows.Forms.Label labelVersion;
		internal System.Windows.Forms.Label labelCopyright;
		internal System.Windows.Forms.Label labelCompanyName;
		internal System.Windows.Forms.TextBox textBoxDescription;
		internal System.Windows.Forms.Button okButton;

		public AboutDialog()
		{
			// The controls must exist before their Text is assigned, so designer setup runs first.
			InitializeComponent();
					this.labelProductName.Text = this.AssemblyProduct;
					this.labelCopyright.Text = this.AssemblyCopyright;
					this.labelCompanyName.Text = this.AssemblyCompany;
					this.textBoxDescription.Text = this.AssemblyDescription;

					// The caption keeps its designer text unless the resource "AboutFrmt" is
					// non-empty; with "About {0}" and a title of MyApp it becomes "About MyApp".
					string Frmt = Resoures.ModuleResoures.AppResoures.GetString("AboutFrmt");
		if (! ReferenceEquals(Frmt, null) && Frmt.Length > 0)
		{
			this.Text = string.Format(Frmt, this.AssemblyTitle);
		}
					Frmt = Resoures.ModuleResoures.AppResoures.GetString("VersionFrmt");
		if (! ReferenceEquals(Frmt, null) && Frmt.Length > 0)
		{
			this.labelVersion.Text = string.Format(Frmt, this.AssemblyVersion);
		}
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit Dispose, and the base form
			// always releases its own resources afterwards.
			if ((disposing))
				if ((components != null))
					components.Dispose();
			base.Dispose(disposing);
		}

		#endregion
				/// <summary>
				/// GetExecutingAssembly resolves to the assembly that holds this code, so every
				/// attribute below describes that assembly, which need not be the program that was
				/// started.
				/// </summary>
				internal static Assembly ExecutingAssembly
				{
					get
					{
						return System.Reflection.Assembly.GetExecutingAssembly();
					}
				}

				public string AssemblyVersion
				{
					get
					{
						return ExecutingAssembly.GetName().Version.ToString();
					}
				}
				public string AssemblyTitle
				{
					get
					{
		object[] attributes = ExecutingAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
		// With no AssemblyTitleAttribute the title falls back to the assembly's file name without
		// extension; a title attribute that is present but empty yields "".
		if ((ReferenceEquals(attributes, null)) || (attributes.Length == 0))
			return System.IO.Path.GetFileNameWithoutExtension(ExecutingAssembly.CodeBase);
		AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
		if (titleAttribute.Title.Length > 0)
			return titleAttribute.Title;
		return "";
					}
				}
				public string AssemblyDescription
				{
					get
					{
							// A non-empty "AppDescription" resource wins over the
							// AssemblyDescriptionAttribute.
							string Frmt = Resoures.ModuleResoures.AppResoures.GetString("AppDescription");
		if (! ReferenceEquals(Frmt, null) && Frmt.Length > 0)
					return Frmt;
		object[] attributes = ExecutingAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
		if ((ReferenceEquals(attributes, null)) || (attributes.Length == 0))
			return "";
		return ((AssemblyDescriptionAttribute)attributes[0]).Description;
					}
				}
				public string AssemblyProduct
				{
					get
					{
		object[] attributes = ExecutingAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
		if (attributes.Length == 0)
			return "";
		return ((AssemblyProductAttribute)attributes[0]).Product;
					}
				}
				public string AssemblyCopyright
				{
					get
					{
		object[] attributes = ExecutingAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
		if ((ReferenceEquals(attributes, null)) || (attributes.Length == 0))
			return "";
		return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
					}
				}
				public string AssemblyCompany
				{
					get
					{
		object[] attributes = ExecutingAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
		if ((ReferenceEquals(attributes, null)) || (attributes.Length == 0))
			return "";
		return ((AssemblyCompanyAttribute)attributes[0]).Company;
					}
				}
				/// <summary>
				/// Loads the logo from the resource named "app".
				/// </summary>
				public void ResetImage()
				{
					// A missing resource leaves the box without an image, while an object that is
					// not a Bitmap makes the cast throw.
					this.logoPictureBox.Image = (System.Drawing.Bitmap)(Resoures.ModuleResoures.AppResoures.GetObject("app"));
				}
	}
}
