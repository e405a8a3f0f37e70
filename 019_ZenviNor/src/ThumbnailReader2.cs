/*
 * Reads the drawing's preview image. After a fixed prefix is skipped, it reads a table of typed
 * entries. The block sized by a type 1 entry is skipped, and the bytes sized by any other entry
 * type are copied into a thumbnail stored on the document. Any exception while reading is
 * swallowed, leaving the document without a thumbnail.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ThumbnailReader2 : BitStreamReader
{
    private readonly byte[] data;
    private readonly CadDocument2 document;

    public ThumbnailReader2(byte[] a, CadDocument2 b)
    {
        data = a;
        document = b;
    }

    public override void ReadBody()
    {
        int num;
        try
        {
            InitializeStream();
            // This leading count is read and discarded.
            ReadCount();
            var b2 = ReadByteValue();
            num = 0;
            var num2 = 0;
            // Each entry is a type byte and two counts, the first of which is discarded; when
            // several non-type-1 entries appear, the last size wins. Example: type 1 with size 40
            // and type 2 with size 1000 skip 40 bytes, then copy 1000.
            for (var i = 0; i < b2; i++)
                switch (ReadByteValue())
                {
                    case 1:
                        ReadCount();
                        num = ReadCount();
                        break;
                    case 2:
                        ReadCount();
                        num2 = ReadCount();
                        break;
                    case 3:
                        ReadCount();
                        num2 = ReadCount();
                        break;
                    case 6:
                        ReadCount();
                        num2 = ReadCount();
                        break;
                    default:
                        ReadCount();
                        num2 = ReadCount();
                        break;
                }

            for (var j = 0; j < num; j++) ReadByteValue();
            var array = new byte[num2];
            for (var j = 0; j < num2; j++) array[j] = ReadByteValue();
            document.SetThumbnail(new CadThumbnailImage {BytesNumber = num2, PreviewImageData = array});
        }
        catch
        {
        }
    }

    /// <summary>
    /// Strips a prefix as long as LookupData.caxl and bit-reads the rest; data shorter than that
    /// prefix throws, which ReadBody catches.
    /// </summary>
    private void InitializeStream()
    {
        var length = LookupData.caxl.Length;
        var array = new byte[data.Length - length];
        Array.Copy(data, length, array, 0, array.Length);
        SetStream(ByteConverter.BitVectorFromBytes(array, 0, null));
    }
}
