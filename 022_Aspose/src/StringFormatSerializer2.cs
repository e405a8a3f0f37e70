using System.IO;
using Aspose.PSD;

/// <summary>
/// Handler to read/write <see cref="StringFormat"/> to/from the binary source.
/// </summary>
internal sealed class StringFormatSerializer2 : IBinarySerializer
{
    /// <summary>
    /// Writes object to file
    /// </summary>
    /// <param name="o">Object to write</param>
    /// <param name="writer">File writer</param>
    public void WriteObject(object o, BinaryWriter writer)
    {
        writer.Write(!ReferenceEquals(o, null));
        if (o == null)
        {
            return;
        }

        var format = (StringFormat)o;
        writer.Write((int)format.FormatFlags);
        writer.Write((int)format.Alignment);
        writer.Write((int)format.LineAlignment);
        writer.Write((int)format.HotkeyPrefix);
        writer.Write((int)format.Trimming);
        writer.Write((int)format.DigitSubstitutionMethod);
        writer.Write(format.DigitSubstitutionLanguage);
        writer.Write(format.FirstTabOffset);
        FormatterRegistry.Resolve(typeof(float[])).WriteObject(format.TabStops, writer);
    }

    /// <summary>
    /// Reads the specified file and returns object read from the file
    /// </summary>
    /// <param name="reader">File stream to read.</param>
    /// <returns>Object read from the file</returns>
    public object ReadObject(BinaryReader reader)
    {
        var exists = reader.ReadBoolean();
        if (!exists)
        {
            return null;
        }

        var flags = (StringFormatFlags)reader.ReadInt32();
        var alignment = (StringAlignment)reader.ReadInt32();
        var lineAlignment = (StringAlignment)reader.ReadInt32();
        var hotkeyPrefix = (HotkeyPrefix)reader.ReadInt32();
        var trimming = (StringTrimming)reader.ReadInt32();
        var digitSubstitution = (StringDigitSubstitute)reader.ReadInt32();
        var digitSubstitutionLanguage = reader.ReadInt32();
        var firstTabOffset = reader.ReadSingle();
        var tobStops = (float[])FormatterRegistry.Resolve(typeof(float[])).ReadObject(reader);
        var format = new StringFormat(flags)
        {
            Alignment = alignment,
            LineAlignment = lineAlignment,
            HotkeyPrefix = hotkeyPrefix,
            Trimming = trimming,
            DigitSubstitutionMethod = digitSubstitution,
            DigitSubstitutionLanguage = digitSubstitutionLanguage
        };

        if (firstTabOffset >= 0 && !ReferenceEquals(tobStops, null))
        {
            format.SetTabStops(firstTabOffset, tobStops);
        }

        return format;
    }
}
