/*
 * Holds auto white balance settings as read-only values set once by the constructor; the class
 * itself does no range checking.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class AutoWhiteBalanceFilterOptions : FilterOptionsBase
	{
		private readonly int targetHighPercentile;

		private readonly int targetValue;

		private readonly float maxScale;

		private readonly int lowPercentile;

		private readonly int protectedDarkOffset;

		public int TargetHighPercentile
		{
			get
			{
				return this.targetHighPercentile;
			}
		}

		public int TargetValue
		{
			get
			{
				return this.targetValue;
			}
		}

		public float MaxScale
		{
			get
			{
				return this.maxScale;
			}
		}

		public int LowPercentile
		{
			get
			{
				return this.lowPercentile;
			}
		}

		public int ProtectedDarkOffset
		{
			get
			{
				return this.protectedDarkOffset;
			}
		}

		/// <summary>
		/// Parameter order differs from field order, with lowPercentile first, so new
		/// AutoWhiteBalanceFilterOptions(5, 95) sets the low and high percentiles; defaults are 3,
		/// 97, 255, 1.4 and 10.
		/// </summary>
		public AutoWhiteBalanceFilterOptions(int lowPercentile = 3, int targetHighPercentile = 97, int targetValue = 255, float maxScale = 1.4f, int protectedDarkOffset = 10)
		{
			this.lowPercentile = lowPercentile;
			this.targetHighPercentile = targetHighPercentile;
			this.targetValue = targetValue;
			this.maxScale = maxScale;
			this.protectedDarkOffset = protectedDarkOffset;
		}
	}
}
