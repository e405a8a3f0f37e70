using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents a node in a <see cref="StructuredDocument"/>
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ModelNode
    {
        private readonly List<ModelNode> childNodes;

        /// <summary>
        /// Creating a node attaches it to its parent, so building the tree needs only constructor
        /// calls.
        /// </summary>
        internal ModelNode(StructuredElementProperties properties, string text, ModelNode parentNode)
        {
            if (properties == null)
                throw new ArgumentNullException(nameof(properties));

            // The node is appended to the parent's child list, so children keep the order in which
            // they were created.
            if (parentNode != null)
                parentNode.childNodes.Add(this);

            this.Properties = properties;
            this.ParentNode = parentNode;
            this.Text = text;
            // A new node always starts with no children.
            childNodes = new List<ModelNode>();
        }

        /// <summary>
        /// Gets propeties
        /// </summary>
        public StructuredElementProperties Properties { get; private set; }

        /// <summary>
        /// Gets parent node
        /// </summary>
        public ModelNode ParentNode { get; private set; }

        /// <summary>
        /// Gets text
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets count
        /// </summary>
        public int Count
        {
            get { return childNodes.Count; }
        }
        /// <summary>
        /// Gets node by specified <paramref name="index"/>
        /// </summary>
        /// <param name="index">Index of the child node.</param>
        /// <returns><see cref="ModelNode"/></returns>
        public ModelNode this[int index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the underlying
            // list.
            get { return childNodes[index]; }
        }
    }
}
