using Aspose.Slides.Export;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Presentation options for rendering task.
    /// </summary>
    public class PresentationOptions
    {
        /// <summary>
        /// Defaults to DocumentResolution. Its value 0 maps to
        /// PicturesCompression.DocumentResolution, so images keep the resolution the presentation
        /// already has.
        /// </summary>
        private Resolution resolution = Resolution.DocumentResolution;
        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool renderHeaderFooterPlaceholders;
        private bool renderToPureHtml;

        /// <summary>
        /// Represents the constructor for <c>PresentationOptions</c> object.
        /// </summary>
        public PresentationOptions()
        {
        }

        /// <summary>
        /// Gets or sets <c>PresentationOptions</c> resolution.
        /// </summary>
        public Resolution Resolution
        {
            get { return this.resolution; }
            set { this.resolution = value; }
        }

        /// <summary>
        /// Gets or sets a render header footer placeholders.
        /// </summary>
        public bool RenderHeaderFooterPlaceholders
        {
            get { return this.renderHeaderFooterPlaceholders; }
            set { this.renderHeaderFooterPlaceholders = value; }
        }

        /// <summary>
        /// Gets or sets a render to pure html value.
        /// </summary>
        public bool RenderToPureHtml
        {
            get { return this.renderToPureHtml; }
            set { this.renderToPureHtml = value; }
        }
    }

}
