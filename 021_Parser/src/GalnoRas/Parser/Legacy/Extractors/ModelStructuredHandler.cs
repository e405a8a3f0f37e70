using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// <see cref="StructuredHandler"/> implementation that produces model of a <see cref="StructuredDocument"/>.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class ModelStructuredHandler : StructuredHandler
    {
        /// <summary>
        /// Tracks the innermost open element; new elements and text nodes become its children.
        /// </summary>
        private ModelNode curentNode;
        
        /// <summary>
        /// Initializes a new instance of the ModelStructuredHandler class.
        /// </summary>
        public ModelStructuredHandler()
        {
            curentNode = null;
            RootNode = null;
        }
        /// <summary>
        /// Gets root <see cref="ModelNode"/>
        /// </summary>
        public ModelNode RootNode { get; private set; }

        /// <summary>
        /// Extracts new paragraph to tree
        /// </summary>
        /// <param name="properties"><see cref="StructuredElementProperties"/></param>
        protected override void OnStartElement(StructuredElementProperties properties)
        {
            base.OnStartElement(properties);

            // Skipped elements get no node, and their content attaches to the enclosing open node.
            if (properties.SkipElement)
                return;

            // The new element becomes the current node until the matching end element.
            curentNode = new ModelNode(properties, null, curentNode);
            // The first node created, whether element or text, becomes the root.
            if (RootNode == null) RootNode = curentNode;
        }
        /// <summary>
        /// Raises the EndElement event.
        /// </summary>
        protected override void OnEndElement()
        {
            base.OnEndElement();
            // Climbs back to the parent; at the root this sets the current node to null.
            if (curentNode != null)
                curentNode = curentNode.ParentNode;
        }
        /// <summary>
        /// Extracts text to tree
        /// <param name="properties"><see cref="TextProperties"/></param>
        /// <param name="value">Text</param>
        /// </summary>
        protected override void OnText(TextProperties properties, string value)
        {
            base.OnText(properties, value);
            // Text nodes are leaves and never become the current node.
            ModelNode node = new ModelNode(properties, value, curentNode);
            if (RootNode == null) RootNode = node;
        }

    }
}
