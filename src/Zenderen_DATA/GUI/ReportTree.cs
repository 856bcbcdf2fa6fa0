/*
 * A tree that lists report definitions under one root. User reports come from .rdlc files in a
 * relative reports folder, and templates come from resources embedded in a language-specific
 * assembly. The static constructor loads that assembly once and labels each resource by its
 * Description element. Each tree then adds copies of those template nodes. GetReportSource gives a
 * file path for a user report, a resource stream for a template, and null for anything else.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Zenderen.Zenderen_DATA.Reports;
using System.Xml;
using System.IO;
using System.Threading;
using System.Globalization;

namespace Zenderen.Zenderen_DATA.GUI
{
    class ReportTree : TreeView
    {
        /// <summary>
        /// Base class for selectable leaves. The root and group headers are plain TreeNodes, and
        /// that is how the tree-level GetReportSource tells reports apart from headers.
        /// </summary>
        private abstract class ReportNode : TreeNode
        {
            public abstract object GetReportSource();
            public ReportNode(string text)
                : base(text)
            {
            }
        }

        private class ReportNodeFile : ReportNode
        {
            private string _path;

            public ReportNodeFile(string text, string path)
                : base(text)
            {
                _path = path;
            }

            public override object GetReportSource()
            {
                // Returns the path as a string, whereas the embedded node returns a Stream, so
                // callers must handle both types.
                return _path;
            }
        }

        private class ReportNodeEmbedded : ReportNode
        {
            private string _sourceName;
            private Assembly _sourceDLL;

            public ReportNodeEmbedded(string text, string sourceName, Assembly sourceDLL)
                : base(text)
            {
                _sourceName = sourceName;
                _sourceDLL = sourceDLL;
            }

            public override object GetReportSource()
            {
                // Opens a new stream on each call, and the caller is left to dispose it.
                return _sourceDLL.GetManifestResourceStream(_sourceName);
            }

            /// <summary>
            /// A TreeNode can belong to only one tree, so each ReportTree adds fresh copies rather
            /// than the shared static nodes.
            /// </summary>
            public ReportNodeEmbedded GetCopy()
            {
                return new ReportNodeEmbedded(this.Text, _sourceName, _sourceDLL);
            }
        }

        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static ReportNodeEmbedded[] templateNodes;

        static ReportTree()
        {
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            string lang = ci.TwoLetterISOLanguageName;

            // For example, with a UI language of "de" the lookup is <exe
            // dir>\de\Zenderen.Zenderen-DATA.ReportTemplates.de.dll. If that file is absent, the
            // dll subfolder build is used instead.
            string fname = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + lang 
                +  @"\Zenderen.Zenderen-DATA.ReportTemplates." + lang + ".dll";
            string fname_en = Path.GetDirectoryName(Application.ExecutablePath) 
                + @"\dll\Zenderen.Zenderen-DATA.ReportTemplates.dll";

            if(!File.Exists(fname)) 
                fname = fname_en;
            
            // Any exception here, including a missing default assembly, leaves the static
            // constructor as a TypeInitializationException, and then no ReportTree can be created.
            Assembly reportTemplatesDLL = Assembly.LoadFrom(fname);
            string[] resourcesNames = reportTemplatesDLL.GetManifestResourceNames();

            templateNodes = new ReportNodeEmbedded[resourcesNames.Length];

            for (int i = 0; i < resourcesNames.Length; i++)
            {
                string resourceName = resourcesNames[i];
                Stream fileStream = reportTemplatesDLL.GetManifestResourceStream(resourceName);
                XmlDocument report = new XmlDocument();
                report.Load(fileStream);
                XmlNamespaceManager nsmanager = new XmlNamespaceManager(report.NameTable);
                nsmanager.AddNamespace("nm", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
                nsmanager.AddNamespace("rd", "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner");

                XmlNode description = report.SelectSingleNode(@"/nm:Report/nm:Description", nsmanager);
                // A template without a Description stops initialization of the whole type; it is
                // not skipped.
                if (description == null)
                    throw new ReportException(strings_GUI.ErrorReportXML);
                string text = description.InnerText;
                templateNodes[i] = new ReportNodeEmbedded(text, resourceName, reportTemplatesDLL);
            }
        }

        private TreeNode treeRoot;
        private TreeNode treeNodesUser;
        private TreeNode treeNodesTemplates;

        public ReportTree()
        {
            BeginUpdate();

            HideSelection = false;
            Nodes.Clear();
            treeRoot = Nodes.Add(strings_GUI.ReportTree_Reports);
            // The empty default lets the tree build without user reports when the folder is
            // missing. The relative path resolves against the current working directory.
            string[] userReportPaths = new string[0];
            try
            {
                userReportPaths = Directory.GetFiles("reports", "*.rdlc");
            }
            catch (DirectoryNotFoundException)
            {
                //ignoring
            }
            treeNodesUser = treeRoot.Nodes.Add(strings_GUI.ReportTree_UserReports);

            if (userReportPaths.Length > 0)
            {
                // The full paths are copied before the loop overwrites userReportPaths with bare
                // names. The copy supplies each node's path.
                string[] paths = new string[userReportPaths.Length];
                userReportPaths.CopyTo(paths, 0);

                if (userReportPaths.Length > 0)
                    for (int i = 0; i < userReportPaths.Length; i++)
                    {
                        userReportPaths[i] = Path.GetFileNameWithoutExtension(userReportPaths[i]);
                        TreeNode r = new ReportNodeFile(userReportPaths[i], paths[i]);
                        treeNodesUser.Nodes.Add(r);
                    }
            }

            treeNodesTemplates = treeRoot.Nodes.Add(strings_GUI.ReportTree_Templates);

            foreach (ReportNodeEmbedded r in templateNodes)
                treeNodesTemplates.Nodes.Add(r.GetCopy());

            ExpandAll();
            // Cleared so that GetReportSource returns null until a report is picked.
            SelectedNode = null;
            EndUpdate();
        }

        public object GetReportSource()
        {
            // The root and the group headers fail this test and yield null.
            if (this.SelectedNode is ReportNode)
                return (this.SelectedNode as ReportNode).GetReportSource();
            else
                return null;
        }
    }
}
