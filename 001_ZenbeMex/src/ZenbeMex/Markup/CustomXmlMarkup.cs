namespace ZenbeMex.Markup
{
    using ZenbeMex.Tables;

    /// <summary>
    /// Represents a custom XML markup when a custom XML data is used to create a part of the document.
    /// </summary>
    /// @brief Violation of i4i's patent #5,787,449. Custom xml will no longer be supported.
    [JavaGenericArguments("CompositeNode<Node>")]
    [System.Obsolete("Violation of i4i's patent #5,787,449. Custom xml will no longer be supported.")]
    public class CustomXmlMarkup : CompositeNode, IMarkup
    {
        /// <summary>
        /// Creates an empty CustomXmlMarkup node.
        /// </summary>
        public CustomXmlMarkup(DocumentBase doc, MarkupLevel level)
            : base(doc)
        {
            // Every node starts with its own empty property collection, so Properties is never
            // null.
            mProperties = new CustomXmlPropertyCollection();
            mLevel = level;
        }

        /// <summary>
        /// Returns NodeType.CustomXmlMarkup.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.CustomXmlMarkup; }
        }

        /// <summary>
        /// (For internal use by this assembly).
        /// </summary>
        internal override Node Clone(bool isCloneChildren, IRefreshOptions refreshOptions)
        {
            CustomXmlMarkup clone = (CustomXmlMarkup)base.Clone(isCloneChildren, refreshOptions);
            // The base clone copies the field reference, so without replacing it the clone and the
            // original would share one property collection and edits to either would show in both.
            clone.mProperties = mProperties.Clone();
            return clone;
        }

        /// <summary>
        /// Accepts a visitor.
        /// </summary>
        /// <remarks>
        /// <para>Enumerates over this node and all of its children. Each node calls a corresponding method on DocumentVisitor.</para>
        /// <para>For more info see the Visitor design pattern.</para>
        /// </remarks>
        /// <param name="visitor">The visitor that will visit the nodes.</param>
        /// <returns>False if the enumeration was stopped by the visitor.</returns>
        public override bool Accept(DocumentVisitor visitor)
        {
            return AcceptCore(visitor);
        }

        /// <summary>
        /// Both visitor hooks return Continue without calling any DocumentVisitor method, so a
        /// visit passes straight into the children as if this node were not there.
        /// </summary>
        internal override VisitorAction AcceptStart(DocumentVisitor visitor)
        {
            return VisitorAction.Continue;
        }

        internal override VisitorAction AcceptEnd(DocumentVisitor visitor)
        {
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Returns true if the node can be split at given node.
        /// </summary>
        internal override bool IsSplitCore(Node node)
        {
            // Whether this node may be split at the given node is decided from its markup level,
            // read through IMarkup.GetMarkupLevel.
            return MarkupUtil.IsSplitLevelSection((IMarkup)this, node);
        }

        /// <summary>
        /// Specifies the XML element name represented by the custom XML markup.
        /// </summary>
        public string Element
        {
            get { return mXmlElement; }
            set
            {
                // Null is rejected; an empty string is still accepted.
                ArgumentChecker.CheckIfNotNull(value, "value");
                mXmlElement = value;
            }
        }

        /// <summary>
        /// Specifies the placeholder in which to render the custom XML markup.
        /// </summary>
        public string Placeholder
        {
            get { return mPlaceholder; }
            set
            {
                ArgumentChecker.CheckIfNotNull(value, "value");
                mPlaceholder = value;
            }
        }

        /// <summary>
        /// Specifies the XML namespace for the element pointed to by the Element property.
        /// </summary>
        public string Uri
        {
            get { return mXmlUri; }
            set
            {
                ArgumentChecker.CheckIfNotNull(value, "value");
                mXmlUri = value;
            }
        }

        /// <summary>
        /// Represents properties of the custom XML markup.
        /// </summary>
        public CustomXmlPropertyCollection Properties
        {
            get { return mProperties; }
        }

        /// <summary>
        /// Specifies the level in the document to which the custom XML markup applies. Read-only.
        /// </summary>
        public MarkupLevel Level
        {
            get { return mLevel; }
        }

        MarkupLevel IMarkup.GetMarkupLevel()
        {
            return this.Level;
        }

        /// <summary>
        /// Fixed at construction; the level cannot change afterwards, which keeps split decisions
        /// stable for the life of the node.
        /// </summary>
        private readonly MarkupLevel mLevel;
        private CustomXmlPropertyCollection mProperties;
        /// <summary>
        /// The string properties start empty rather than null, and their setters reject null, so
        /// readers never get null back.
        /// </summary>
        private string mPlaceholder = string.Empty;
        private string mXmlElement = string.Empty;
        private string mXmlUri = string.Empty;
    }
}
