namespace BeltaRia.Properties
{
    /// <summary>
    /// Strongly typed access to the program's resources (Properties/Resources.resx): the file
    /// folder, the KVM and XEN .reg texts merged into a SYSTEM hive, and the designers' images.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("BeltaRia.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap down
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("down", resourceCulture))); }
        }

        internal static string FILE_PATH
        {
            get { return ResourceManager.GetString("FILE_PATH", resourceCulture); }
        }

        internal static string kvmreg
        {
            get { return ResourceManager.GetString("kvmreg", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap warning
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("warning", resourceCulture))); }
        }

        internal static string xenreg
        {
            get { return ResourceManager.GetString("xenreg", resourceCulture); }
        }
    }
}
