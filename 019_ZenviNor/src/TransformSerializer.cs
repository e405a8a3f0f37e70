/*
 * Serializes a TextFormat3 as a presence flag followed by fixed fields. Six enum values are
 * written as Int32: flags, horizontal and vertical alignment, digit substitution, hotkey prefix
 * and trimming. The language and the first tab offset come next, and the tab stops are last,
 * handled by the registered float[] converter. Read consumes the same sequence and rebuilds the
 * object with flags passed to the constructor and every other value applied through setters.
 */
using System.IO;

/// <summary>
/// <see cref="TextFormat3"/> serializer.
/// </summary>
internal sealed class TransformSerializer : IBinarySerializer
{
    /// <summary>
    /// Serializes the specified object to the specified stream.
    /// </summary>
    /// <param name="objectToSerialize">The <see cref="TextFormat3"/> object to serialize.</param>
    /// <param name="writer">A <see cref="BinaryWriter"/> for serializing data.</param>
    public void Write(object objectToSerialize, BinaryWriter writer)
    {
        // For null, only this false flag is written, and Read returns null after reading that one
        // Boolean.
        writer.Write(value: objectToSerialize != null);
        if (objectToSerialize != null)
        {
            TextFormat3 textFormat = (TextFormat3)objectToSerialize;
            writer.Write((int)textFormat.GetFlags());
            writer.Write((int)textFormat.GetHorizontalAlignment());
            writer.Write((int)textFormat.GetVerticalAlignment());
            writer.Write((int)textFormat.GetDigitSubstitution());
            writer.Write((int)textFormat.GetHotkeyPrefix());
            writer.Write((int)textFormat.GetTrimming());
            writer.Write(textFormat.GetLanguage());
            writer.Write(textFormat.GetFirstTabOffset());
            // The tab stop layout is whatever the registered converter writes, so Read must call
            // the same converter at the same point.
            SerializerRegistry3.GetConverter(typeof(float[])).Write(textFormat.GetTabStops(), writer);
        }
    }

    /// <summary>
    /// Deserializes an object from the specified stream.
    /// </summary>
    /// <param name="reader">A <see cref="BinaryReader"/> source to deserializing data.</param>
    /// <returns>The deserialized <see cref="TextFormat3"/> object.</returns>
    public object Read(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        // Values are read in exactly the order Write emits them. Reordering either side shifts
        // every later field.
        int flags = reader.ReadInt32();
        AlignmentKind4 horizontalAlignment = (AlignmentKind4)reader.ReadInt32();
        AlignmentKind4 verticalAlignment = (AlignmentKind4)reader.ReadInt32();
        Compression2 digitSubstitution = (Compression2)reader.ReadInt32();
        AlphaMode hotkeyPrefix = (AlphaMode)reader.ReadInt32();
        Interpolation2 trimming = (Interpolation2)reader.ReadInt32();
        int language = reader.ReadInt32();
        float firstTabOffset = reader.ReadSingle();
        float[] tabStops = (float[])SerializerRegistry3.GetConverter(typeof(float[])).Read(reader);
        TextFormat3 textFormat = new TextFormat3((AlignmentFlags)flags);
        textFormat.SetHorizontalAlignment(horizontalAlignment);
        textFormat.SetVerticalAlignment(verticalAlignment);
        textFormat.SetDigitSubstitution(digitSubstitution);
        textFormat.SetHotkeyPrefix(hotkeyPrefix);
        textFormat.SetTrimming(trimming);
        textFormat.SetLanguage(language);
        // Tabs are applied only when the offset is non-negative and the converter returned an
        // array. An offset of -1, or a null array, skips SetTabs.
        if (firstTabOffset >= 0f && tabStops != null)
        {
            textFormat.SetTabs(firstTabOffset, tabStops);
        }
        return textFormat;
    }
}
