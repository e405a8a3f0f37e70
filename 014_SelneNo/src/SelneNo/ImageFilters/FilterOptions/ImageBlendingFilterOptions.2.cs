/*
 * Mutable settings for image blending: the image to blend, its position, the blending mode and an
 * opacity, each freely settable.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class ImageBlendingFilterOptions : FilterOptionsBase
	{
		private RasterImage image;

		private Point position;

		private BlendingMode blendingMode;

		private float opacity;

		public RasterImage Image
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		public Point Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		public BlendingMode BlendingMode
		{
			get
			{
				return this.blendingMode;
			}
			set
			{
				this.blendingMode = value;
			}
		}

		public float Opacity
		{
			get
			{
				return this.opacity;
			}
			set
			{
				this.opacity = value;
			}
		}

		/// <summary>
		/// Sets nothing, so until assigned the image is null, the opacity is zero and the other
		/// fields hold their type defaults.
		/// </summary>
		public ImageBlendingFilterOptions()
		{
		}
	}
}
