/*
 * Converts a long to and from eight bytes, most significant first, so 0x0102030405060708 becomes
 * bytes 01 through 08.
 */
namespace Aspose.Cells.GridDesktop
{
	internal sealed class LongCodec : ByteEncodingBase
	{
		protected static byte[] EncodeLong(long value)
		{
			byte[] array = new byte[8];
			array[0] = (byte)(value >> 56);
			array[1] = (byte)(value >> 48);
			array[2] = (byte)(value >> 40);
			array[3] = (byte)(value >> 32);
			array[4] = (byte)(value >> 24);
			array[5] = (byte)(value >> 16);
			array[6] = (byte)(value >> 8);
			array[7] = (byte)value;
			return array;
		}
		public long DecodeLong()
		{
			// Reads the first eight bytes of agjz, masking each to eight bits before widening and
			// shifting.
			return (long)(agjz[0] & 0xFF) << 56 | (long)(agjz[1] & 0xFF) << 48 | (long)(agjz[2] & 0xFF) << 40 | (long)(agjz[3] & 0xFF) << 32 | (long)(agjz[4] & 0xFF) << 24 | (long)(agjz[5] & 0xFF) << 16 | (long)(agjz[6] & 0xFF) << 8 | (long)(agjz[7] & 0xFF);
		}
	}
}
