/*
 * Rectangle graphic storing seven [Serialized] values: four doubles R0 to R3, an int CornerType,
 * and the doubles ScaleX and ScaleY. The properties only pass values through. A caller can set R0
 * without touching the others, and nothing ties CornerType to the four R values.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrRectangle : CdrGraphicObject
	{
		private double r3;

		private double r2;

		private double r1;

		private double r0;

		private int cornerType;

		private double scaleX;

		private double scaleY;

		[Serialized]
		public double R3
		{
			get
			{
				return r3;
			}
			set
			{
				r3 = value;
			}
		}

		[Serialized]
		public double R2
		{
			get
			{
				return r2;
			}
			set
			{
				r2 = value;
			}
		}

		[Serialized]
		public double R1
		{
			get
			{
				return r1;
			}
			set
			{
				r1 = value;
			}
		}

		[Serialized]
		public double R0
		{
			get
			{
				return r0;
			}
			set
			{
				r0 = value;
			}
		}

		[Serialized]
		public int CornerType
		{
			get
			{
				return cornerType;
			}
			set
			{
				cornerType = value;
			}
		}

		[Serialized]
		public double ScaleX
		{
			get
			{
				return scaleX;
			}
			set
			{
				scaleX = value;
			}
		}

		[Serialized]
		public double ScaleY
		{
			get
			{
				return scaleY;
			}
			set
			{
				scaleY = value;
			}
		}
	}
}
