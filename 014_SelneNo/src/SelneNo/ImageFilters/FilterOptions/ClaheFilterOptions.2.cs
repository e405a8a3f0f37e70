/*
 * Holds Clahe settings, read-only once constructed: a grayscale flag, a tile count for each
 * direction and a clip limit.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class ClaheFilterOptions : FilterOptionsBase
	{
		private readonly bool isGrayscale;

		private readonly int tilesHor;

		private readonly int tilesVer;

		private readonly double clip;

		public bool IsGrayscale
		{
			get
			{
				return this.isGrayscale;
			}
		}

		public int TilesNumberHorizontal
		{
			get
			{
				return this.tilesHor;
			}
		}

		public int TilesNumberVertical
		{
			get
			{
				return this.tilesVer;
			}
		}

		public double ClipLimit
		{
			get
			{
				return this.clip;
			}
		}

		/// <summary>
		/// With no arguments the grid is 8 by 8 tiles with clip limit 4.0; zero or negative tile
		/// counts are not rejected here.
		/// </summary>
		public ClaheFilterOptions(bool isGrayscale = false, int tilesNumberHorizontal = 8, int tilesNumberVertical = 8, double clipLimit = 4.0)
		{
			this.isGrayscale = isGrayscale;
			this.tilesHor = tilesNumberHorizontal;
			this.tilesVer = tilesNumberVertical;
			this.clip = clipLimit;
		}
	}
}
