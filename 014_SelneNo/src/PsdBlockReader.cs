/*
 * Reads one block from a PSD stream: an eight-byte header, a big-endian length, and that many
 * payload bytes loaded into a block chosen by the format value.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[TagAttribute]
internal class PsdBlockReader
{
	private readonly int format;

	public PsdBlockReader(int format)
	{
		this.format = format;
	}

	protected ResourceBase ReadBlock(StreamContainer stream, int count)
	{
		byte[] array = PsdIoHelpers.ReadBytes(stream, 8L);
		// A 64-bit length is read only when count is 2 and the header's second int32 passes
		// IsPrimaryId; otherwise the length is 32-bit.
		bool flag = ResourceBase.IsPrimaryId(ByteOrderConverter.ReadInt32BigEndian(array, 4)) && count == 2;
		array = PsdIoHelpers.ReadBytes(stream, flag ? 8 : 4);
		long num = (flag ? ByteOrderConverter.ReadInt64BigEndian(array, 0) : ByteOrderConverter.ReadInt32BigEndian(array, 0));
		ResourceBase block;
		switch (format)
		{
		case 32:
			block = new LayeredBlock((int)num);
			break;
		default:
			// Formats other than 16 and 32 throw after the header and length have already been
			// consumed.
			throw new PsdImageException(StringDecoder.DecodeString(312892688));
		case 16:
			block = new LayerSet();
			break;
		}
		((IBlockData)block).LoadData(PsdIoHelpers.ReadBytes(stream, num));
		return block;
	}
}
