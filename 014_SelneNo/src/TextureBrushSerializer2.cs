/*
 * Writes an ImageTextureBrush to a binary stream and reads it back one field at a time. The
 * transform, wrap mode, image bytes, colors and bounds use serializers looked up by type in
 * SerializerRegistry2, and the max dimension is written directly. Both methods must use the same
 * field order: transform, wrap mode, image data, max dimension, colors, bounds. A change on one
 * side has to be repeated on the other, or later fields are read from the wrong bytes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class TextureBrushSerializer2 : ISerializer
{
    /// <summary>
    /// Serializes the specified source object to a destination stream.
    /// </summary>
    /// <param name="sourceObject">The source object.</param>
    /// <param name="writer">The BinaryWriter.</param>
    public void Serialize(object sourceObject, BinaryWriter writer)
    {
        // A leading boolean records whether an object follows; a null source writes only this
        // flag.
        writer.Write(sourceObject != null);
        if (sourceObject == null)
        {
            return;
        }

        ISerializer byteMapSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
        ISerializer wrapModeSerializer = SerializerRegistry2.ResolveSerializer(typeof(WrapMode));
        ISerializer pFilSerializer = SerializerRegistry2.ResolveSerializer(typeof(byte[]));
        ISerializer rectFSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        ISerializer styleSerializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor[]));
        // Any non-null object that is not an ImageTextureBrush makes this cast throw
        // InvalidCastException.
        ImageTextureBrush texture = (ImageTextureBrush)sourceObject;
        byteMapSerializer.Serialize(texture.GetTransform(), writer);
        wrapModeSerializer.Serialize(texture.GetWrapMode(), writer);
        pFilSerializer.Serialize(texture.GetImageData(), writer);
        writer.Write(texture.GetMaxDimension());
        styleSerializer.Serialize(texture.GetColors(), writer);
        rectFSerializer.Serialize(texture.GetBounds(), writer);
    }

    /// <summary>
    /// Deserializes the specified source stream to a destination .NET object
    /// </summary>
    /// <param name="reader">The BinaryReader.</param>
    /// <returns>
    /// Returns the destination object
    /// </returns>
    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        ISerializer byteMapSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
        ISerializer wrapModeSerializer = SerializerRegistry2.ResolveSerializer(typeof(WrapMode));
        ISerializer pFilSerializer = SerializerRegistry2.ResolveSerializer(typeof(byte[]));
        ISerializer rectFSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        ISerializer styleSerializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor[]));
        var byteMap = (Transform2D)byteMapSerializer.Deserialize(reader);
        var wrapMode = (WrapMode)wrapModeSerializer.Deserialize(reader);
        var pFill = (byte[])pFilSerializer.Deserialize(reader);
        // ReadSingle consumes four bytes, so GetMaxDimension must return a float for the writer's
        // Write call to produce a matching value.
        var color = reader.ReadSingle();
        var vStyle = (ArgbColor[])styleSerializer.Deserialize(reader);
        var rect = (RectangleF)rectFSerializer.Deserialize(reader);
        // The brush is built from the image bytes first, and the other fields are then applied
        // through setters.
        var texture = new ImageTextureBrush(pFill);
        texture.SetMaxDimension(color);
        texture.SetColors(vStyle);
        texture.SetBounds(rect);
        texture.SetTransform(byteMap);
        texture.SetWrapMode(wrapMode);
        return texture;
    }
}
