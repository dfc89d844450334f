/*
 * About dialog whose constructor fills the designer-created labels from the executing assembly's
 * attributes, a fixed homepage link and a description string from the project resources.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using  QuadeNo.Properties;

namespace QuadeNo
{
    partial class USFormAboutBox : Form
    {
        public USFormAboutBox()
        {
            // Must come first, because the labels assigned below are created inside
            // InitializeComponent and are null before it runs.
            InitializeComponent();
            //Apply Version information
            this.labelProductName.Text = AssemblyProduct;
            this.labelVersion.Text = String.Format("Version {0}", AssemblyVersion);
            this.labelCopyright.Text = AssemblyCopyright;
            this.labelCompanyName.Text = AssemblyCompany;
            this.labelHomepage.Text = "http://www.vendor.example/";
            // The description comes from the resource file, not from AssemblyDescription.
            this.textBoxDescription.Text = QuadeNo.Properties.Resources.IDS_ABOUNTDESCRIPTION;
        }

        #region アセンブリ属性アクセサー

        public string AssemblyTitle
        {
            get
            {
                // Passing false skips inherited attributes; only the first attribute found is
                // used.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                // With no title attribute or an empty title, this returns the file name of the
                // assembly's CodeBase without its extension; for example, a path ending in App.exe
                // gives App.
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString();}
        }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion

    }
}
