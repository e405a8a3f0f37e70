using SelneNo;
namespace SelneNo.MagicWand
{
	/// <summary>
	/// Represents the settings of magic wand tool.
	/// </summary>
	public class MagicWandSettings
	{
        private Rectangle _areaOfInterest;
		private readonly Point _point;
		private int _threshold;
        private bool _contiguousMode;
        private FloodFillDirectionalMode _directionalMode;
        private ColorComparisonMode _colorCompareMode;
        private ColorComparison _colorComparisonDelegate;

		/// <summary>
		/// Initializes a new instance of the <see cref="MagicWandSettings"/> class.
		/// </summary>
		/// <param name="point">The start point for magic wand tool.</param>
		public MagicWandSettings(Point point)
		{
			_point = point;
			Threshold = 50;
			ContiguousMode = true;
		    AreaOfInterest = Rectangle.Empty;
		    DirectionalMode = FloodFillDirectionalMode.FourDirectional;
		    ColorCompareMode = ColorComparisonMode.RgbDefault;
		    ColorComparisonDelegate = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MagicWandSettings"/> class.
		/// </summary>
		/// <param name="x">The X coordinate of start point for magic wand tool.</param>
		/// <param name="y">The Y coordinate of start point for magic wand tool.</param>
		public MagicWandSettings(int x, int y) : this(new Point(x, y))
		{
		}

	    /// <summary>
	    /// Gets or sets the area of interest - rectangle that contains all magic wand operation.
	    /// Pixels outside this rectangle are being ignored.
	    /// </summary>
	    /// <value>The area of interest.</value>
	    public Rectangle AreaOfInterest
	    {
	        get { return _areaOfInterest; }
	        set { _areaOfInterest = value; }
	    }

	    /// <summary>
		/// Gets the start point for magic wand tool.
		/// </summary>
		/// <value>The start point for magic wand tool.</value>
		public Point Point
		{
			get { return _point; }
		}

		/// <summary>
		/// Gets or sets the threshold for color difference which will be replaced by magic wand tool.
		/// </summary>
		/// <value>The threshold for color difference.</value>
		public int Threshold
		{
			get { return _threshold; }
			set { _threshold = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether use magic wand tool in contiguous mode.
        /// If pixel is fully transparent its color will be ignored in contiguous and non-contiguous modes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use magic wand tool in contiguous mode; otherwise, <c>false</c>.
        /// </value>
        public bool ContiguousMode
        {
            get { return _contiguousMode; }
            set { _contiguousMode = value; }
        }

        /// <summary>
        /// Gets or sets the directional flood fill mode.
        /// Used to control the traversal of the image. If ContiguousMode is disabled, this value is ignored.
        /// The default value is equal to <see cref="FloodFillDirectionalMode.FourDirectional"/>.
        /// </summary>
        /// <value>
        /// The directional flood fill mode.
        /// </value>
        public FloodFillDirectionalMode DirectionalMode
        {
            get { return _directionalMode; }
            set { _directionalMode = value; }
        }

        /// <summary>
        /// Gets or sets a color comparison mode.
        /// The default value is <see cref="ColorComparisonMode.RgbDefault"/>. 
        /// Use custom delegates or customise comparison algorithms.
        /// </summary>
        /// <value>A color comparison mode.</value>
	    public ColorComparisonMode ColorCompareMode
	    {
	        get { return _colorCompareMode; }
	        set { _colorCompareMode = value; }
	    }

	    /// <summary>
        /// Gets or sets a pixel color comparison delegate. Must be not null if <see cref="ColorCompareMode" /> set to Custom. 
        /// The default value is null.
        /// </summary>
        /// <value>A pixel color comparison delegate.</value>
	    public ColorComparison ColorComparisonDelegate
	    {
	        get { return _colorComparisonDelegate; }
	        set { _colorComparisonDelegate = value; }
	    }

        public delegate bool ColorComparison(Color color1, Color color2, int threshold);
	}
}
