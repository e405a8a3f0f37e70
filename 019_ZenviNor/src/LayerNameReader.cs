using System.IO;
using System.Text;

internal sealed class LayerNameReader
{
    /// <summary>
    /// Reads a rectangle, a UTF-16 character count, then count*2 label bytes.
    /// </summary>
    public static Annotation Read(ImageWrapper2 image, BinaryReader reader, DepthNode.ContainerKind kind, LoadOptions2 settings)
    {
        var annotation = new Annotation(image);
        annotation.ApplyState(kind);
        annotation.SetSettings(settings);
        annotation.SetRegion(RectangleIO.ReadRect(reader));
        annotation.SetIndex(reader.ReadInt32());
        int charCount = annotation.GetIndex();
        Stream stream = reader.BaseStream;
        // Rejects negative counts, counts whose byte length would overflow int, and, on seekable
        // streams, counts longer than the remaining data.
        if (charCount < 0 || charCount > int.MaxValue / 2
            || (stream.CanSeek && (long)charCount * 2 > stream.Length - stream.Position))
        {
            throw new InvalidDataException();
        }

        byte[] label = reader.ReadBytes(charCount * 2);
        annotation.SetLabel(Encoding.Unicode.GetString(label));
        return annotation;
    }
}
