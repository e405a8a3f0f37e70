/// <summary>  Writes a value up to the next delimiter, keeping quoted text whole. </summary>
internal sealed class QuotedFieldWriter : IFlaggedWriter
{
    /// <summary>  The character source. </summary>
    private readonly CharStream scanner;

    /// <summary>  Describes where the value starts. </summary>
    private readonly ValueCursor cursor;

    /// <summary>  Initializes a new instance of the <see cref="QuotedFieldWriter"/> class. </summary>
    /// <param name="jsonScanner">  The character source. </param>
    /// <param name="arrayInfo">    Information describing where the value starts. </param>
    public QuotedFieldWriter(CharStream jsonScanner, ValueCursor arrayInfo)
    {
        scanner = jsonScanner;
        cursor = arrayInfo;
    }

    /// <summary>  Writes the value. </summary>
    /// <param name="sw">         The writer. </param>
    /// <param name="needDelim">  True to need delimiter. </param>
    public void Write(FbxAsciiWriter sw, bool needDelim)
    {
        scanner.Seek(cursor.position);
        bool flag = false;
        char c;
        while (scanner.TryRead(out c))
        {
            // A delimiter is written once, before the first quote only; each quote toggles the
            // in-quote state.
            if (c == '"')
            {
                if (needDelim)
                {
                    sw.WriteChar(' ');
                    needDelim = false;
                }

                flag = !flag;
                sw.WriteChar(c);
            }
            else
            {
                // Outside quotes, a newline, inline space or comma ends the value and is not
                // written.
                if (!flag && (FbxNodeExtensions.IsNewLine(c) || FbxNodeExtensions.IsInlineSpace(c) || c == ','))
                {
                    return;
                }

                sw.WriteChar(c);
            }
        }

        // Reaching the end of input without a terminator is an error, even when the quotes are
        // balanced.
        throw new ZenviNor.FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923362727));
    }
}
