/// <summary>
/// Serializes a style-settings cache key as binary: the shared header first, then brush, width,
/// height, columns, rows and palette, in a fixed order that a reader has to mirror.
/// </summary>
internal sealed class ObjectWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        // The cast throws InvalidCastException if the key is not StyleSettings4.
        StyleSettings4 settings = (StyleSettings4)key;
        new BrushWriter2().WriteTo(writer, settings.GetBrush());
        writer.Write(settings.GetWidth());
        writer.Write(settings.GetHeight());
        writer.Write(settings.GetColumns());
        writer.Write(settings.GetRows());
        new DimensionWriter2().WriteBinary(writer, settings.GetPalette());
        return true;
    }
}
