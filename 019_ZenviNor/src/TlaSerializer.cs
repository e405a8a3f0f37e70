/// <summary>
/// Serializes a TextFont2 as a presence flag followed by name, size, style and caps mode, in that
/// order. Read consumes the same order and builds the font through the FontRegistry2 singleton. A
/// null value writes only false and reads back as null.
/// </summary>
internal sealed class TlaSerializer : IBinarySerializer
{
    public void Write(object propValue, System.IO.BinaryWriter writer)
    {
        writer.Write(propValue != null);
        if (propValue == null) { return; }
        var font = (TextFont2)propValue;
        writer.Write(font.GetFontName());
        // Read takes the size back with ReadSingle, so GetSize must write a 4-byte float for the
        // two sides to stay aligned.
        writer.Write(font.GetSize());
        writer.Write((int)font.GetStyle());
        writer.Write((int)font.GetCapsMode());
    }

    public object Read(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean()) { return null; }
        var fontPath = reader.ReadString();
        var size = reader.ReadSingle();
        var style = (FontStyle3)reader.ReadInt32();
        var variant = (FontVariant)reader.ReadInt32();
        return FontRegistry2.GetInstance().CreateFont(fontPath, size, style, variant);
    }
}
