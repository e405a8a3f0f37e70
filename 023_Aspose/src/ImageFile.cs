/*
 * Loads an image by trying an ArchiveReader and then a SecondHeaderReader on the same stream, and
 * throws ArgumentException when neither reports an image. Equality and hashing rest on the
 * metadata alone, and objects of different runtime types are never equal. Saving to a path creates
 * or overwrites the file and passes the stream to the stream overload of Save. Bitmap conversion
 * goes through BitmapConverter.
 */
using System;
using System.Drawing;
using System.IO;

abstract class ImageFile : DrawableImage
{
    private ItemCollection5 metadata = new ItemCollection5();

    protected ImageFile()
    {
    }

    internal ImageFile(int width, int height)
    {
    }

    public static ImageFile Load(string path)
    {
        // FileMode.Open throws if the file does not exist, and the stream is closed when Load
        // returns.
        using (FileStream fs = new FileStream(path, FileMode.Open))
        {
            return ImageFile.Load(fs);
        }
    }

    public static ImageFile Load(Stream s)
    {
        ArchiveReader su = new ArchiveReader(s);
        if (su.HasImage())
            return su.ReadImage();
        SecondHeaderReader au = new SecondHeaderReader(s);
        if (au.HasImage())
            return au.ReadImage();
        throw new ArgumentException(ResourceStrings.GetString(-1405815290));
    }

    public ItemCollection5 GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(ItemCollection5 value)
    {
        metadata = value;
    }

    protected bool MetadataEquals(ImageFile other)
    {
        // The static object.Equals counts two null collections as equal, so two disposed instances
        // compare equal.
        return Equals(metadata, other.metadata);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return this.MetadataEquals((ImageFile)obj);
    }

    public override int GetHashCode()
    {
        // Metadata is null after Dispose, and such an instance hashes to 0.
        if (metadata == null)
            return 0;
        return metadata.GetHashCode();
    }

    public override void Save(string path)
    {
        using (FileStream stream = new FileStream(path, FileMode.Create))
            Save(stream);
    }

    public override Bitmap ToBitmap()
    {
        return BitmapConverter.Create(this).Convert();
    }

    public Bitmap ToBitmapScaled(float scaleX, float scaleY)
    {
        return BitmapConverter.Create(this).Convert(scaleX, scaleY);
    }

    public override void Dispose()
    {
        metadata = null;
    }
}
