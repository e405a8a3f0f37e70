using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a model node.
    /// </summary>
    public sealed class ModelNode
    {
        #region Data

        /// <summary>
        /// Child nodes are kept in the order they were created, which follows the order of the
        /// document.
        /// </summary>
        private readonly List<ModelNode> subNodes;
        #endregion

        #region Class Constructor

        /// <summary>
        /// Creating a node with a parent attaches it to that parent straight away. No separate add
        /// call exists.
        /// </summary>
        internal ModelNode(StructuredElementProperties properties, string text, ModelNode parentNode)
        {
            // Every node must carry properties. Only the parent and the text may be null.
            if (properties == null)
                throw new ArgumentNullException("properties");

            if (parentNode != null)
                parentNode.subNodes.Add(this);

            this.Properties = properties;
            this.ParentNode = parentNode;
            this.Text = text;
            this.subNodes = new List<ModelNode>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public StructuredElementProperties Properties { get; private set; }
        /// <summary>
        /// Gets the parent node.
        /// </summary>
        public ModelNode ParentNode { get; private set; }
        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// Gets the subnodes count.
        /// </summary> 
        public int Count
        {
            get { return this.subNodes.Count; }
        }
        /// <summary>
        /// Gets the subnode by the specified index.
        /// </summary>
        ///
        /// <param name="index">The index.</param>
        /// <returns>Subnode model.</returns>
        public ModelNode this[int index]
        {
            // An index outside 0 to Count - 1 throws the list's ArgumentOutOfRangeException.
            get { return this.subNodes[index]; }
        }

        #endregion
    }
}
