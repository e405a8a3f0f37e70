/// <summary>
/// Serializes a TextureBrushModel as a presence flag followed by its transform, wrap mode, image
/// bytes, opacity, color map and image area. Every part except the flag and the opacity goes
/// through a serializer looked up in ConverterRegistry by type. ReadObject reads the parts back in
/// exactly the order WriteObject writes them, and that order is the format.
/// </summary>
internal sealed class BrushDataSerializer : IBinarySerializer
{
    public void WriteObject(object obj, System.IO.BinaryWriter writer)
    {
        // A null object is written as the single false flag and nothing else, and ReadObject
        // returns null when it sees that flag.
        writer.Write(obj != null);

        if (obj == null) return;

        IBinarySerializer transformSerializer = ConverterRegistry.Resolve(typeof(TransformMatrix));

        IBinarySerializer wrapModeSerializer = ConverterRegistry.Resolve(typeof(System.Drawing.Drawing2D.WrapMode));

        IBinarySerializer byteArraySerializer = ConverterRegistry.Resolve(typeof(byte[]));

        IBinarySerializer rectangleSerializer = ConverterRegistry.Resolve(typeof(System.Drawing.RectangleF));

        IBinarySerializer colorMapArraySerializer = ConverterRegistry.Resolve(typeof(ArgbColor[]));

        TextureBrushModel data = (TextureBrushModel) obj;

        // The order of these writes must match the reads in ReadObject. Reordering either side
        // breaks files that already exist.
        transformSerializer.WriteObject(data.GetTransform(), writer);

        wrapModeSerializer.WriteObject(data.GetWrapMode(), writer);

        byteArraySerializer.WriteObject(data.GetImageBytes(), writer);

        // Opacity is written directly as a 4-byte float instead of through a registry serializer.
        writer.Write(data.GetOpacity());

        colorMapArraySerializer.WriteObject(data.GetColorMap(), writer);

        rectangleSerializer.WriteObject(data.GetImageAreaOffsets(), writer);
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean()) return null;

        IBinarySerializer transformSerializer = ConverterRegistry.Resolve(typeof(TransformMatrix));

        IBinarySerializer wrapModeSerializer = ConverterRegistry.Resolve(typeof(System.Drawing.Drawing2D.WrapMode));

        IBinarySerializer byteArraySerializer = ConverterRegistry.Resolve(typeof(byte[]));

        IBinarySerializer rectangleSerializer = ConverterRegistry.Resolve(typeof(System.Drawing.RectangleF));

        IBinarySerializer colorMapArraySerializer = ConverterRegistry.Resolve(typeof(ArgbColor[]));

        // Every field is read into a local first, because the model is constructed from the image
        // bytes and only then given the other values.
        TransformMatrix transform = (TransformMatrix) transformSerializer.ReadObject(reader);

        System.Drawing.Drawing2D.WrapMode wrapMode =
            (System.Drawing.Drawing2D.WrapMode) wrapModeSerializer.ReadObject(reader);

        byte[] imageBytes = (byte[]) byteArraySerializer.ReadObject(reader);

        float opacity = reader.ReadSingle();

        ArgbColor[] colorMap = (ArgbColor[]) colorMapArraySerializer.ReadObject(reader);

        System.Drawing.RectangleF imageAreaOffsets = (System.Drawing.RectangleF) rectangleSerializer.ReadObject(reader);
        TextureBrushModel data = new TextureBrushModel(imageBytes);

        data.SetOpacity(opacity);

        data.SetColorMap(colorMap);

        data.SetImageAreaOffsets(imageAreaOffsets);

        data.SetTransform(transform);

        data.SetWrapMode(wrapMode);

        return data;
    }
}
