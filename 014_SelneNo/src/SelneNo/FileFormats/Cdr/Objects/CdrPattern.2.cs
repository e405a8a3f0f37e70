/*
 * Dictionary item holding an int width and height plus content in a ByteBufferHolder. Width and
 * Height are public and Content is internal, and all three are stored as given.
 */
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrPattern : CdrDictionaryItem
	{
		private int width;

		private int height;

		private ByteBufferHolder content;

		[Serialized]
		public int Width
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
		public int Height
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
		internal ByteBufferHolder Content
		{
			get
			{
				return content;
			}
			set
			{
				content = value;
			}
		}
	}
}
