// Stand-in for the Evlavel in-house WPF document folder tree KHDocFolderTree (absent): the control asks its host for the tree data and builds the folder nodes from its first table (columns id, ParentID, Name; ParentID 0 or empty for a top folder), under the root node, folder 0 (all documents), when IncludeAllNode is set.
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
        /// Asks the host for the tree of KeyValue and builds the folder nodes from it, under the root node when IncludeAllNode is set.
        /// </summary>
        public void ReloadTreeview()
        {
            Clear();
            DataSet oDS = null;
            GetTreeView?.Invoke(MaintenanceMode, KeyValue, FolderID, ref oDS);
            ItemCollection oItems = moTree.Items;
            if (IncludeAllNode)
            {
                var oRoot = new DocFolder { id = 0, Name = string.IsNullOrEmpty(DefaultRootName) ? "All" : DefaultRootName };
                var oRootItem = new TreeViewItem { Header = oRoot.Name, Tag = oRoot, IsExpanded = true };
                moTree.Items.Add(oRootItem);
                oItems = oRootItem.Items;
            }
            if (oDS != null && oDS.Tables.Count > 0)
                AddFolders(oItems, oDS.Tables[0], 0);
            oDS?.Dispose();
        }

        private static void AddFolders(ItemCollection oItems, DataTable oTable, int nParentID)
        {
            foreach (DataRow oRow in oTable.Rows)
            {
                int nParent = oRow.IsNull("ParentID") ? 0 : System.Convert.ToInt32(oRow["ParentID"]);
                int nID = System.Convert.ToInt32(oRow["id"]);
                if (nParent != nParentID || nID == nParentID)
                    continue;
                var oItem = new TreeViewItem { Header = oRow["Name"].ToString(), Tag = new DocFolder { id = nID, Name = oRow["Name"].ToString() } };
                oItems.Add(oItem);
                AddFolders(oItem.Items, oTable, nID);
            }
        }

        public void SelectFolderId(int nFolderID)
        {
            SelectFolderId(moTree.Items, nFolderID);
        }

        private static void SelectFolderId(ItemCollection oItems, int nFolderID)
        {
            foreach (TreeViewItem oItem in oItems)
            {
                if (((DocFolder)oItem.Tag).id == nFolderID)
                    oItem.IsSelected = true;
                SelectFolderId(oItem.Items, nFolderID);
            }
        }
    }
}
