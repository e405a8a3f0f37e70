/*
 * Unpacks one 32-bit integer into four bytes: the low three come back as ints and the top byte as
 * a BlockKind2.
 */
namespace Aspose.PSD
{
	internal sealed class PackedHeader
	{
		private int value;

		internal PackedHeader(int value)
		{
			this.value = value;
		}

		public int FirstByte()
		{
			return value & 0xFF;
		}

		public int SecondByte()
		{
			return value >> 8 & 0xFF;
		}

		public int ThirdByte()
		{
			return value >> 16 & 0xFF;
		}

		internal BlockKind2 ReadKind()
		{
			// Masking after the shift keeps the top byte of a negative value in 0..255.
			return (BlockKind2)((value >> 24) & 0xFF);
		}
	}
}
