/*
 * Color value made of a CdrColorModel, two ints (ColorValue and RgbColorValue) and a byte Opacity,
 * which its type limits to 0 through 255. The two ints are set independently, and nothing here
 * derives one from the other.
 */
using SelneNo.FileFormats.Cdr.Const;


namespace SelneNo.FileFormats.Cdr.Types
{
	[Configuration(FormatKind.Serializable)]
	public class CdrColor
	{
		private CdrColorModel colorModel;

		private int colorValue;

		private int rgbColorValue;

		private byte opacity;

		[Serialized]
		public CdrColorModel ColorModel
		{
			get
			{
				return colorModel;
			}
			set
			{
				colorModel = value;
			}
		}

		[Serialized]
		public int ColorValue
		{
			get
			{
				return colorValue;
			}
			set
			{
				colorValue = value;
			}
		}

		[Serialized]
		public int RgbColorValue
		{
			get
			{
				return rgbColorValue;
			}
			set
			{
				rgbColorValue = value;
			}
		}

		[Serialized]
		public byte Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				opacity = value;
			}
		}
	}
}
