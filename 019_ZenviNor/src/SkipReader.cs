/*
 * Wraps the record in a PaddingReader and, when GetFlags5 is nonzero, seeks forward that many
 * bytes without reading them.
 */
using System.IO;

internal sealed class SkipReader : RecordReader11
{
    override protected bool ReadBody(ref RecordBase3 obj, BinaryReader reader)
    {
        PaddingReader font = new PaddingReader(obj);

        if (font.GetFlags5() != 0)
            reader.BaseStream.Seek(font.GetFlags5(), SeekOrigin.Current);

        obj = font;
        return true;
    }
}
