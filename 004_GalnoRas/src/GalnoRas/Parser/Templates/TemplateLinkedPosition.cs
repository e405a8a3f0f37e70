using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents field position that is linked to another field.
    /// The field will be extracted in correspond to another field value position.
    /// For example, value will be header or value on the opposite side of the header.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateLinkedPosition : TemplatePosition
    {

        /// <summary>
        /// Linked field name
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string linkedFieldName;
        
        /// <summary>
        /// Search area
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Size searchArea;
        
        /// <summary>
        /// Edges
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TemplateLinkedPositionEdges edges;

        /// <summary>
        /// Automatic scale
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool autoScale;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateLinkedPosition" /> class.
        /// </summary>
        /// <param name="linkedFieldName">Linked field name.</param>
        /// <param name="searchArea">Adjacent fields search area.</param>
        /// <param name="edges">Which of the linked field image edges can be used to adjoin new element.</param>
        /// <param name="autoScale">To calculate scale automatically.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="ArgumentException">
        /// linkedFieldName
        /// or
        /// edges
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// searchArea
        /// or
        /// edges
        /// </exception>
        public TemplateLinkedPosition(string linkedFieldName, GalnoRas.Parser.Data.Size searchArea, TemplateLinkedPositionEdges edges, bool autoScale, bool useUpperCaseName)
        {
            // The checks run in this order: empty name, null search area, null edges, then edges
            // with no side set.
            if (string.IsNullOrEmpty(linkedFieldName)) { throw new ArgumentException("linkedFieldName"); }
            if (searchArea == null) { throw new ArgumentNullException("searchArea"); }
            if (edges == null) { throw new ArgumentNullException("edges"); }
            // Edges built with all four flags false, or parsed from a null or empty string, are
            // rejected here even though TryParse accepts them.
            if (edges.IsEmpty) { throw new ArgumentException("edges"); }

            // This flag is independent of the owning field's flag. Template upper-cases both sides
            // when it resolves the link, so a link to "total" still finds a field named "Total"
            // either way.
            this.SetLinkedFieldName(useUpperCaseName ? linkedFieldName.ToUpperInvariant() : linkedFieldName);
            // Only null is rejected. The size of the search area is not checked.
            this.SetSearchArea(searchArea);
            this.SetEdges(edges);
            this.SetAutoScale(autoScale);
        }

        /// <summary>
        /// Gets linked field name.
        /// </summary>
        /// <value>The name of the linked field.</value>
        public string LinkedFieldName
        {
            get { return this.linkedFieldName; }
        }

        /// <summary>
        /// Sets the linked field name.
        /// </summary>
        /// <param name="linkedFieldName">Name of the linked field.</param>
        private void SetLinkedFieldName(string linkedFieldName)
        {
            this.linkedFieldName = linkedFieldName;
        }

        /// <summary>
        /// Gets adjacent fields search area.
        /// </summary>
        /// <value>The size of the search area.</value>
        public GalnoRas.Parser.Data.Size SearchArea
        {
            get { return this.searchArea; }
        }

        /// <summary>
        /// Sets the search area.
        /// </summary>
        /// <param name="searchArea">Search area.</param>
        private void SetSearchArea(GalnoRas.Parser.Data.Size searchArea)
        {
            this.searchArea = searchArea;
        }

        /// <summary>
        /// Gets which of the linked field image edges can be used to adjoin new element.
        /// </summary>
        /// <value>The edges.</value>
        public TemplateLinkedPositionEdges Edges
        {
            get { return this.edges; }
        }

        /// <summary>
        /// Sets the edges.
        /// </summary>
        /// <param name="edges">Edges.</param>
        private void SetEdges(TemplateLinkedPositionEdges edges)
        {
            this.edges = edges;
        }

        /// <summary>
        /// Gets a value indicating whether linked position can be automatically scaled.
        /// </summary>
        /// <value><c>true</c> if [automatic scale]; otherwise, <c>false</c>.</value>
        public bool AutoScale
        {
            get { return this.autoScale; }
        }

        /// <summary>
        /// Sets the automatic scale flag.
        /// </summary>
        /// <param name="autoScale">if set to <c>true</c> [automatic scale].</param>
        private void SetAutoScale(bool autoScale)
        {
            this.autoScale = autoScale;
        }
    }
}
