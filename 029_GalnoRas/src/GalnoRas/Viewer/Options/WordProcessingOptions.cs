using System;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents options applied to a view to be rendered with the use of ZenbeMex API, for example WordProcessing documents.
    /// </summary>
    public class WordProcessingOptions : ICloneable, IEquatable<WordProcessingOptions>
    {
        /// <summary>
        /// Page size of the rendered document. Defaults is <see cref="PageSize.Letter"/>
        /// </summary>
        /// <value>The size of the page.</value>
        public PageSize PageSize { get; set; }
        /// <summary>
        /// Whether track changes rendering is enabled. Default is false.
        /// </summary>
        /// <value><c>true</c> if render tracked changes; otherwise, <c>false</c>.</value>
        public bool RenderTrackedChanges { get; set; }
        /// <summary>
        /// Document size is calculated with using left Margin Default is 0.5 inch
        /// </summary>
        /// <value>The left margin.</value>
        public float? LeftMargin { get; set; }
        /// <summary>
        /// Document size is calculated with using right Margin Default is 0.5 inch
        /// </summary>
        /// <value>The right margin.</value>
        public float? RightMargin { get; set; }
        /// <summary>
        /// Document size is calculated with using top Margin Default is 0.5 inch
        /// </summary>
        /// <value>The top margin.</value>
        public float? TopMargin { get; set; }
        /// <summary>
        /// Document size is calculated with using bottom Margin Default is 0.5 inch
        /// </summary>
        /// <value>The bottom margin.</value>
        public float? BottomMargin { get; set; }

        /// <summary>
        /// Whether OpenType features should be used when rendering the document. Default is <c>false</c>.
        /// </summary>
        /// <remarks>
        /// This option requires GalnoRas.Viewer.Plugins.HarfBuzz package to be installed. 
        /// </remarks>
        /// <value><c>true</c> if OpenType features are enabled; otherwise, <c>false</c>.</value>
        public bool EnableOpenTypeFeatures { get; set; }
        /// <summary>
        /// Whether hyperlinks should be removed from table of contents (TOC) and list of tables.
        /// Note, if this option is enabled, TOC and list of tables will no longer be updatable. Default is <c>false</c>.
        /// </summary>
        /// <value><c>true</c> if hyperlinks should be be removed otherwise, <c>false</c>.</value>
        public bool UnlinkTableOfContents { get; set; }

        /// <summary>
        /// Update fields before rendering. Note, setting this to <c>false</c> will stop computing of layout which can improve performance of rendering.
        /// </summary>
        /// <value><c>true</c> if update fields before rendering; otherwise, <c>false</c>.</value>
        public bool UpdateFields { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingOptions"/> class.
        /// </summary>
        public WordProcessingOptions()
        {
            // Only UpdateFields starts as true. The other flags stay false and the margins stay
            // null, so an unset margin can be told apart from an explicit 0.
            UpdateFields = true;
        }

        /// <summary>
        /// Returns a cloned copy of the viewer options instance.
        /// </summary>
        /// <returns>Cloned <see cref="WordProcessingOptions"/> copy instance.</returns>
        public WordProcessingOptions Clone()
        {
            // Every property is copied here. A new property must also be added here and in Equals,
            // or clones will drop it and equality will ignore it.
            return new WordProcessingOptions
            {
                BottomMargin = BottomMargin,
                LeftMargin = LeftMargin,
                RenderTrackedChanges = RenderTrackedChanges,
                RightMargin = RightMargin,
                TopMargin = TopMargin,
                EnableOpenTypeFeatures = EnableOpenTypeFeatures,
                PageSize = PageSize,
                UnlinkTableOfContents = UnlinkTableOfContents,
                UpdateFields = UpdateFields
            };
        }

        /// <summary>
        /// The explicit interface member returns the typed Clone, so both paths produce the same
        /// copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Determines whether the specified <see cref="WordProcessingOptions" />, is equal to this instance.
        /// </summary>
        /// <param name="options">The <see cref="WordProcessingOptions" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="WordProcessingOptions" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(WordProcessingOptions options)
        {
            // The same instance is always equal, and the field comparison is skipped.
            if (ReferenceEquals(this, options))
            {
                return true;
            }

            // A null argument is never equal, and returning here keeps the property reads below
            // from touching null.
            if (ReferenceEquals(null, options))
            {
                return false;
            }

            // Margins are nullable floats, so two nulls compare equal while null and 0.5 do not.
            // Values compare exactly, so 0.5 and 0.50001 differ.
            return options.TopMargin == TopMargin
                   && options.BottomMargin == BottomMargin
                   && options.LeftMargin == LeftMargin
                   && options.RightMargin == RightMargin
                   && options.RenderTrackedChanges == RenderTrackedChanges
                   && options.EnableOpenTypeFeatures == EnableOpenTypeFeatures
                   && options.PageSize == PageSize
                   && options.UnlinkTableOfContents == UnlinkTableOfContents
                   && options.UpdateFields == UpdateFields;
        }
    }
}
