// Stand-in for the Evlavel in-house WPF document folder tree KHDocFolderTree (absent): the folder tree is not rebuilt; the control asks its host for the tree data and offers only the root node, folder 0 (all documents).
using System.Data;
using System.Windows.Controls;

namespace KHDocFolderTree
{
    public enum DocFolderMaintenanceMode
    {
        DropOnly
    }

    /// <summary>
    /// A folder node of the tree.
    /// </summary>
    public class DocFolder
    {
        public int id { get; set; }
        public string Name { get; set; }
    }

    public class DocFolderControl : UserControl
    {
        public delegate void GetTreeViewEventHandler(DocFolderMaintenanceMode MaintenanceMode, string sKey, int iFolderID, ref DataSet oDS);
        public event GetTreeViewEventHandler GetTreeView;

        public delegate void SelectedFolderChangedEventHandler(int FolderID, string FolderName, string FolderPath);
        public event SelectedFolderChangedEventHandler SelectedFolderChanged;

        private readonly TreeView moTree = new TreeView();

        public DocFolderControl()
        {
            Content = moTree;
            moTree.SelectedItemChanged += (s, e) =>
            {
                DocFolder oFolder = SelectedFolder;
                if (oFolder != null)
                    SelectedFolderChanged?.Invoke(oFolder.id, oFolder.Name, oFolder.Name);
            };
        }

        public bool SelectionOnlyMode { get; set; }
        public bool IncludeAllNode { get; set; }
        public string DefaultRootName { get; set; }
        public DocFolderMaintenanceMode MaintenanceMode { get; set; }
        public int FolderID { get; set; }
        public string KeyValue { get; set; }
        public bool FileSharingEnabled { get; set; }

        public DocFolder SelectedFolder
        {
            get { return (moTree.SelectedItem as TreeViewItem)?.Tag as DocFolder; }
        }

        public void Clear()
        {
            moTree.Items.Clear();
        }

        /// <summary>
        /// Asks the host for the tree of KeyValue and shows the root node when IncludeAllNode is set.
        /// </summary>
        public void ReloadTreeview()
        {
            Clear();
            DataSet oDS = null;
            GetTreeView?.Invoke(MaintenanceMode, KeyValue, FolderID, ref oDS);
            if (IncludeAllNode)
            {
                var oRoot = new DocFolder { id = 0, Name = string.IsNullOrEmpty(DefaultRootName) ? "All" : DefaultRootName };
                moTree.Items.Add(new TreeViewItem { Header = oRoot.Name, Tag = oRoot });
            }
            oDS?.Dispose();
        }

        public void SelectFolderId(int nFolderID)
        {
            foreach (TreeViewItem oItem in moTree.Items)
                if (((DocFolder)oItem.Tag).id == nFolderID)
                    oItem.IsSelected = true;
        }
    }
}
