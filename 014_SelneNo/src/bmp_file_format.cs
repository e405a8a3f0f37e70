/*
 * Reads bytes from a token source into memory, loads them as a bitmap and converts that bitmap to
 * a byte array, reporting success through a bool and an out parameter. A failure is swallowed only
 * when the exception message equals one of two decoded strings. The second class serializes
 * ImageAttributes by reference: the surrogate parks the live object in a static map under a new
 * GUID and writes only that key, and deserialization takes it back out by key.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SelneNo;

internal sealed class BitmapPngExporter : ByteReaderBase
{
    /// <summary>
    /// The bitmap is disposed in the inner finally even when conversion throws; a swallowed
    /// exception leaves data null and returns false.
    /// </summary>
    public override bool __nefe4f02b533947af531214b2(out byte[] data)
    {
        System.Drawing.Bitmap bitmap = null;
        bool value;
        try
        {
            bitmap = CreateBitmap();
            try
            {
                data = BitmapConverter.ToByteArray(bitmap);
                value = true;
            }
            finally
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }
        catch (Exception exception)
        {
            if (ShouldRethrow(exception))
            {
                throw;
            }
            data = null;
            value = false;
        }
        return value;
    }

    private System.Drawing.Bitmap CreateBitmap()
    {
        ChunkedMemoryStream stream = new ChunkedMemoryStream(32768);
        BinaryWriter writer = new BinaryWriter(stream);
        TokenReader source = bmfs();
        CopyStream(source, writer);
        // Image.FromStream reads from the current position, which is at the end after copying, so
        // the stream must be rewound first.
        stream.Position = 0;
        return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
    }

    private static void CopyStream(ReadOnlyStream source, BinaryWriter writer)
    {
        int readByte;
        // ReadByte signals the end of input with a negative value, so the loop stops at the first
        // one.
        while ((readByte = source.ReadByte()) >= 0)
        {
            writer.Write((byte)readByte);
        }
        writer.Flush();
    }

    /// <summary>
    /// Returns false when the message matches either decoded string, and true for every other
    /// message.
    /// </summary>
    private static bool ShouldRethrow(Exception exception)
    {
        if (exception.Message == StringDecoder.DecodeString(312944224))
        {
            return false;
        }
        return exception.Message != StringDecoder.DecodeString(312944152);
    }
}

internal sealed class ImageAttributesSerializer : ObjectSerializer2, IBinarySerializer
{
    public ImageAttributesSerializer()
    {
        this.RegisterSurrogate<ImageAttributes>(new ImageAttributesSerializer.ImageAttributesSurrogate());
    }

    public object ReadObject(BinaryReader reader)
    {
        return ReadObject(reader, typeof(ImageAttributes));
    }

    private sealed class ImageAttributesSurrogate : ISerializationSurrogate
    {
        /// <summary>
        /// Static so the object outlives the surrogate call that parked it; an entry is removed
        /// only when its key is read back.
        /// </summary>
        private static readonly ConcurrentMap<string, ImageAttributes> PendingAttributes = new ConcurrentMap<string, ImageAttributes>();

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            ImageAttributes attributes = obj as ImageAttributes;
            if (attributes == null)
            {
                return;
            }
            string key = Guid.NewGuid().ToString();
            // The key is written only when bnmx returns true; otherwise info gets no entry.
            if (PendingAttributes.bnmx(key, attributes))
            {
                info.AddValue(StringDecoder.DecodeString(312513099), key);
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            string key = info.GetString(StringDecoder.DecodeString(312513099));
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            ImageAttributes attributes;
            // Removing the entry means each key yields the parked object at most once; an unknown
            // key yields a new, empty ImageAttributes.
            if (PendingAttributes.TryGetValue(key, out attributes))
            {
                PendingAttributes.Remove(key);
            }
            else
            {
                attributes = new ImageAttributes();
            }
            return attributes;
        }
    }
}
