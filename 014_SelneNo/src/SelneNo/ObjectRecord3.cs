/*
 * Reads an item identifier after the base header, 16 bits wide when the header byte is 0 and 32
 * otherwise, and can describe it as text.
 */
using SelneNo.FileFormats.Web;

namespace SelneNo;

internal sealed class ObjectRecord3 : FlaggedRecord
{
	public uint itemId;

	public ObjectRecord3(BitStreamReader memoryReader, ulong guidFilePos)
		: base(memoryReader, BoxType.pitm, guidFilePos)
	{
		itemId = (uint)memoryReader.ReadBits(headerByte == 0 ? 16 : 32);
	}

	public string Describe4()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312672104)}{itemId}";
	}
}
