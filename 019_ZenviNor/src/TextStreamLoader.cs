/*
 * Collects a command's text from a byte stream, starting with the record's name, and passes it
 * with the stream to the dispatcher. It then hands the next unread byte on as a character command.
 * TryRead always declines.
 */
using System.IO;
using System.Text;

internal sealed class TextStreamLoader : CodecBase3
{
    private IBinaryRecord record;

    internal TextStreamLoader(RenderJob job, IBinaryRecord record) : base(job)
    {
        this.record = record;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        StringBuilder text = new StringBuilder(record.GetName());
        string expected = record.ToString();
        if (expected.Length > 3)
        {
            // Drops the first two characters and the last one; for example, "[[CMD]" gives "CMD".
            // Strings of three or fewer characters give an empty pattern.
            expected = expected.Substring(2, expected.Length - 1 - 2);
        }
        else
        {
            expected = string.Empty;
        }

        int position = 0;
        int current = stream.ReadByte();
        bool complete = current == -1;
        bool inQuotes = false;
        while (current != -1)
        {
            bool matches = false;
            if (position < expected.Length && current == expected[position])
            {
                matches = true;
            }

            // A semicolon, an escape (27) or a letter ends the text, unless it is inside double
            // quotes or equals the pattern character at the same position. For example, pattern
            // "CMD" with bytes "CMD 5;X" collects "CMD 5" and stops at ';' without appending it.
            if (current == ';' || current == 27 || char.IsLetter((char)current))
            {
                if (!inQuotes && !matches)
                {
                    complete = true;
                    break;
                }
            }

            if (current == '"')
            {
                inQuotes = !inQuotes;
            }

            text.Append((char)current);
            position++;
            current = stream.ReadByte();
            if (current == -1)
            {
                complete = true;
            }
        }

        if (!complete)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }

        if (record == null)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }

        GetHandle().Context.GetDispatcher().Dispatch(record, text.ToString(), stream);
        if (record is TitledText)
        {
            GetHandle().SetPaused(true);
        }

        // A terminating semicolon is consumed, so in the example above the character command
        // receives 'X'.
        if (current == ';')
        {
            current = stream.ReadByte();
        }

        GetHandle().SetOutput(new CharacterCommand(GetHandle(), current));
    }
}
