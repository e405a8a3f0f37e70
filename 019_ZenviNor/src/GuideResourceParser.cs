/*
 * Decodes a big-endian blob into a GuideResourceBlock. It starts with a 16-byte header of version,
 * width, height and guide count, then holds 5 bytes per guide: a 4-byte location and a 1-byte
 * direction. Locations are divided by 32 using integer division.
 */
using System.Text;
using ZenviNor.FileFormats.Psd.Resources;

[StringValue]
internal sealed class GuideResourceParser : IBlobDecoder
{
    public int GetVersion() { return 0x408; }
    /// <summary>
    /// A blob under 16 bytes, or one whose remainder is not exactly count × 5 bytes, throws with
    /// the partly filled block. For example, 2 guides need 26 bytes, and a stored location of 320
    /// becomes 10.
    /// </summary>
    public BinaryRecord Decode(byte[] data) { GuideResourceBlock block = new GuideResourceBlock(); if (data.Length < 16) throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774689), block); block.SetVersion(BigEndianConverter.ReadInt32BigEndian(data, 0)); block.SetWidth(BigEndianConverter.ReadInt32BigEndian(data, 4)); block.SetHeight(BigEndianConverter.ReadInt32BigEndian(data, 8)); int index; int count = BigEndianConverter.ReadInt32BigEndian(data, 12); if (data.Length - 16 != count * 5) { throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774263), block); } GuideResource guide; GuideResource[] guides = new GuideResource[count]; for (index = 0; index < count; index++) { guide = new GuideResource(); guide.Location = BigEndianConverter.ReadInt32BigEndian(data, 16 + index * 5) / 32; guide.Direction = (GuideDirection)data[16 + index * 5 + 4]; guides[index] = guide; } block.SetGuides(guides); return block; }
}
