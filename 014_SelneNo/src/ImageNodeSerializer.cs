/*
 * Writes PictureShape nodes as keyed values and rebuilds them when reading. WriteElement stores
 * the image data through writer.qzd().atta and writes the returned id together with the shape's
 * origin, size and optional attributes. CreateElement looks up the same keys, fetches the bytes
 * for the id with attb and wraps them in a stream. The key strings must stay the same on both
 * sides, because reading matches values by key.
 */
using System.IO;

/// <summary> Provides an implementation of the <see cref="ElementWriter2" /> for <see cref="PictureShape" /> elements. </summary>
internal sealed class ImageNodeSerializer : ElementWriter2
{
    /// <summary> Gets a behavior identifier to apply. </summary>
    /// <value> The behavior identifier. </value>
    protected override string __n0f27a22bbffcad1f005223ae => StringDecoder.DecodeString(312822934);

    /// <param name="a">The element to check.</param>
    /// <returns>true if the element is a <see cref="PictureShape" />, false otherwise.</returns>
    public override bool IsApplicable(SceneNode a)
    {
        return a is PictureShape;
    }

    /// <param name="a">      The element to process.</param>
    /// <param name="writer"> The <see cref="LazyPackageReader"/>.</param>
    protected override void WriteElement(SceneNode a, LazyPackageReader writer)
    {
        PictureShape element = a as PictureShape;
        // This id links the node to its stored data. CreateElement reads it back under the same
        // key and passes it to attb.
        int id = writer.qzd().atta(ImageDataReader.tva(element.Stream));

        writer.GetLazyReader().cnto(StringDecoder.DecodeString(312808928), id);

        writer.GetLazyReader().cntm(StringDecoder.DecodeString(312898894), element.Origin);
        writer.GetLazyReader().cntm(StringDecoder.DecodeString(312942791), element.Size);
        // A null hyperlink, crop or chroma key is not written at all, which is why the reader
        // treats all three as optional.
        if (element.Hyperlink != null)
        {
            writer.GetLazyReader().cntm(StringDecoder.DecodeString(312513158), element.Hyperlink);
        }

        if (element.Crop != null)
        {
            writer.GetLazyReader().cntm(StringDecoder.DecodeString(312888789), element.Crop);
        }

        if (element.ChromaKey != null)
        {
            writer.GetLazyReader().cntm(StringDecoder.DecodeString(312808623), element.ChromaKey);
        }

        // The raster operation is stored as its integer value and read back as text, then parsed
        // with int.TryParse.
        writer.GetLazyReader().cntm(StringDecoder.DecodeString(312808639), (int)element.TernaryRasterOperation);
    }

    /// <param name="reader">    The <see cref="ConfigReader"/>.</param>
    /// <returns> <see cref="SceneNode"/>.</returns>
    protected override SceneNode CreateElement(ConfigReader reader)
    {
        // Origin, size and id are all required. The && chain stops at the first missing value, and
        // the method then returns null.
        if (
            reader.cptk(StringDecoder.DecodeString(312898894), out var origin)
            && reader.cptl(StringDecoder.DecodeString(312942791), out var size)
            && reader.TryGetInt(StringDecoder.DecodeString(312808928), out var id))
        {
            // optional parameters
            reader.TryGetDoubleRect(StringDecoder.DecodeString(312888789), out var crop);
            reader.TryGetColorPair(StringDecoder.DecodeString(312808623), out var mask);

            var data = reader.qzd().attb(id);
            var element = new PictureShape(
                origin,
                size,
                getStreamFrom(data),
                crop,
                mask);

            if (reader.TryGetBrush(StringDecoder.DecodeString(312513158), out var hyperLink))
            {
                element.Hyperlink = hyperLink;
            }

            // If the value is missing or is not an integer, the shape keeps the raster operation
            // its constructor set.
            if (reader.TryGetNodeText(StringDecoder.DecodeString(312808639), out var str) && int.TryParse(str, out var alt))
            {
                element.TernaryRasterOperation = (RasterOperation)alt;
            }

            return element;
        }

        return null;
    }

    private static Stream getStreamFrom(byte[] bytes)
    {
        // 64 * 1024 * 1024 is 67,108,864 bytes. Data of that size or larger goes into a
        // TempFileStream, and smaller data stays in a MemoryStream.
        if (bytes.Length >= 64 * 1024 * 1024)
        {
            return new TempFileStream(bytes);
        }

        return new MemoryStream(bytes);
    }
}
