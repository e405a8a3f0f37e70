namespace SelneNo.ImageFilters.FilterOptions
{
	/// <summary>
	/// Contains options for shadow filter.
	/// </summary>
	public class ShadowFilterOptions : FilterOptionsBase
	{
		/// <summary>
		/// Gets or sets Shadow offset by Y.
		/// </summary>
		public float OffsetY { get; set; }

		/// <summary>
		/// Gets or sets Shadow offset by X.
		/// </summary>
		public float OffsetX { get; set; }

		/// <summary>
		/// Gets or sets Gaussian blur size. This size is used to define gaussian kernel size.
		/// You should use odd values - 3, 5, 7, since the pixel of interest must stay in its place.
		/// So, if 5x5 filter applied, 2 pixels to the left, 2 to the right, 2 to the top and two to the bottom wil be applied. 
		/// </summary>
		public int Size { get; set; }

		/// <summary>
		/// Gets or sets Gaussian blur sigma.
		/// </summary>
		public double Sigma { get; set; }

		/// <summary>
		/// Gets or sets color for shadow. If alpha channel is specified, it will be changed to <see cref="Opacity"/> value.
		/// Source color alpha channel is ignored on purpose.
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// Gets or sets opacity
		/// </summary>
		public float Opacity { get; set; }

		/// <summary>
		/// Gets or sets background color. Background color can be set only when shadow offset is specified explicitly.
		/// Non-transparent color can be used to change shadow color outside of RasterImage.
		/// It can be specified to RasterImage.DefaultFillColor if image has been created.
		/// </summary>
		public Color Background = Color.Transparent;
	}
}
