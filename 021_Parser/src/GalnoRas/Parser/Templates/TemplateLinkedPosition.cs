using System;
using System.Resources;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a linked position. Contains the field that is this field linked to and the search box.
    /// </summary>
    public sealed class TemplateLinkedPosition : TemplatePosition
    {
        private string linkedFieldName;
        private Size searchArea;
        private TemplateLinkedPositionEdges edges;
        private bool autoScale;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateLinkedPosition"/> class.
        /// </summary>
        /// <param name="linkedFieldName">The name of the field.</param>
        /// <param name="searchArea">The search area size.</param>
        /// <param name="edges">The potential linked positions.</param>
        /// <param name="useUpperCaseName">True, if the name of the linked field needs to be converted to upper case.</param>
        public TemplateLinkedPosition(string linkedFieldName, Size searchArea, TemplateLinkedPositionEdges edges, bool autoScale, bool useUpperCaseName)
        {
            if (string.IsNullOrEmpty(linkedFieldName))
                throw new ArgumentException(nameof(linkedFieldName));

            if (searchArea == null)
                throw new ArgumentNullException(nameof(searchArea));

            if (edges == null)
                throw new ArgumentNullException(nameof(edges));

            // Edges with no side set are rejected, since a linked field would have nowhere to be
            // placed.
            if (edges.IsEmpty)
                throw new ArgumentException(nameof(edges));

            // Upper-casing here keeps the linked name matching field names that were upper-cased
            // the same way.
            SetLinkedFieldName(useUpperCaseName ? linkedFieldName.ToUpperInvariant() : linkedFieldName);
            SetSearchRectangle(searchArea);
            SetEdges(edges);
            SetAutoScale(autoScale);
        }

        /// <summary>
        /// Gets the linked field name.
        /// </summary>
        public string LinkedFieldName => linkedFieldName;

        private void SetLinkedFieldName(string value)
        {
            linkedFieldName = value;
        }

        /// <summary>
        /// Gets the rectangle search area size.
        /// </summary>
        public Size SearchArea => searchArea;

        private void SetSearchRectangle(Size value)
        {
            searchArea = value;
        }

        /// <summary>
        /// Gets the linked position rules.
        /// </summary>
        public TemplateLinkedPositionEdges Edges => edges;

        private void SetEdges(TemplateLinkedPositionEdges value)
        {
            edges = value;
        }

        /// <summary>
        /// Gets a value indicating whether the position should be scaled automatically.
        /// </summary>
        public bool AutoScale => autoScale;

        private void SetAutoScale(bool value)
        {
            this.autoScale = value;
        }

        /// <summary>
        /// Only the search area is scaled; the linked name, edges and auto-scale flag are kept. The
        /// name is passed without upper-casing so that it stays exactly as already stored.
        /// </summary>
        internal override TemplatePosition ScaleBy(double factor)
        {
            var newSearchRectangleSize = new Data.Size(this.SearchArea.Width * factor, this.SearchArea.Height * factor);
            return new TemplateLinkedPosition(this.LinkedFieldName, newSearchRectangleSize, this.Edges, this.AutoScale, false);
        }
    }
}
