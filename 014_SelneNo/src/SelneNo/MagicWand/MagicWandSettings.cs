namespace SelneNo.MagicWand
{
    /// <summary>
    /// Represents magic wand settings.
    /// </summary>
    public class MagicWandSettings
    {
        /// <summary>
        /// Rectangle.Empty means the whole image. Any other value must lie inside the image, or
        /// MagicWandTool throws ArgumentOutOfRangeException.
        /// </summary>
        private Rectangle _areaOfInterest;
        /// <summary>
        /// Readonly, so the start point is fixed at construction. A different start point needs a
        /// new settings object.
        /// </summary>
        private readonly Point start;
        /// <summary>
        /// Not range-checked here. The value reaches the colour comparison unchanged as its
        /// tolerance.
        /// </summary>
        private int _threshold;
        private bool _contiguousMode;
        private FloodFillDirectionalMode _directionalMode;
        private ColorComparisonMode _colorComparisonMode;
        /// <summary>
        /// Consulted for any mode other than the three built-in ones. MagicWandTool requires it to
        /// be non-null only for Custom.
        /// </summary>
        private ColorComparison _colorComparisonFunction;
        
        /// <summary>
        /// Compares the colors.
        /// </summary>
        /// <param name="p1">Color of the reference.</param>
        /// <param name="p2">Color of the current pixel.</param>
        /// <param name="threshold">Color comparison tolerance.</param>
        /// <returns>Value indicating whether the specified colors are within specified difference or not.</returns>
        public delegate bool ColorComparison(Color p1, Color p2, int threshold);

        /// <summary>
        /// Initializes a new instance of the <see cref="MagicWandSettings"/> class.
        /// </summary>
        /// <param name="point">The point.</param>
        public MagicWandSettings(Point point)
        {
            this.start = point;
            // The defaults are threshold 50, contiguous selection, the whole image,
            // four-directional fill, RGB comparison and no custom delegate.
            this.Threshold = 50;
            this.ContiguousMode = true;
            this.AreaOfInterest = Rectangle.Empty;
            this.DirectionalMode = FloodFillDirectionalMode.FourDirectional;
            this.ColorCompareMode = ColorComparisonMode.RgbDefault;
            // With no delegate set, choosing the Custom mode later makes MagicWandTool throw
            // ArgumentNullException.
            this.ColorComparisonDelegate = null;
        }

        /// <summary>
        /// Gets or sets the area of interest.
        /// </summary>
        /// <value>
        /// The area of interest.
        /// </value>
        public Rectangle AreaOfInterest
        {
            get => this._areaOfInterest;
            set => this._areaOfInterest = value;
        }

        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <value>
        /// The point.
        /// </value>
        public Point Point => this.start;

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        /// <value>
        /// The threshold.
        /// </value>
        public int Threshold
        {
            get => this._threshold;
            set => this._threshold = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [contiguous mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contiguous mode]; otherwise, <c>false</c>.
        /// </value>
        public bool ContiguousMode
        {
            get => this._contiguousMode;
            set => this._contiguousMode = value;
        }

        /// <summary>
        /// Gets or sets the directional mode.
        /// </summary>
        /// <value>
        /// The directional mode.
        /// </value>
        public FloodFillDirectionalMode DirectionalMode
        {
            get => this._directionalMode;
            set => this._directionalMode = value;
        }

        /// <summary>
        /// Gets or sets the color compare mode.
        /// </summary>
        /// <value>
        /// The color compare mode.
        /// </value>
        public ColorComparisonMode ColorCompareMode
        {
            get => this._colorComparisonMode;
            set => this._colorComparisonMode = value;
        }

        /// <summary>
        /// Gets or sets the color comparison delegate.
        /// </summary>
        /// <value>
        /// The color comparison delegate.
        /// </value>
        public ColorComparison ColorComparisonDelegate
        {
            get => this._colorComparisonFunction;
            set => this._colorComparisonFunction = value;
        }
    }
}
