/*
 * Reads a PNG tEXt chunk body of the given length and splits it at the first zero byte into two
 * UTF-8 strings on a NameValueRecord.
 */
using System.Text;

/// <summary>   A chunk handler for textual information. </summary>
internal sealed class TextChunkLoader : PngChunkReader
{
    public override ChunkType GetChunkType() => ChunkType.tEXt;

    protected override SerializableBlock LoadImageBody(PngStream source, int length)
    {
        var res = new NameValueRecord();
        var data = new byte[length];
        source.Read(data, 0, data.Length);
        int i;
        for (i = 0; i < data.Length; ++i)
        {
            if (data[i] == 0)
            {
                break;
            }
        }

        if (length == 0)
        {
            res.SetText("");
            res.SetLabel("");
            return res;
        }
        res.SetText(Encoding.UTF8.GetString(data, 0, i));
        // Text takes the bytes before the zero and label takes the bytes after it, so "ab\0cd"
        // gives "ab" and "cd". If there is no zero byte, the label is empty.
        res.SetLabel(i < data.Length
            ? Encoding.UTF8.GetString(data, i + 1, data.Length - i - 1)
            : "");
        return res;
    }
}
