using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.Dgn.V8.Model.Tree
{
    /// <summary>
    /// Represents the tree which contains a hierarchy of n <see cref="TreeNode">TreeNodes</see>.
    /// </summary>
    [ComVisible(false)]
    [DefaultProperty("Nodes")]
    public class Tree
    {
        internal TreeNodeCollection NodeStore;

        /// <summary>
        /// The root <see cref="TreeNode">node</see> of the tree.
        /// </summary>
        public TreeNode Root = null;

        internal bool IsModified = false;

        /// <summary>
        /// A single backslash; paths such as "a\b" join node parts with this separator unless it is
        /// changed.
        /// </summary>
        private string pathSeparator = @"\";

        internal Hashtable NodeTable = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the <see cref="Tree"/> class.
        /// </summary>
        public Tree()
        {
            // Root is built from this tree so that nodes can reach the tree that owns them.
            Root = new TreeNode(this);
        }

        /// <summary>
        /// The <see cref="TreeNodeCollection" /> contained in this <see cref="Tree" />.
        /// </summary>
        [Localizable(true)]
        [MergableProperty(false)]
        public TreeNodeCollection Nodes
        {
            get
            {
                // Created on first read and bound to Root, so the top-level nodes are Root's
                // children; Root is set in the constructor, so this collection is never null after
                // construction.
                if (this.NodeStore == null) this.NodeStore = new TreeNodeCollection(this.Root);

                return this.NodeStore;
            }
        }


        /// <summary>
        /// Gets or sets a value to be put between parts of a fully qualified path.
        /// </summary>
        [DefaultValue("\\")]
        public string PathSeparator { get => this.pathSeparator; set => this.pathSeparator = value; }

        /// <summary>
        /// Gets the number of nodes in the tree.
        /// </summary>
        /// <param name="includeSubTrees">Include sub-trees in the count.</param>
        /// <returns>The number of nodes in the tree.</returns>
        public int GetNodeCount(bool includeSubTrees)
        {
            // Counting is handed to Root, so the result depends on TreeNode.GetNodeCount and on
            // how it treats the root itself.
            return this.Root.GetNodeCount(includeSubTrees);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that describes this <see cref="Tree">Tree</see>.
        /// </summary>
        /// <returns>A <see cref="string" /> that describes this <see cref="Tree">Tree</see>.</returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(base.ToString());
            // The lazy getter always returns a collection, so this check never fails; reading
            // Nodes here also creates the collection if it did not exist yet.
            if (this.Nodes != null)
            {
                stringBuilder.Append(string.Format(" Nodes.Count: {0}", this.Nodes.Count));
                if (this.Nodes.Count > 0)
                    stringBuilder.Append(string.Format(", Nodes[0]: {0}", this.Nodes[0]));
            }
            return stringBuilder.ToString();
        }
    }
}
