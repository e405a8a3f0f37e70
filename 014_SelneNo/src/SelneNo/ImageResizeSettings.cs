namespace SelneNo
{
	/// <summary>
	/// Represent image resize settings.
	/// </summary>
	public class ImageResizeSettings
	{
		/// <summary>
		/// Defaults to 0 when the constructor gets no count, and the setter accepts any int,
		/// negative values included.
		/// </summary>
		private int entriesCount;
		private ResizeType mode;
		private ImageFilterType filterType;
		private ColorQuantizationMethod colorQuantizationMethod;
		/// <summary>
		/// Defaults to Euclidian when no compare method is passed, while the filter and
		/// quantization method default to None.
		/// </summary>
		private ColorCompareMethod colorCompareMethod;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageResizeSettings"/> class.
		/// </summary>
		/// <param name="mode">The resize method.</param>
		/// <param name="filterType">Type of the filter.</param>
		/// <param name="colorQuantizationMethod">Color quantization method.</param>
		/// <param name="colorCompareMethod">Color compare method.</param>
		/// <param name="entriesCount">The entries count.</param>
		internal ImageResizeSettings(
			ResizeType mode,
			ImageFilterType filterType = ImageFilterType.None,
			ColorQuantizationMethod colorQuantizationMethod = ColorQuantizationMethod.None,
			ColorCompareMethod colorCompareMethod = ColorCompareMethod.Euclidian,
			int entriesCount = 0)
		{
			// Values go through the public setters unchecked, so callers can later set any of them
			// to another value.
			Mode = mode;
			FilterType = filterType;
			ColorQuantizationMethod = colorQuantizationMethod;
			ColorCompareMethod = colorCompareMethod;
			EntriesCount = entriesCount;
		}

		/// <summary>
		/// Gets or sets entries count.
		/// </summary>
		public int EntriesCount
		{
			get { return entriesCount; }
			set { entriesCount = value; }
		}

		/// <summary>
		/// Gets or sets the resize method.
		/// </summary>
		public ResizeType Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		/// <summary>
		/// Gets or sets filter type.
		/// </summary>
		public ImageFilterType FilterType
		{
			get { return filterType; }
			set { filterType = value; }
		}

		/// <summary>
		/// Color quantization method.
		/// </summary>
		public ColorQuantizationMethod ColorQuantizationMethod
		{
			get { return colorQuantizationMethod; }
			set { colorQuantizationMethod = value; }
		}

		/// <summary>
		/// Color compare method.
		/// </summary>
		public ColorCompareMethod ColorCompareMethod
		{
			get { return colorCompareMethod; }
			set { colorCompareMethod = value; }
		}
	}
}
