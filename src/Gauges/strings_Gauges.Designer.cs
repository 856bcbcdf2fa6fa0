namespace Zenderen.Gauges
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class strings_Gauges
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal strings_Gauges()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenderen_DATA.Resources.Strings.strings.Gauges", typeof(strings_Gauges).Assembly);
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

        internal static string ChainLen { get { return ResourceManager.GetString("ChainLen", resourceCulture); } }
        internal static string CheckSumError { get { return ResourceManager.GetString("CheckSumError", resourceCulture); } }
        internal static string DataFileCorruptedException { get { return ResourceManager.GetString("DataFileCorruptedException", resourceCulture); } }
        internal static string EmptyDatagramException { get { return ResourceManager.GetString("EmptyDatagramException", resourceCulture); } }
        internal static string NumberSign { get { return ResourceManager.GetString("NumberSign", resourceCulture); } }
        internal static string SerialPortException { get { return ResourceManager.GetString("SerialPortException", resourceCulture); } }
        internal static string Thickness_ { get { return ResourceManager.GetString("Thickness_", resourceCulture); } }
        internal static string UnitsMKM { get { return ResourceManager.GetString("UnitsMKM", resourceCulture); } }
        internal static string UnitsMM { get { return ResourceManager.GetString("UnitsMM", resourceCulture); } }
        internal static string UnitsMPa { get { return ResourceManager.GetString("UnitsMPa", resourceCulture); } }
        internal static string WrongReadFileExtensionException { get { return ResourceManager.GetString("WrongReadFileExtensionException", resourceCulture); } }
        internal static string gaugeName { get { return ResourceManager.GetString("gaugeName", resourceCulture); } }
        internal static string scaleName { get { return ResourceManager.GetString("scaleName", resourceCulture); } }
    }
}
