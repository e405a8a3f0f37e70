namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents properties of rendering web documents (*.html,*.mhtml, *.msg)).
    /// </summary>
    public class WebDocumentOptions
    {
        /// <summary>
        /// Not set by the constructor, so it holds the enum's default value.
        /// </summary>
        private PageSize pageSize;
        private float leftMargin;
        private float rightMargin;
        private float topMargin;
        private float bottomMargin;

        /// <summary>
        /// Represents the constructor for <c>WebDocumentOptions</c> object.
        /// </summary>
        public WebDocumentOptions()
        {
            // Defaults are in points: 5 left and right, 72 top and bottom. 72 points is one inch.
            LeftMargin = 5f;
            RightMargin = 5f;
            TopMargin = 72f;
            BottomMargin = 72f;
        }

        /// <summary>
        /// Gets or sets the rendered page size.
        /// </summary>
        public PageSize PageSize
        {
            get { return this.pageSize; }
            set { this.pageSize = value; }
        }

        /// <summary>
        /// Gets or sets the left margin measured in points. Default value: 5.
        /// </summary>
        public float LeftMargin
        {
            get { return this.leftMargin; }
            set { this.leftMargin = value; }
        }

        /// <summary>
        /// Gets or sets the right margin measured in points. Default value: 5.
        /// </summary>
        public float RightMargin
        {
            get { return this.rightMargin; }
            set { this.rightMargin = value; }
        }

        /// <summary>
        /// Gets or sets the top margin measured in points. Default value: 72.
        /// </summary>
        public float TopMargin
        {
            get { return this.topMargin; }
            set { this.topMargin = value; }
        }

        /// <summary>
        /// Gets or sets the bottom margin measured in points. Default value: 72.
        /// </summary>
        public float BottomMargin
        {
            get { return this.bottomMargin; }
            set { this.bottomMargin = value; }
        }

        /// <summary>
        /// Copies all five layout values, the same set HasDifferentLayout compares. A fresh copy
        /// therefore never reports a different layout from its source.
        /// </summary>
        internal WebDocumentOptions CreateCopy()
        {
            return new WebDocumentOptions()
            {
                BottomMargin = this.BottomMargin,
                LeftMargin = this.LeftMargin,
                RightMargin = this.RightMargin,
                TopMargin = this.TopMargin,
                PageSize = this.PageSize
            };
        }

        /// <summary>
        /// Returns true if any margin or the page size differs. Floats are compared exactly, so 72
        /// and 72.0001 count as different. The argument must not be null, because it is
        /// dereferenced directly.
        /// </summary>
        internal bool HasDifferentLayout(WebDocumentOptions options)
        {
            return options.TopMargin != this.TopMargin ||
                   options.BottomMargin != this.BottomMargin ||
                   options.LeftMargin != this.LeftMargin ||
                   options.RightMargin != this.RightMargin ||
                   options.PageSize != this.PageSize;
        }
    }
}
