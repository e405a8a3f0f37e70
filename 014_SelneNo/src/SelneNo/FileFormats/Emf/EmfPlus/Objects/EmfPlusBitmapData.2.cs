/*
 * Holds a bitmap payload as a palette plus raw pixel bytes; both are null until assigned and are
 * not checked against each other.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBitmapData : EmfPlusBaseBitmapData
	{
		private EmfPlusPalette colors;

		private byte[] pixelData;

		public EmfPlusPalette Colors
		{
			get
			{
				return colors;
			}
			set
			{
				colors = value;
			}
		}

		public byte[] PixelData
		{
			get
			{
				return pixelData;
			}
			set
			{
				pixelData = value;
			}
		}
	}
}
