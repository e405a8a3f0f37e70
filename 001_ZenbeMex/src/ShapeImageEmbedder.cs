/*
 * Writes a shape's picture into an output package unless the writer's save mode skips images.
 * Image data bytes are used when the shape has an image, and fill bytes otherwise. Non-empty bytes
 * become a new package part, with a content-type entry added to the header entries. A linked image
 * with no bytes is referenced by a path resolved against the document's original path. With
 * neither, nothing is written.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Embeds shape images into the written package.
/// </summary>
internal sealed class ShapeImageEmbedder
{
    private readonly OdtWriter fWriter;

    internal ShapeImageEmbedder(OdtWriter writer)
    {
        fWriter = writer;
    }

    internal void EmbedShapeImage(string elementName, Shape shape)
    {
        if (fWriter.GetSaveMode() == ExportMode.SkipImages)
            return;
        EmbedImage(elementName, shape);
    }

    private void EmbedImage(string elementName, Shape shape)
    {
        byte[] bytes = shape.HasImage ? shape.ImageData.ImageBytes : shape.Fill.ImageBytes;
        if (ArrayHelper.HasItems(bytes))
        {
            EmbedImageBytes(elementName, bytes);
            return;
        }
        if (shape.ImageData.IsLink)
            WriteImageElement(elementName, WordValueConverter.ResolveRelativePath(shape.ImageData.SourceFullName, fWriter.GetDocument().GetOriginalPath(), true));
    }

    private void EmbedImageBytes(string elementName, byte[] bytes)
    {
        BlockKind3 format = ByteTransform.DetectFormat(bytes);
        string extension = StyleRegistry.GetExtension(format);
        // The writer's counter is incremented before the path is formatted, so each embedded image
        // gets a new number in its part path.
        fWriter.SetListLevel(fWriter.GetListLevel() + 1);
        string path = string.Format(StringTable.Get(1247327265), fWriter.GetListLevel(), extension);
        var part = new EmbeddedPart(path);
        fWriter.GetPackage().GetParts().Add(part);
        part.GetStream().Write(bytes, 0, bytes.Length);
        // The entry records the content type, the path and the byte count for the part.
        var entry = new CustomProperty(StyleRegistry.GetContentType(format), path);
        entry.SetSize(bytes.Length);
        part.SetEntry(entry);
        fWriter.GetHeaderEntries().Add(entry);
        WriteImageElement(elementName, path);
    }

    private void WriteImageElement(string elementName, string href)
    {
        MarkupWriter writer = fWriter.GetContentWriter();
        // For this element name the attributes are appended to an element already open in the
        // writer, and no element is opened or closed here.
        if (elementName == StringTable.Get(1247346653))
        {
            writer.AppendAttribute(StringTable.Get(1247210880), href);
            writer.AppendAttribute(StringTable.Get(1247326389), StringTable.Get(1247802135));
            writer.AppendAttribute(StringTable.Get(1247327245), StringTable.Get(1247207629));
            writer.AppendAttribute(StringTable.Get(1247325180), StringTable.Get(1247325152));
            return;
        }
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(StringTable.Get(1247210880), href);
        writer.WriteAttribute(StringTable.Get(1247326389), StringTable.Get(1247802135));
        writer.WriteAttribute(StringTable.Get(1247327245), StringTable.Get(1247207629));
        writer.WriteAttribute(StringTable.Get(1247325180), StringTable.Get(1247325152));
        // Only this element name gets the extra attribute.
        if (elementName == StringTable.Get(1247343903))
            writer.WriteAttribute(StringTable.Get(1247325139), StringTable.Get(1247606316));
        writer.WriteEndElement(StringTable.Get(1246938240));
    }
}
