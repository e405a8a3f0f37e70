namespace SelneNo
{
    /// <summary>
    /// Represents settings for resizing an image.
    /// </summary>
    public class ImageResizeSettings
    {
        private int entriesCount;
        private ResizeType mode;
        private ImageFilterType filterType;
        private ColorQuantizationMethod colorQuantizationMethod;
        private ColorCompareMethod colorCompareMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageResizeSettings"/> class.
        /// </summary>
        public ImageResizeSettings()
            :
            this(ResizeType.BilinearResample,
                ImageFilterType.SmallRectangular,
                SelneNo.ColorQuantizationMethod.Popularity,
                SelneNo.ColorCompareMethod.Euclidian,
                256)
        {
        }

        /// <summary>
        /// When called directly, the optional arguments leave filtering and quantization off and
        /// the palette count at zero, unlike the public constructor.
        /// </summary>
        internal ImageResizeSettings(
            ResizeType mode, 
            ImageFilterType filter = ImageFilterType.None, 
            ColorQuantizationMethod quantization = SelneNo.ColorQuantizationMethod.None,
            ColorCompareMethod colOrder = SelneNo.ColorCompareMethod.Euclidian,
            int entriesCount = 0)
        {
            Mode = mode;
            FilterType = filter;

            ColorQuantizationMethod = quantization;
            ColorCompareMethod = colOrder;

            EntriesCount = entriesCount;
        }
                
        /// <summary>
        /// Gets or sets the count of palette entries.
        /// </summary>
        public int EntriesCount
        {
            // The setter does not check the range, so zero or negative counts are stored as given.
            get { return entriesCount; }
            set { entriesCount = value; }
        }
        
        /// <summary>
        /// Gets or sets the resampling algorithm to use when calculating destination pixel color values.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public ResizeType Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        
        /// <summary>
        /// Gets or sets the type of filtering.
        /// </summary>
        public ImageFilterType FilterType
        {
            get { return filterType; }
            set { filterType = value; }
        }

        public ColorQuantizationMethod ColorQuantizationMethod
        {
            get { return colorQuantizationMethod; }
            set { colorQuantizationMethod = value; }
        }

        public ColorCompareMethod ColorCompareMethod
        {
            get { return colorCompareMethod; }
            set { colorCompareMethod = value; }
        }                
    }
}
