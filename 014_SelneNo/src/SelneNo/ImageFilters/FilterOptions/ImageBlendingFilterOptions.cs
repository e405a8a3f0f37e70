namespace SelneNo.ImageFilters.FilterOptions
{
	/// <summary>
	/// Contains options for image blending filter.
	/// </summary>
	public class ImageBlendingFilterOptions : FilterOptionsBase
	{
		/// <summary>
		/// Gets or sets blending image.
		/// </summary>
		public RasterImage Image { get; set; }

		/// <summary>
		/// Gets or sets the position of blending image.
		/// Position can be specified for rectangle that defines the bounds of the blending image.
		/// </summary>
		public Point Position { get; set; }

		/// <summary>
		/// Gets or sets Blending mode (<see cref="BlendingMode"/>). Is <see cref="BlendingMode.Darken"/> by default.
		/// </summary>
		public BlendingMode BlendingMode { get; set; } = BlendingMode.Darken;

		/// <summary>
		/// Gets or sets Opacity. Opacity can be between 0.0f and 1.0f.
		/// </summary>
		public float Opacity { get; set; }
	}
}
