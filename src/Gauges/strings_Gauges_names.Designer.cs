namespace Zenderen.Gauges
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class strings_Gauges_names
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal strings_Gauges_names()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenderen_DATA.Resources.Strings.strings.Gauges_names", typeof(strings_Gauges_names).Assembly);
                    resourceMan = temp;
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

        internal static string Bulat1m { get { return ResourceManager.GetString("Bulat1m", resourceCulture); } }
        internal static string Bulat1m10 { get { return ResourceManager.GetString("Bulat1m10", resourceCulture); } }
        internal static string Bulat1s { get { return ResourceManager.GetString("Bulat1s", resourceCulture); } }
        internal static string Bulat1sn { get { return ResourceManager.GetString("Bulat1sn", resourceCulture); } }
        internal static string Bulat2 { get { return ResourceManager.GetString("Bulat2", resourceCulture); } }
        internal static string Bulat5 { get { return ResourceManager.GetString("Bulat5", resourceCulture); } }
        internal static string K5 { get { return ResourceManager.GetString("K5", resourceCulture); } }
        internal static string KT { get { return ResourceManager.GetString("KT", resourceCulture); } }
        internal static string VD1 { get { return ResourceManager.GetString("VD1", resourceCulture); } }
    }
}
