namespace Zenderen.Gauges
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class strings_GaugeKTscales
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal strings_GaugeKTscales()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenderen_DATA.Resources.Strings.strings.GaugeKTscales", typeof(strings_GaugeKTscales).Assembly);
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

        internal static string Table0Scale00 { get { return ResourceManager.GetString("Table0Scale00", resourceCulture); } }
        internal static string Table0Scale01 { get { return ResourceManager.GetString("Table0Scale01", resourceCulture); } }
        internal static string Table0Scale02 { get { return ResourceManager.GetString("Table0Scale02", resourceCulture); } }
        internal static string Table0Scale03 { get { return ResourceManager.GetString("Table0Scale03", resourceCulture); } }
        internal static string Table0Scale04 { get { return ResourceManager.GetString("Table0Scale04", resourceCulture); } }
        internal static string Table0Scale05 { get { return ResourceManager.GetString("Table0Scale05", resourceCulture); } }
        internal static string Table0Scale06 { get { return ResourceManager.GetString("Table0Scale06", resourceCulture); } }
        internal static string Table0Scale07 { get { return ResourceManager.GetString("Table0Scale07", resourceCulture); } }
        internal static string Table0Scale08 { get { return ResourceManager.GetString("Table0Scale08", resourceCulture); } }
        internal static string Table0Scale09 { get { return ResourceManager.GetString("Table0Scale09", resourceCulture); } }
        internal static string Table0Scale10 { get { return ResourceManager.GetString("Table0Scale10", resourceCulture); } }
        internal static string Table0Scale11 { get { return ResourceManager.GetString("Table0Scale11", resourceCulture); } }
        internal static string Table0Scale12 { get { return ResourceManager.GetString("Table0Scale12", resourceCulture); } }
        internal static string Table0Scale13 { get { return ResourceManager.GetString("Table0Scale13", resourceCulture); } }
        internal static string Table0Scale14 { get { return ResourceManager.GetString("Table0Scale14", resourceCulture); } }
        internal static string Table0Scale15 { get { return ResourceManager.GetString("Table0Scale15", resourceCulture); } }
        internal static string Table0Scale16 { get { return ResourceManager.GetString("Table0Scale16", resourceCulture); } }
        internal static string Table0Scale17 { get { return ResourceManager.GetString("Table0Scale17", resourceCulture); } }
        internal static string Table0Scale18 { get { return ResourceManager.GetString("Table0Scale18", resourceCulture); } }
        internal static string Table0Scale19 { get { return ResourceManager.GetString("Table0Scale19", resourceCulture); } }
        internal static string Table0Scale20 { get { return ResourceManager.GetString("Table0Scale20", resourceCulture); } }
        internal static string Table0Scale21 { get { return ResourceManager.GetString("Table0Scale21", resourceCulture); } }
        internal static string Table0Scale22 { get { return ResourceManager.GetString("Table0Scale22", resourceCulture); } }
        internal static string Table0Scale23 { get { return ResourceManager.GetString("Table0Scale23", resourceCulture); } }
        internal static string Table0Scale24 { get { return ResourceManager.GetString("Table0Scale24", resourceCulture); } }

        internal static string Table1Scale00 { get { return ResourceManager.GetString("Table1Scale00", resourceCulture); } }
        internal static string Table1Scale01 { get { return ResourceManager.GetString("Table1Scale01", resourceCulture); } }
        internal static string Table1Scale02 { get { return ResourceManager.GetString("Table1Scale02", resourceCulture); } }
        internal static string Table1Scale03 { get { return ResourceManager.GetString("Table1Scale03", resourceCulture); } }
        internal static string Table1Scale04 { get { return ResourceManager.GetString("Table1Scale04", resourceCulture); } }
        internal static string Table1Scale05 { get { return ResourceManager.GetString("Table1Scale05", resourceCulture); } }
        internal static string Table1Scale06 { get { return ResourceManager.GetString("Table1Scale06", resourceCulture); } }
        internal static string Table1Scale07 { get { return ResourceManager.GetString("Table1Scale07", resourceCulture); } }
        internal static string Table1Scale08 { get { return ResourceManager.GetString("Table1Scale08", resourceCulture); } }
        internal static string Table1Scale09 { get { return ResourceManager.GetString("Table1Scale09", resourceCulture); } }
        internal static string Table1Scale10 { get { return ResourceManager.GetString("Table1Scale10", resourceCulture); } }
        internal static string Table1Scale11 { get { return ResourceManager.GetString("Table1Scale11", resourceCulture); } }
        internal static string Table1Scale12 { get { return ResourceManager.GetString("Table1Scale12", resourceCulture); } }
        internal static string Table1Scale13 { get { return ResourceManager.GetString("Table1Scale13", resourceCulture); } }
        internal static string Table1Scale14 { get { return ResourceManager.GetString("Table1Scale14", resourceCulture); } }
        internal static string Table1Scale15 { get { return ResourceManager.GetString("Table1Scale15", resourceCulture); } }
        internal static string Table1Scale16 { get { return ResourceManager.GetString("Table1Scale16", resourceCulture); } }
        internal static string Table1Scale17 { get { return ResourceManager.GetString("Table1Scale17", resourceCulture); } }
        internal static string Table1Scale18 { get { return ResourceManager.GetString("Table1Scale18", resourceCulture); } }
        internal static string Table1Scale19 { get { return ResourceManager.GetString("Table1Scale19", resourceCulture); } }
        internal static string Table1Scale20 { get { return ResourceManager.GetString("Table1Scale20", resourceCulture); } }
        internal static string Table1Scale21 { get { return ResourceManager.GetString("Table1Scale21", resourceCulture); } }
        internal static string Table1Scale22 { get { return ResourceManager.GetString("Table1Scale22", resourceCulture); } }
        internal static string Table1Scale23 { get { return ResourceManager.GetString("Table1Scale23", resourceCulture); } }
        internal static string Table1Scale24 { get { return ResourceManager.GetString("Table1Scale24", resourceCulture); } }
        internal static string Table1Scale25 { get { return ResourceManager.GetString("Table1Scale25", resourceCulture); } }
        internal static string Table1Scale26 { get { return ResourceManager.GetString("Table1Scale26", resourceCulture); } }
        internal static string Table1Scale27 { get { return ResourceManager.GetString("Table1Scale27", resourceCulture); } }
        internal static string Table1Scale28 { get { return ResourceManager.GetString("Table1Scale28", resourceCulture); } }
        internal static string Table1Scale29 { get { return ResourceManager.GetString("Table1Scale29", resourceCulture); } }
        internal static string Table1Scale30 { get { return ResourceManager.GetString("Table1Scale30", resourceCulture); } }
        internal static string Table1Scale31 { get { return ResourceManager.GetString("Table1Scale31", resourceCulture); } }
        internal static string Table1Scale32 { get { return ResourceManager.GetString("Table1Scale32", resourceCulture); } }
        internal static string Table1Scale33 { get { return ResourceManager.GetString("Table1Scale33", resourceCulture); } }
        internal static string Table1Scale34 { get { return ResourceManager.GetString("Table1Scale34", resourceCulture); } }
        internal static string Table1Scale35 { get { return ResourceManager.GetString("Table1Scale35", resourceCulture); } }
        internal static string Table1Scale36 { get { return ResourceManager.GetString("Table1Scale36", resourceCulture); } }

        internal static string Table2Scale00 { get { return ResourceManager.GetString("Table2Scale00", resourceCulture); } }
        internal static string Table2Scale01 { get { return ResourceManager.GetString("Table2Scale01", resourceCulture); } }
        internal static string Table2Scale02 { get { return ResourceManager.GetString("Table2Scale02", resourceCulture); } }
        internal static string Table2Scale03 { get { return ResourceManager.GetString("Table2Scale03", resourceCulture); } }
        internal static string Table2Scale04 { get { return ResourceManager.GetString("Table2Scale04", resourceCulture); } }
        internal static string Table2Scale05 { get { return ResourceManager.GetString("Table2Scale05", resourceCulture); } }
        internal static string Table2Scale06 { get { return ResourceManager.GetString("Table2Scale06", resourceCulture); } }
        internal static string Table2Scale07 { get { return ResourceManager.GetString("Table2Scale07", resourceCulture); } }
        internal static string Table2Scale08 { get { return ResourceManager.GetString("Table2Scale08", resourceCulture); } }
        internal static string Table2Scale09 { get { return ResourceManager.GetString("Table2Scale09", resourceCulture); } }
        internal static string Table2Scale10 { get { return ResourceManager.GetString("Table2Scale10", resourceCulture); } }
        internal static string Table2Scale11 { get { return ResourceManager.GetString("Table2Scale11", resourceCulture); } }
        internal static string Table2Scale12 { get { return ResourceManager.GetString("Table2Scale12", resourceCulture); } }
        internal static string Table2Scale13 { get { return ResourceManager.GetString("Table2Scale13", resourceCulture); } }
        internal static string Table2Scale14 { get { return ResourceManager.GetString("Table2Scale14", resourceCulture); } }
        internal static string Table2Scale15 { get { return ResourceManager.GetString("Table2Scale15", resourceCulture); } }
        internal static string Table2Scale16 { get { return ResourceManager.GetString("Table2Scale16", resourceCulture); } }
        internal static string Table2Scale17 { get { return ResourceManager.GetString("Table2Scale17", resourceCulture); } }
        internal static string Table2Scale18 { get { return ResourceManager.GetString("Table2Scale18", resourceCulture); } }
        internal static string Table2Scale19 { get { return ResourceManager.GetString("Table2Scale19", resourceCulture); } }
        internal static string Table2Scale20 { get { return ResourceManager.GetString("Table2Scale20", resourceCulture); } }
        internal static string Table2Scale21 { get { return ResourceManager.GetString("Table2Scale21", resourceCulture); } }
        internal static string Table2Scale22 { get { return ResourceManager.GetString("Table2Scale22", resourceCulture); } }
        internal static string Table2Scale23 { get { return ResourceManager.GetString("Table2Scale23", resourceCulture); } }
        internal static string Table2Scale24 { get { return ResourceManager.GetString("Table2Scale24", resourceCulture); } }
        internal static string Table2Scale25 { get { return ResourceManager.GetString("Table2Scale25", resourceCulture); } }
        internal static string Table2Scale26 { get { return ResourceManager.GetString("Table2Scale26", resourceCulture); } }
        internal static string Table2Scale27 { get { return ResourceManager.GetString("Table2Scale27", resourceCulture); } }
        internal static string Table2Scale28 { get { return ResourceManager.GetString("Table2Scale28", resourceCulture); } }
        internal static string Table2Scale29 { get { return ResourceManager.GetString("Table2Scale29", resourceCulture); } }
        internal static string Table2Scale30 { get { return ResourceManager.GetString("Table2Scale30", resourceCulture); } }
        internal static string Table2Scale31 { get { return ResourceManager.GetString("Table2Scale31", resourceCulture); } }
        internal static string Table2Scale32 { get { return ResourceManager.GetString("Table2Scale32", resourceCulture); } }
        internal static string Table2Scale33 { get { return ResourceManager.GetString("Table2Scale33", resourceCulture); } }
        internal static string Table2Scale34 { get { return ResourceManager.GetString("Table2Scale34", resourceCulture); } }
        internal static string Table2Scale35 { get { return ResourceManager.GetString("Table2Scale35", resourceCulture); } }
        internal static string Table2Scale36 { get { return ResourceManager.GetString("Table2Scale36", resourceCulture); } }
        internal static string Table2Scale37 { get { return ResourceManager.GetString("Table2Scale37", resourceCulture); } }
        internal static string Table2Scale38 { get { return ResourceManager.GetString("Table2Scale38", resourceCulture); } }
        internal static string Table2Scale39 { get { return ResourceManager.GetString("Table2Scale39", resourceCulture); } }
        internal static string Table2Scale40 { get { return ResourceManager.GetString("Table2Scale40", resourceCulture); } }
        internal static string Table2Scale41 { get { return ResourceManager.GetString("Table2Scale41", resourceCulture); } }
        internal static string Table2Scale42 { get { return ResourceManager.GetString("Table2Scale42", resourceCulture); } }
    }
}
