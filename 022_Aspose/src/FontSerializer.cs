using System.Drawing;
using System.IO;
using FontCapitals = Aspose.Drawing.FontCapitals;

/// <summary>
/// Represents font data serializer.
/// </summary>
internal sealed class FontSerializer : IBinarySerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontSerializer"/> class.
    /// </summary>
    public FontSerializer()
    {
    }

    /// <summary>
    /// Serializes a <see cref="TextFontMetrics"/> into the specified stream.
    /// </summary>
    /// <param name="obj">
    /// The object to serialize. A instance of font data to be serialized.
    /// </param>
    /// <param name="writer">The stream to serialize the object into.</param>
    public void WriteObject(object obj, BinaryWriter writer)
    {
        // A presence flag is written first, so null round-trips as a single false byte.
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }

        TextFontMetrics fontData = (TextFontMetrics)obj;
        // The field order here is family name, size, style, capitals; ReadObject must read them in
        // the same order and with the same types.
        writer.Write(fontData.GetFamilyName());
        writer.Write(fontData.GetSize());
        writer.Write((int)fontData.GetStyle());
        writer.Write((int)fontData.GetCapitals());
    }

    /// <summary>
    /// Deserializes font data using the specified stream.
    /// </summary>
    /// <param name="reader">The stream to deserialize the object from.</param>
    /// <returns>The deserialized font data.</returns>
    public object ReadObject(BinaryReader reader)
    {
        bool objectToSerialize = reader.ReadBoolean();
        if (!objectToSerialize)
        {
            return null;
        }

        string familyName = reader.ReadString();
        float size = reader.ReadSingle();
        // Style and capitals are stored as Int32 values and cast back, so enum values must stay
        // stable across writing and reading.
        FontStyle style = (FontStyle)reader.ReadInt32();
        FontCapitals capitals = (FontCapitals)reader.ReadInt32();
        // Reading does not rebuild the original object; it creates the font through the default
        // FontManager.
        return FontManager.GetDefault().CreateFont(familyName, size, style, capitals);
    }
}
