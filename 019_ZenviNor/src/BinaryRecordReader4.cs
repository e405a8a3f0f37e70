/// <summary>
/// Loads an array of FontProgram objects from a container stream. The stream begins with a
/// 4-character signature and a float, followed by a count and that many offset entries. For each
/// offset, the loader takes a StreamSourceBase from the shared source, seeks it to that offset and
/// passes it to FontLoader. FormatError passes through unchanged, and any other failure is wrapped
/// in a LoadException.
/// </summary>
internal sealed class BinaryRecordReader4 : IHasRecords
{
    private StreamSourceBase _source;

    public BinaryRecordReader4(StreamSourceBase source)
    {
        _source = source;
    }

    public BinaryRecordReader4(string path)
    {
        _source = new FileStreamSource3(path);
    }

    public FontProgram[] GetRecords()
    {
        try
        {
            System.Collections.ArrayList records = new System.Collections.ArrayList();
            BinaryStreamReader3 reader = new BinaryStreamReader3(_source);
            try
            {
                // The 4-character signature is compared case-insensitively, and a mismatch stops
                // loading before anything else is read.
                if (string.Compare(reader.ReadString(4, ResourceStrings2.GetString(-923321587)), ResourceStrings2.GetString(-923521360), true) != 0)
                {
                    throw new LoadException(ResourceStrings2.GetString(-923710608));
                }

                // This float sits between the signature and the count, and its value is discarded.
                reader.ReadFloat();
                uint count = reader.ReadUInt32();
                for (uint index = 0; index < count; index++)
                {
                    uint offset = reader.ReadUInt32();
                    // The offset table is read through reader, but each font is read from the
                    // StreamSourceBase returned here, positioned at its own offset.
                    StreamSourceBase source = (StreamSourceBase)_source.ReadObject();
                    source.SetPosition(offset);
                    FontProgram font = (FontProgram)new FontLoader().Create(source);
                    records.Add(font);
                }
            }
            finally
            {
                ((System.IDisposable)reader).Dispose();
            }

            // If the count is zero, this returns an empty array.
            return (FontProgram[])records.ToArray(typeof(FontProgram));
        }

        catch (FormatError)
        {
            // A FormatError is rethrown as it is, so callers can tell a format problem apart from
            // other load failures.
            throw;
        }
        catch (System.Exception ex)
        {
            // Any other exception, including one from the signature check or from FontLoader, is
            // wrapped with the original as its inner exception.
            throw new LoadException(ResourceStrings2.GetString(-923718233), ex);
        }
    }
}
