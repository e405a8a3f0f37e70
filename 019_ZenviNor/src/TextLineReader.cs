/// <summary>
/// Reads one token from a BufferedStream, starting from a given first byte, and passes control on
/// through GetHandle().SetOutput. Leading spaces and tabs are skipped, and a later space or tab
/// ends the token. An LF or CRLF line ending sends a non-empty token through textWriter and then
/// hands the next byte to a CharacterCommand. A token ended by whitespace or end of stream goes to
/// a CadHeaderLineReader; a CR without LF, or an empty token with no line ending, gives a
/// FailureResponse.
/// </summary>
internal sealed class TextLineReader : CodecBase3
{
    private int initialChar;

    internal TextLineReader(RenderJob chExpr, int cCh) : base(chExpr)
    {
        this.initialChar = cCh;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(System.IO.BufferedStream bs)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder(ResourceStrings2.GetString(-922789210));
        int i = this.initialChar;
        bool flag = false;
        while (i != -1)
        {
            // After the resource prefix, the raw text keeps every byte consumed, including
            // whitespace and a lone LF, but not the LF that follows a CR.
            stringBuilder2.Append((char)i);
            if (i == 32 || i == 9)
            {
                if (stringBuilder.Length > 0)
                {
                    break;
                }
                i = bs.ReadByte();
                continue;
            }
            // After CR only LF is accepted; any other byte, end of stream included, fails the
            // read.
            if (i == 13)
            {
                i = bs.ReadByte();
                if (i == 10)
                {
                    flag = true;
                    break;
                }
                this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
                return;
            }
            if (i == 10)
            {
                flag = true;
                break;
            }
            stringBuilder.Append((char)i);
            i = bs.ReadByte();
        }
        if (flag)
        {
            if (stringBuilder.Length > 0)
            {
                IBinaryRecord record = this.GetHandle().textWriter.__nb85db2448c29c38df1ac247a(stringBuilder.ToString());
                if (record != null)
                {
                    this.GetHandle().textWriter.__n0809800cde3cc7aa92db82ba(record, stringBuilder2.ToString(), bs);
                }
            }
            // ReadByte returns -1 at end of stream, and that value is handed on as is.
            i = bs.ReadByte();
            this.GetHandle().SetOutput(new CharacterCommand(this.GetHandle(), i));
        }
        else if (stringBuilder.Length > 0)
        {
            this.GetHandle().SetOutput(new CadHeaderLineReader(this.GetHandle(), stringBuilder.ToString(), stringBuilder2.ToString(), new string[0]));
        }
        else
        {
            this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
        }
    }
}
