/// <summary>
/// Reads the payload of selected records from a stream.
/// </summary>
internal sealed class RecordPayloadReader : IEnabled
{
    /// <summary>
    /// Built with this reader as its IEnabled handler, so parsing calls back into ProcessNext.
    /// </summary>
    private readonly OpcodeParser mReader;

    /// <summary>
    /// Stays null until a matching field is read; a later match overwrites an earlier one.
    /// </summary>
    byte[] mResult;

    private RecordPayloadReader(GeometryBounds stream)
    {
        mReader = new OpcodeParser(stream, this);
    }

    bool IEnabled.ProcessNext()
    {
        // Five codes return true with nothing read; the two packager and link codes read data and
        // return false, as do all others.
        switch (mReader.GetFieldHeader().GetFieldCode())
        {
            case LanguageCode.Equation:
            case LanguageCode.Ole2:
            case LanguageCode.Ole2Link:
            case LanguageCode.PackagerDib:
            case LanguageCode.PackagerMetafile:
                return true;
            case LanguageCode.LinkOleEmbededObj:
                ReadFieldData(22);
                break;
            case LanguageCode.PackagerPrompt:
                ReadFieldData(20);
                break;
        }
        return false;
    }

    private void ReadFieldData(int minLength)
    {
        // Skips the fixed header, then reads the rest, e.g. field length 100 with minLength 22
        // skips 22 and reads 78 bytes.
        mReader.GetReader().BaseStream.Position += minLength;
        int length = mReader.GetFieldHeader().GetFieldLength() - minLength;

        mResult = ImageCodecHelper.ReadBlockBytes(mReader.GetReader(), length);
    }

    /// <summary>
    /// Returns null when no visited field matched a reading case.
    /// </summary>
    internal static byte[] ExtractPayload(GeometryBounds stream)
    {
        RecordPayloadReader reader = new RecordPayloadReader(stream);
        reader.mReader.Visit();
        return reader.mResult;
    }
}
