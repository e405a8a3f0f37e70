namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a structured handler model.
    /// </summary>
    public class ModelStructuredHandler : StructuredHandler
    {
        #region Data

        /// <summary>
        /// The element node that new children attach to. It is null before the first element and
        /// after the root closes.
        /// </summary>
        private ModelNode currentNode;
        #endregion

        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the ModelStructuredHandler class.
        /// </summary>
        public ModelStructuredHandler()
        {
            this.currentNode = null;
            this.RootNode = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the root node.
        /// </summary>
        public ModelNode RootNode { get; private set; }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called when the element starts.
        /// </summary>
        ///
        /// <param name="properties">The properties.</param>
        protected override void OnStartElement(StructuredElementProperties properties)
        {
            base.OnStartElement(properties);

            // A skipped element gets no node, and its content attaches to the nearest node that
            // was not skipped.
            if (properties.SkipElement)
                return;

            // An element node becomes current, so the following text and elements nest under it
            // until it ends.
            this.currentNode = new ModelNode(properties, null, this.currentNode);
            // The first node created, element or text, becomes the root.
            if (this.RootNode == null)
                this.RootNode = this.currentNode;
        }

        /// <summary>
        /// Called when the element ends.
        /// </summary>
        protected override void OnEndElement()
        {
            base.OnEndElement();

            // Ending an element moves back to its parent. The guard stops an unmatched end from
            // dereferencing null.
            if (this.currentNode != null)
                this.currentNode = this.currentNode.ParentNode;
        }

        /// <summary>
        /// Called when text is exctacted.
        /// </summary>
        ///
        /// <param name="properties">The properties.</param>
        /// <param name="value">The value.</param>
        protected override void OnText(TextProperties properties, string value)
        {
            base.OnText(properties, value);

            // A text node is added under the current element but never becomes current, so it is
            // always a leaf.
            ModelNode node = new ModelNode(properties, value, this.currentNode);
            // If text arrives before any element, that text node becomes the root.
            if (this.RootNode == null)
                this.RootNode = node;
        }

        #endregion
    }
}
