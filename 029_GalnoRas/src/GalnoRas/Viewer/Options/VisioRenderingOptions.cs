namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Encapsulates options used by Visio documents rendering logic.
    /// </summary>
    public class VisioRenderingOptions
    {
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool renderFiguresOnly;
        private int figureWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioRenderingOptions"/> class.
        /// </summary>
        public VisioRenderingOptions()
        {
            // The width is a percentage, so 100 means full width. The setter does not bound the
            // value.
            FigureWidth = 100;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render figures only (aka fragment view).
        /// </summary>
        /// <value>
        ///   <c>true</c> if figures should be rendered w/o additional UI (like tabs, rulers, etc.); otherwise, <c>false</c>.
        /// </value>
        public bool RenderFiguresOnly
        {
            get { return renderFiguresOnly; }
            set { renderFiguresOnly = value; }
        }

        /// <summary>
        /// Gets or sets figure width (percents).
        /// </summary>
        /// <value>
        /// Figure width in percents.
        /// </value>
        public int FigureWidth
        {
            get { return figureWidth; }
            set { figureWidth = value; }
        }
    }
}
