/*
 * Image effect holding three color balance adjustments as plain ints, each named after a pair of
 * colors. The setters store any value without clamping or range checks.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusColorBalanceEffect : EmfPlusImageEffectsObjectType
	{
		private int cyanRed;

		private int magentaGreen;

		private int yellowBlue;

		public int CyanRed
		{
			get
			{
				return cyanRed;
			}
			set
			{
				cyanRed = value;
			}
		}

		public int MagentaGreen
		{
			get
			{
				return magentaGreen;
			}
			set
			{
				magentaGreen = value;
			}
		}

		public int YellowBlue
		{
			get
			{
				return yellowBlue;
			}
			set
			{
				yellowBlue = value;
			}
		}
	}
}
