/*
 * Chunk reader for the international-text chunk type. It accepts only payloads starting with a
 * fixed 17-byte UTF-8 tag and returns them as a VersionedTextRecord carrying a major version, a
 * minor version and text. Any other payload yields null.
 */
using System.IO;
using System.Text;

internal sealed class TextChunkDecoder : PngChunkReader
{
    [System.Runtime.CompilerServices.SpecialName]
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.InternationalText;
    }
    protected override Chunk ReadChunkData(BigEndianStream reader, int length)
    {
        BinaryStreamHelper helper = new BinaryStreamHelper(Encoding.UTF8);
        byte[] array = new byte[length];
        reader.Read(array, 0, array.Length);
        MemoryStream memoryStream = new MemoryStream(array);
        try
        {
            if (helper.ReadString(memoryStream, 17) == ResourceStrings2.GetString(-923675920))
            {
                VersionedTextRecord obj = new VersionedTextRecord();
                helper.ReadBytes(memoryStream, 1);
                obj.SetMajorVersion(helper.ReadBytes(memoryStream, 1)[0]);
                obj.SetMinorVersion(helper.ReadBytes(memoryStream, 1)[0]);
                helper.ReadBytes(memoryStream, 2);
                // The tag and five header bytes (one skipped, major, minor, two skipped) come
                // before the text, so a 40-byte chunk leaves 40 - 17 - 5 = 18 bytes of text.
                int count = array.Length - 17 - 5;
                obj.SetText(helper.ReadString(memoryStream, count));
                return obj;
            }
            return null;
        }
        finally
        {
            memoryStream?.Dispose();
        }
    }
}
