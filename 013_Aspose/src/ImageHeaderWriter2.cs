/// <summary>
/// Supplies a four-byte signature that ByteWriter.d writes from a fixed constant.
/// </summary>
internal sealed class ImageHeaderWriter2 : BlockSerializerBase
{
	protected override byte[] GetSignature()
	{
		byte[] array = new byte[4];
		ByteWriter.d(1229278788u, array, 0);
		return array;
	}
}
