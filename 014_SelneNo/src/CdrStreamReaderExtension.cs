/*
 * Opens manifest resources from an assembly and returns their contents as text or bytes. It also
 * defines a record whose data is read as a bounded sub-stream, and a wrapper that narrows pixel
 * processing on an image source to a region.
 */
using System;
using System.IO;
using System.Reflection;
using SelneNo;
using SelneNo.CoreExceptions;
using Newtonsoft.Json;

internal static class ResourceLoader2
{
    public static string ReadText(string name)
    {
        string text = string.Empty;
        using (Stream stream = OpenResource(name))
        using (TextReader reader = new StreamReader(stream))
        {
            text = reader.ReadToEnd();
        }
        return text;
    }

    public static byte[] ReadBytes(string name)
    {
        using (Stream stream = OpenResource(name))
        {
            int length = (int)stream.Length;
            byte[] data = new byte[length];
            stream.Read(data, 0, length);
            return data;
        }
    }

    private static Stream OpenResource(string name)
    {
        Assembly assembly = Assembly.GetCallingAssembly();
        // The requested name is wrapped in a fixed prefix and suffix to form the full manifest
        // resource name.
        string resourceName = StringDecoder.DecodeString(312970891) + name + StringDecoder.DecodeString(312970934);
        Stream stream = assembly.GetManifestResourceStream(resourceName);
        // A missing resource raises StreamReadException, naming both the resource and the assembly
        // that was searched.
        if (stream == null)
        {
            throw new StreamReadException(StringDecoder.DecodeString(312970829) + resourceName + StringDecoder.DecodeString(312970841) + assembly.GetName().Name);
        }
        return stream;
    }
}

/// <summary>
/// With MemberSerialization.OptIn, Json.NET serializes only the members marked for it.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializedNode : AnnotatedRecord
{
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Antz;
    }

    protected override SerializableBinaryReader OpenStream(long position)
    {
        // Reads exactly GetLength() bytes, starting at position, as a separate stream.
        return GetReader().ViewAt(position).ReadSubStream(GetLength());
    }
}

internal sealed class PartialPixelLoader8 : IPartialArgb32PixelLoader
{
    private readonly ImageSourceBase _source;
    private Rectangle _region;

    public PartialPixelLoader8(ImageSourceBase source, Rectangle region)
    {
        _source = source;
        _region = region;
    }

    public PartialPixelLoader8(ImageSourceBase source)
    {
        _source = source;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // Narrowing applies only when _region is not empty and is smaller than pixelsRectangle in
        // both width and height; otherwise the whole rectangle is processed with the caller's
        // start and end.
        if (!_region.IsEmpty && _region.Width < pixelsRectangle.Width && _region.Height < pixelsRectangle.Height)
        {
            // The intersecting pixels are copied into a separate buffer, processed there with the
            // intersection's corners as start and end, and copied back. If that buffer cannot be
            // allocated, the full rectangle is processed instead.
            try
            {
                Rectangle intersection = Rectangle.Intersect(pixelsRectangle, _region);
                int[] buffer = new int[_region.Width * _region.Height];
                PixelCompositor.CopyRegion(pixels, pixelsRectangle, buffer, intersection);
                Point regionStart = new Point(intersection.Left, intersection.Top);
                Point regionEnd = new Point(intersection.Right, intersection.Bottom);
                _source.__n0dc689aaffe4de609c122d8b(intersection, buffer, regionStart, regionEnd);
                PixelCompositor.CopyIntersectingRows(pixels, pixelsRectangle, buffer, intersection);
                return;
            }
            catch (OutOfMemoryException)
            {
                _source.__n0dc689aaffe4de609c122d8b(pixelsRectangle, pixels, start, end);
                return;
            }
        }
        _source.__n0dc689aaffe4de609c122d8b(pixelsRectangle, pixels, start, end);
    }
}
