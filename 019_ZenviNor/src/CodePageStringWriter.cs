/*
 * Writes a string as a flagged short character count followed by its Unicode-encoded bytes; null
 * or empty writes only a zero count.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CodePageStringWriter : XdataWriter
{
    protected override void WriteString(string fText, CodePages codePage)
    {
        int length = string.IsNullOrEmpty(fText) ? 0 : fText.Length;
        this.WriteShortFlagged((short)length);
        if (length > 0)
        {
            var data = ByteConverter.EncodeUnicode(fText, EncodingProvider.GetStyle());
            this.GetBuffer().AppendBits(new BitBuffer(data, true));
        }
    }
}
