/*
 * Mutable shadow settings: an offset on each axis, a size and sigma, a colour, an opacity and a
 * background colour.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class ShadowFilterOptions : FilterOptionsBase
	{
		private float offsetX;

		private float offsetY;

		private int size;

		private double sigma;

		private Color color;

		private float opacity;

		/// <summary>
		/// A public field, not a property, and the only value given a start value, transparent; the
		/// other settings keep their type defaults until assigned.
		/// </summary>
		public Color Background = SelneNo.Color.Transparent;

		public float OffsetX
		{
			get
			{
				return this.offsetX;
			}
			set
			{
				this.offsetX = value;
			}
		}

		public float OffsetY
		{
			get
			{
				return this.offsetY;
			}
			set
			{
				this.offsetY = value;
			}
		}

		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public double Sigma
		{
			get
			{
				return this.sigma;
			}
			set
			{
				this.sigma = value;
			}
		}

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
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

		public ShadowFilterOptions()
		{
		}
	}
}
