/*
 * Stores a StringFormat as a presence flag, six enum values as Int32, the digit substitution
 * language, the first tab offset and the tab stop array. Deserialize reads them back in the same
 * order. The array goes through whatever serializer SerializerRegistry2 resolves for float[], so
 * both directions must resolve the same one.
 */
using System.IO;
using SelneNo;

internal sealed class StringFormatSerializer : ISerializer
{
    public StringFormatSerializer()
    {
    }

    public void Serialize(object value, BinaryWriter writer)
    {
        // The leading bool lets Deserialize return null after one byte. For a null value nothing
        // else is written.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        // Throws InvalidCastException for any non-null value that is not a StringFormat.
        StringFormat stringFormat = (StringFormat)value;
        writer.Write((int)stringFormat.FormatFlags);
        writer.Write((int)stringFormat.Alignment);
        writer.Write((int)stringFormat.LineAlignment);
        writer.Write((int)stringFormat.HotkeyPrefix);
        writer.Write((int)stringFormat.Trimming);
        writer.Write((int)stringFormat.DigitSubstitutionMethod);
        writer.Write(stringFormat.DigitSubstitutionLanguage);
        writer.Write(stringFormat.FirstTabOffset); //First tab offset
        SerializerRegistry2.ResolveSerializer(typeof(float[])).Serialize(stringFormat.TabStops, writer); // Tab stops
    }

    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean()) return null;

        // Flags are read as int and cast back to StringFormatFlags only when the constructor is
        // called.
        int flags = reader.ReadInt32();

        StringAlignment alignemnt = (StringAlignment)reader.ReadInt32();
        StringAlignment alignemnt2 = (StringAlignment)reader.ReadInt32();
        HotkeyPrefix hotkeyPrefix = (HotkeyPrefix)reader.ReadInt32();
        StringTrimming trimming = (StringTrimming)reader.ReadInt32();
        StringDigitSubstitute subtitute = (StringDigitSubstitute)reader.ReadInt32();
        int language = reader.ReadInt32();

        float firstTabOffset = reader.ReadSingle();
        float[] tabOffsets = (float[])SerializerRegistry2.ResolveSerializer(typeof(float[])).Deserialize(reader);

        var format = new StringFormat((StringFormatFlags)flags)
        {
            Alignment = alignemnt,
            LineAlignment = alignemnt2,
            HotkeyPrefix = hotkeyPrefix,
            Trimming = trimming,
            DigitSubstitutionMethod = subtitute,
            DigitSubstitutionLanguage = language
        };

        // Tab stops are applied only for a non-negative offset and a non-null array. Otherwise the
        // new format keeps the tab settings it was constructed with.
        if (firstTabOffset >= 0 && tabOffsets != null)
            format.SetTabStops(firstTabOffset, tabOffsets);

        return format;
    }
}
