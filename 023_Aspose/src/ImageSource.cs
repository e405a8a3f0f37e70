/*
 * Base for loaded images that carries a metadata list and ties together opening, saving and bitmap
 * conversion. Opening tries an ArchiveReader and then a StreamRecordReader on the same stream, and
 * takes the image from the first reader whose check passes. Saving goes through Write, and
 * equality and hashing depend only on the runtime type and the metadata.
 */
using System;
using System.Drawing;
using System.IO;

internal abstract class ImageSource : ProfileWriter
{
    private ItemList metadata = new ItemList();

    protected ImageSource()
    {
    }

    internal ImageSource(int width, int height)
    {
    }

    public static ImageSource OpenFromFile(string path)
    {
        using FileStream stream = new FileStream(path, FileMode.Open);
        return OpenFromStream(stream);
    }

    public static ImageSource OpenFromStream(Stream stream)
    {
        ArchiveReader archiveReader = new ArchiveReader(stream);
        if (((RecordReaderBase2)archiveReader).fU7iFd())
        {
            return ((RecordReaderBase2)archiveReader).fU7iFd();
        }
        StreamRecordReader recordReader = new StreamRecordReader(stream);
        if (((RecordReaderBase2)recordReader).fU7iFd())
        {
            return ((RecordReaderBase2)recordReader).fU7iFd();
        }
        // Reached only when neither reader accepts the stream.
        throw new ArgumentException(ResourceCache.Lookup(596773429));
    }

    public ItemList GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(ItemList value)
    {
        metadata = value;
    }

    protected bool HasEqualMetadata(ImageSource other)
    {
        return object.Equals(metadata, other.metadata);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return HasEqualMetadata((ImageSource)obj);
    }

    public override int GetHashCode()
    {
        // A null metadata list, as after Dispose, hashes to 0. This matches Equals, where
        // object.Equals treats two null lists as equal.
        if (metadata == null)
        {
            return 0;
        }
        return metadata.GetHashCode();
    }

    public override void WriteFile(string path)
    {
        using FileStream stream = new FileStream(path, FileMode.Create);
        Write(stream);
    }

    public override Bitmap ToBitmap()
    {
        return kU7.d(this).kU7iFd();
    }

    public Bitmap ToScaledBitmap(float scaleX, float scaleY)
    {
        return kU7.d(this).kU7iFd(scaleX, scaleY);
    }

    public override void Dispose()
    {
        metadata = null;
    }
}
