/*
 * Writes an image as a presence flag, a back-patched 64-bit end offset and the saved image bytes.
 * Reading loads the image from the current position and then seeks to that offset.
 */
using SelneNo;

internal sealed class ImageSerializer3 : IBinarySerializer
{
    public void WriteObject(object value, System.IO.BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        SelneNo.Image image = (SelneNo.Image)value;
        System.IO.Stream stream = writer.BaseStream;
        long start = stream.Position;
        // Placeholder for the end offset. For example, with start 10, the 8-byte placeholder and
        // 100 image bytes, end is 118; 118 is written back at offset 10, and the position then
        // moves to 118.
        writer.Write(0L);
        image.Save((System.IO.Stream)new SubStream2(stream, 0L));
        // The end is taken from stream.Length, so the image bytes must be appended at the end of
        // the stream.
        long end = stream.Length;
        stream.Position = start;
        writer.Write(end);
        stream.Position = end;
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        object result = null;
        if (!reader.ReadBoolean())
        {
            return null;
        }

        long end = reader.ReadInt64();
        System.IO.Stream stream = reader.BaseStream;
        try
        {
            SelneNo.Image image = SelneNo.Image.Load((System.IO.Stream)new SubStream2(stream, 0L));
            result = image;
        }
        catch
        {
            result = null;
        }
        finally
        {
            stream.Position = end;
        }

        return result;
    }

    public object ReadObject(System.IO.BinaryReader reader, SelneNo.LoadOptions options)
    {
        object result = null;
        if (!reader.ReadBoolean())
        {
            return null;
        }

        long end = reader.ReadInt64();
        System.IO.Stream stream = reader.BaseStream;
        try
        {
            SelneNo.Image image = SelneNo.Image.Load((System.IO.Stream)new SubStream2(stream, 0L), options);
            result = image;
        }
        catch
        {
            result = null;
        }
        finally
        {
            stream.Position = end;
        }

        return result;
    }
}
