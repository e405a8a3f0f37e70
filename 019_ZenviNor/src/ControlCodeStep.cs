/*
 * One step of a byte-driven reader. Serialize looks up a record by the control code characters and
 * passes the record, the full command text and the stream to the style writer. It then reads the
 * following byte to choose the next step, which it installs on the shared job with SetOutput; a
 * failed lookup installs a FailureResponse instead. TryRead always returns false.
 */
using System.IO;
using System.Text;

internal sealed class ControlCodeStep : CodecBase3
{
    private int secondCode;

    private int terminatorCode;

    private string parameterText;

    private int firstCode;

    internal ControlCodeStep(RenderJob job, int terminator, int first, int second, string text)
        : base(job)
    {
        terminatorCode = terminator;
        firstCode = first;
        secondCode = second;
        parameterText = text;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        StringBuilder stringBuilder;
        IBinaryRecord record;
        int nextByte;
        stringBuilder = new StringBuilder();
        // Zero means a code is absent, so the lookup key is the non-zero codes in the order first,
        // second, terminator, without the parameter text.
        if (firstCode != 0)
        {
            stringBuilder.Append((char)firstCode);
        }
        if (secondCode != 0)
        {
            stringBuilder.Append((char)secondCode);
        }
        if (terminatorCode != 0)
        {
            stringBuilder.Append((char)terminatorCode);
        }
        // A failed lookup ends this step with a FailureResponse before the command text is built
        // or the stream is read.
        record = GetHandle().styleWriter.__nb85db2448c29c38df1ac247a(stringBuilder.ToString());
        if (record == null)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        // The command text repeats the codes with parameterText placed before the terminator:
        // first code F, no second code, text "12" and terminator T give key "FT" and command
        // "F12T".
        stringBuilder = new StringBuilder();
        if (firstCode != 0)
        {
            stringBuilder.Append((char)firstCode);
        }
        if (secondCode != 0)
        {
            stringBuilder.Append((char)secondCode);
        }
        stringBuilder.Append(parameterText);
        if (terminatorCode != 0)
        {
            stringBuilder.Append((char)terminatorCode);
        }
        GetHandle().styleWriter.__n0809800cde3cc7aa92db82ba(record, stringBuilder.ToString(), stream);
        // The byte after the command decides the next step; at end of stream it is -1, which fails
        // every test below and reaches the final branch.
        nextByte = stream.ReadByte();
        // These record types complete the job and pass the byte to a CharacterCommand whatever its
        // value.
        if (record is MarkerEntry || record is ActionTextNode || record is BandTag || record is IndexedItem4)
        {
            GetHandle().SetCompleted(true);
            GetHandle().SetOutput(new CharacterCommand(GetHandle(), nextByte));
        }
        else if (nextByte == 27)
        {
            // Byte 27 continues with a ByteTokenizer behind a buffered flush handler.
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(), new ByteTokenizer(GetHandle())));
        }
        else if (nextByte > 7 && nextByte < 16)
        {
            // Bytes 8 through 15 select an extended section entry, also behind a buffered flush
            // handler.
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(), new ExtendedSectionEntry(GetHandle(), nextByte)));
        }
        else
        {
            // OffsetTag marks completion but, unlike the types above, still hands the byte to a
            // ControlCodeParser.
            if (record is OffsetTag)
            {
                GetHandle().SetCompleted(true);
            }
            GetHandle().SetOutput(new ControlCodeParser(GetHandle(), new byte[]
            {
                (byte)nextByte
            }));
        }
    }
}
