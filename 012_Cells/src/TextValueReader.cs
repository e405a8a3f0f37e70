internal sealed class TextValueReader
{
    internal string Text;

    /// <summary>
    /// Returns null when agmh finds no text value for pid.
    /// </summary>
    internal static TextValueReader TryRead(Session dwASource, CellRef2 stream, int pid)
    {
        ByteReader2 reader = dwASource.agmh(pid, BorderFlags2.TextValue, stream, true);
        if (reader != null)
        {
            TextValueReader result = new TextValueReader();
            result.Read(reader, 1);
            return result;
        }
        return null;
    }

    private void Read(ByteReader2 reader, int length)
    {
        // Only a negative length reads a length prefix first. TryRead passes 1, so none is read.
        if (length < 0)
        {
            reader.ReadLengthPrefix();
        }
        for (; ; )
        {
            ReadToken token = reader.ReadTagWire();
            // Field number 0 ends the record and 2 sets Text, so a repeated field keeps the last value.
            // Other tokens are skipped using the wire type.
            switch (token.fieldNumber)
            {
                case 0:
                {
                    return;
                }
                case 2:
                {
                    Text = reader.ReadString();
                    continue;
                }
            }
            reader.SkipField(token.wireType);
        }
    }
}
