/*
 * One gradient stop: a CdrColor reference and a double Offset, with no range check on the offset.
 */
namespace SelneNo.FileFormats.Cdr.Types
{
	[Configuration(FormatKind.Serializable)]
	public class CdrGradientStop
	{
		private CdrColor color;

		private double offset;

		[Serialized]
		public CdrColor Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		[Serialized]
		public double Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}
	}
}
