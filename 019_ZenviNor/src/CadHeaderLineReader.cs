/*
 * Reads one header line byte by byte after its head text and passes control to the next reader
 * through SetOutput, choosing that reader by the first delimiter it meets. A colon after some text
 * goes to LineParameterLoader and a quote before any text goes to QuotedStringReader. A misplaced
 * delimiter or a lone carriage return yields FailureResponse. An '=' or the end of the stream goes
 * to ResponseLineReader, while a line break first passes the value to any registered tag handler
 * and then continues with CharacterCommand.
 */
using System.IO;
using System.Text;

internal sealed class CadHeaderLineReader : CodecBase3
{
    private string head;
    private string tail;
    private string[] dxfSectionOwner;

    internal CadHeaderLineReader(RenderJob owner, string head, string value, string[] dxfSectionOwner)
        : base(owner)
    {
        this.head = head;
        this.tail = value;
        this.dxfSectionOwner = dxfSectionOwner;
    }

    internal override bool TryRead
    {
        get
        {
            return false;
        }
    }

    public override void Serialize(BufferedStream stream)
    {
        StringBuilder inputValue = new StringBuilder();
        // This builder starts with the tail passed in and receives every byte read, delimiters
        // included, while inputValue collects only the plain bytes.
        StringBuilder value = new StringBuilder(this.tail);
        int item = stream.ReadByte();
        bool is330_358flag = false;

        while (item != -1)
        {
            value.Append((char)item);
            // For the input abc: the name becomes abc: and value becomes the tail followed by
            // abc:.
            if (item == (int)':')
            {
                if (inputValue.Length > 0)
                {
                    inputValue.Append((char)item);
                    GetHandle().SetOutput(new LineParameterLoader(GetHandle(), this.head, inputValue.ToString(), value.ToString(), this.dxfSectionOwner));
                    return;
                }
                else
                {
                    GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                    return;
                }
            }
            else if (item == (int)'"')
            {
                if (inputValue.Length <= 0)
                {
                    inputValue.Append((char)item);
                    GetHandle().SetOutput(new QuotedStringReader(GetHandle(), this.head, value.ToString()));
                    return;
                }
                else
                {
                    GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                    return;
                }
            }
            else if (item == (int)'=')
            {
                break;
            }
            else if (item == 13)
            {
                // A carriage return must be followed by a line feed. That line feed is consumed
                // here and is not appended to value.
                item = stream.ReadByte();
                if (item == 10)
                {
                    is330_358flag = true;
                    break;
                }
                else
                {
                    GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                    return;
                }
            }
            else if (item == 10)
            {
                is330_358flag = true;
                break;
            }
            else
            {
                inputValue.Append((char)item);
            }

            item = stream.ReadByte();
        }

        char[] trimArray = new char[] { ' ', '\t' }; // Remove leading and trailing white space.
        string tagValue = string.Format(ResourceStrings2.GetString(-923333542), this.head.Trim(trimArray), inputValue.ToString().Trim(trimArray));

        if (is330_358flag)
        {
            // Without a registered handler the value is dropped, but the next byte is still read
            // and passed on.
            IBinaryRecord iface = GetHandle().textWriter.GetTagHandler(tagValue);
            if (iface != null)
                GetHandle().textWriter.HandleValueExtended(iface, value.ToString(), stream);

            item = stream.ReadByte();
            GetHandle().SetOutput(new CharacterCommand(GetHandle(), item));
        }
        else
            GetHandle().SetOutput(new ResponseLineReader(GetHandle(), tagValue, value.ToString()));
    }
}
