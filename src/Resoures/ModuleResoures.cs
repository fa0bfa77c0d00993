/*
 * Supplies localized strings from one ResourceManager for the base name "Resources" in the
 * executing assembly, created on first read of AppResoures. GetAppResourceString turns a missing
 * or empty entry into an ArgumentNullException that names the key.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Resoures
{
	/// <summary>
	/// Используется для локализации проекта и вобщем каких-либо статических строковых ресурсов
	/// </summary>
	[Serializable]
	public class ModuleResoures
	{
        static System.Resources.ResourceManager resourceManager;

        internal static System.Resources.ResourceManager appResoures
        {
            get
            {
                return resourceManager;
            }
            set
            {
                resourceManager = value;
            }
        }

        public static System.Resources.ResourceManager AppResoures
        {
            get
            {
                if (resourceManager == null)
                {
                    appResoures = new System.Resources.ResourceManager("Resources", System.Reflection.Assembly.GetExecutingAssembly());
                }
                return resourceManager;
            }
        }
		
	   public static string GetAppResourceString(string resourceString)
		{
			// GetString uses the current UI culture and returns null for an unknown key, which the
			// check below turns into an exception.
			string s = AppResoures.GetString(resourceString);
			if (String.IsNullOrEmpty(s))
				throw new ArgumentNullException("AppResoures.GetString(" + resourceString + ")");
			return s;
		}
	}
}
