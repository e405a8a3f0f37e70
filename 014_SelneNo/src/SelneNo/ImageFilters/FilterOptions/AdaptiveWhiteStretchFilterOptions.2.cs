/*
 * Holds the settings of an adaptive white-stretch filter as read-only values fixed once in the
 * constructor; nothing here checks them, so a low percentile above the high one or a non-positive
 * scale is stored as given.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class AdaptiveWhiteStretchFilterOptions : FilterOptionsBase
	{
		private readonly bool isGrayscale;

		private readonly int lowPercentile;

		private readonly int highPercentile;

		private readonly int targetWhite;

		private readonly float maxScale;

		public bool IsGrayscale
		{
			get
			{
				return this.isGrayscale;
			}
		}

		public int LowPercentile
		{
			get
			{
				return this.lowPercentile;
			}
		}

		public int HighPercentile
		{
			get
			{
				return this.highPercentile;
			}
		}

		public int TargetWhite
		{
			get
			{
				return this.targetWhite;
			}
		}

		public float MaxScale
		{
			get
			{
				return this.maxScale;
			}
		}

		/// <summary>
		/// Every argument is optional: with none, the options use colour mode, percentiles 10 and
		/// 90, target white 240 and a maximum scale of 1.7.
		/// </summary>
		public AdaptiveWhiteStretchFilterOptions(bool isGrayscale = false, int lowPercentile = 10, int highPercentile = 90, int targetWhite = 240, float maxScale = 1.7f)
		{
			this.isGrayscale = isGrayscale;
			this.lowPercentile = lowPercentile;
			this.highPercentile = highPercentile;
			this.targetWhite = targetWhite;
			this.maxScale = maxScale;
		}
	}
}
