/// <summary>
/// Writes one binary FBX property as ASCII text. Write seeks the binary reader to the property's
/// offset and reads its one-character type code. It then has propertyReader decode the value that
/// follows and writes it through the FbxAsciiWriter. Numbers use invariant culture, strings go in
/// double quotes, raw bytes become quoted Base64, and arrays go through
/// FbxNodeExtensions.WriteArray with a per-element formatter. The nested FormatterCache keeps most
/// of those formatter delegates in static fields, so they are created once and shared across
/// instances.
/// </summary>
internal sealed class ScalarTextWriter : IFlaggedWriter
{
    private readonly BinaryStreamReader7 reader;

    private readonly FbxPropertyReader propertyReader;

    public ScalarTextWriter(BinaryStreamReader7 reader, FbxPropertyReader propertyReader)
    {
        this.reader = reader;
        this.propertyReader = propertyReader;
    }

    public void Write(FbxAsciiWriter writer, bool leadingSpace)
    {
        // Seeking first means Write does not depend on where the reader was left, so the same
        // property can be written more than once.
        reader.SeekTo(propertyReader.Offset);
        char type = reader.ReadChar();
        switch (type)
        {
            case 'Y':
                {
                    // The decoded value is cast to short before formatting, so it prints as a
                    // signed 16-bit number.
                    writer.WriteText(((short) propertyReader.ReadShort(reader)).ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }

            case 'S':
                {
                    // Only string values honour leadingSpace; every other type is written with no
                    // separator.
                    if (leadingSpace)
                    {
                        writer.WriteChar(' ');
                    }

                    writer.WriteChar('"');
                    writer.WriteText(propertyReader.ReadString(reader));
                    writer.WriteChar('"');
                    return;
                }

            case 'C':
                {
                    // This ToString call passes no culture, unlike the numeric cases around it.
                    writer.WriteText(propertyReader.ReadId(reader).ToString());
                    return;
                }

            case 'I':
                {
                    writer.WriteText(propertyReader.ReadInt(reader).ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }

            case 'L':
                {
                    writer.WriteText(propertyReader.ReadLong(reader).ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }

            case 'F':
                {
                    // InvariantCulture keeps the output the same on every machine; for example,
                    // 1.5 is written with a dot even where the locale uses a comma.
                    writer.WriteText(propertyReader.ReadFloat(reader).ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }

            case 'D':
                {
                    writer.WriteText(propertyReader.ReadDouble(reader).ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }

            case 'R':
                {
                    writer.WriteChar('"');
                    // Raw bytes are Base64-encoded and quoted; for example, bytes 1, 2, 3 are
                    // written as "AQID".
                    writer.WriteText(global::System.Convert.ToBase64String(propertyReader.ReadBytes(reader)));
                    writer.WriteChar('"');
                    return;
                }

            case 'b':
                {
                    // Type 'b' is rejected with an exception instead of being written.
                    throw new global::ZenviNor.FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923361580));
                }

            case 'c':
                {
                    // The formatter is created on first use and then reused from FormatterCache's
                    // static field. Two threads arriving at the same time may each build one,
                    // which only costs an extra delegate.
                    FbxNodeExtensions.WriteArray<ByteCharacter>(propertyReader.ReadCharArray(reader), writer, ScalarTextWriter.FormatterCache.mcjFormatter ?? (ScalarTextWriter.FormatterCache.mcjFormatter = new FbxNodeExtensions.ElementFormatter<ByteCharacter>(ScalarTextWriter.FormatterCache.Instance.FormatMcj)));
                    return;
                }

            case 'd':
                {
                    FbxNodeExtensions.WriteArray<double>(propertyReader.ReadDoubleArray(reader), writer, new FbxNodeExtensions.ElementFormatter<double>(ex => ex.ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture)));
                    return;
                }

            case 'f':
                {
                    FbxNodeExtensions.WriteArray<float>(propertyReader.ReadFloatArray(reader), writer, ScalarTextWriter.FormatterCache.floatFormatter ?? (ScalarTextWriter.FormatterCache.floatFormatter = new FbxNodeExtensions.ElementFormatter<float>(ScalarTextWriter.FormatterCache.Instance.FormatFloat)));
                    return;
                }

            case 'i':
                {
                    FbxNodeExtensions.WriteArray<int>(propertyReader.ReadIntArray(reader), writer, ScalarTextWriter.FormatterCache.intFormatter ?? (ScalarTextWriter.FormatterCache.intFormatter = new FbxNodeExtensions.ElementFormatter<int>(ScalarTextWriter.FormatterCache.Instance.FormatInt)));
                    return;
                }

            case 'l':
                {
                    FbxNodeExtensions.WriteArray<long>(propertyReader.ReadLongArray(reader), writer, ScalarTextWriter.FormatterCache.longFormatter ?? (ScalarTextWriter.FormatterCache.longFormatter = new FbxNodeExtensions.ElementFormatter<long>(ScalarTextWriter.FormatterCache.Instance.FormatLong)));
                    return;
                }

            default:
                {
                    // Any other type code stops the write with an exception whose message includes
                    // the code.
                    throw new global::ZenviNor.FileFormats.Fbx.FbxImageException(string.Format(ResourceStrings2.GetString(-923361613), type));
                }
        }
    }

    /// <summary>
    /// Holds the single instance whose methods back the cached formatters, along with the static
    /// delegate fields, which start null and are filled by Write.
    /// </summary>
    [global::System.Serializable]
    private sealed class FormatterCache
    {
        public static readonly ScalarTextWriter.FormatterCache Instance = new ScalarTextWriter.FormatterCache();

        public static FbxNodeExtensions.ElementFormatter<ByteCharacter> mcjFormatter;

        public static FbxNodeExtensions.ElementFormatter<double> doubleFormatter;

        public static FbxNodeExtensions.ElementFormatter<float> floatFormatter;

        public static FbxNodeExtensions.ElementFormatter<int> intFormatter;

        public static FbxNodeExtensions.ElementFormatter<long> longFormatter;

        internal string FormatMcj(ByteCharacter value)
        {
            // Relies on ByteCharacter's own ToString, with no culture argument.
            return value.ToString();
        }

        internal string FormatFloat(float value)
        {
            // Float, int and long elements use InvariantCulture, matching the scalar cases in
            // Write.
            return value.ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture);
        }

        internal string FormatInt(int value)
        {
            return value.ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture);
        }

        internal string FormatLong(long value)
        {
            return value.ToString((global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
