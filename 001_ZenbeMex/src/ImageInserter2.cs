/*
 * Turns image keys into inline image shapes for one document, loading the bytes from the loader at
 * a fixed location. Each key is inserted at most once: the index returned when the shape is
 * registered is cached and returned on later calls. A key with no image bytes yields -1 and is not
 * cached, so the loader is asked again on the next call.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ImageInserter2
{
    private readonly SeriesIndexMap<string> indexMap;
    private readonly Document document;
    private readonly ResourceLoader3 loader;
    private readonly string location;

    internal ImageInserter2(Document doc, ResourceLoader3 archive, string location)
    {
        this.document = doc;
        this.loader = archive;
        this.location = location;

        this.indexMap = new SeriesIndexMap<string>();
    }

    /// <summary>
    /// Creates an inline image shape for the given key, registers it with the document
    /// and returns its index; the index is cached per key.
    /// </summary>
    internal int InsertImage(string nameKey)
    {
        if (this.indexMap.dufr(nameKey))
            return this.indexMap[nameKey];

        var imageBytes = loader.GetImageBytesOrDefault(location, nameKey, false);
        if (imageBytes != null)
        {
            var shape = new Shape(this.document, ShapeType.Image);
            shape.ImageData.ImageBytes = imageBytes;
            shape.WrapType = WrapType.Inline;
            shape.Title = Path.GetFileNameWithoutExtension(nameKey);

            var inlineShapeIndex = this.document.Lists.fgdl(shape);
            this.indexMap.dufo(nameKey, inlineShapeIndex);

            var imageSize = shape.ImageData.ImageSize;
            // Sizing happens after registration and uses the image's own size in points.
            shape.femx(imageSize.WidthPoints, imageSize.HeightPoints);

            return inlineShapeIndex;
        }
        return -1;
    }
}
