/*
 * Image fill settings: an int id, a double width and height, a relative flag, three double offsets
 * and a byte of flags. The only constructor takes all eight values, so no instance can be made
 * without supplying each one.
 */
namespace SelneNo.FileFormats.Cdr.Types
{
	[Configuration(FormatKind.Serializable)]
	public class CdrImageFill
	{
		private int id;

		private double width;

		private double height;

		private bool isRelative;

		private double xOffset;

		private double yOffset;

		private double rcpOffset;

		private byte flags;

		/// <summary>
		/// The class's sole constructor, tagged [DefaultConstructor], assigns each argument through
		/// its property. For example, new CdrImageFill(3, 10.0, 20.0, true, 0.5, 0.5, 0, 1) reads
		/// back Id 3, Width 10, Height 20 and IsRelative true.
		/// </summary>
		[DefaultConstructor]
		public CdrImageFill(int id, double width, double height, bool isRelative, double xOffset, double yOffset, double rcpOffset, byte flags)
		{
			Id = id;
			Width = width;
			Height = height;
			IsRelative = isRelative;
			XOffset = xOffset;
			YOffset = yOffset;
			RcpOffset = rcpOffset;
			Flags = flags;
		}

		[Serialized]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		[Serialized]
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		[Serialized]
		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		[Serialized]
		public bool IsRelative
		{
			get
			{
				return isRelative;
			}
			set
			{
				isRelative = value;
			}
		}

		[Serialized]
		public double XOffset
		{
			get
			{
				return xOffset;
			}
			set
			{
				xOffset = value;
			}
		}

		[Serialized]
		public double YOffset
		{
			get
			{
				return yOffset;
			}
			set
			{
				yOffset = value;
			}
		}

		[Serialized]
		public double RcpOffset
		{
			get
			{
				return rcpOffset;
			}
			set
			{
				rcpOffset = value;
			}
		}

		[Serialized]
		public byte Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}
	}
}
