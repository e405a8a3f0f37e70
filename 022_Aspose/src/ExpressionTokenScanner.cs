/*
 * Gathers scanned bytes into text while counting parenthesis depth, so the exit marker ends the
 * capture only outside parentheses. ConsumeByte updates depth and buffer per byte, FindMarker
 * tests each offset for the marker, and Finish publishes the buffer as CapturedText; Reset clears
 * all three for reuse.
 */
#region Namespaces

using System.Text;

#endregion

internal sealed class ExpressionTokenScanner : FilterNode
{
    private string capturedText = null;
    private StringBuilder builder = null;
    /// <summary>
    /// Incremented by each ASCII '(' byte and decremented by each ')' byte in ConsumeByte.
    /// </summary>
    private int openBrackets = 0; // number of open brackets

    public ExpressionTokenScanner(FilterNode entry, byte[] factory) : base(entry, factory)
    {
        this.CanHandleConstrainedParams(true);
        this.draw = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109500800)) };
        this.draw2 = new byte[][] { };


        this.builder = new StringBuilder();

    }

    public string CapturedText()
    {
        return this.capturedText;
    }
    public void CapturedText(string value)
    {
        this.capturedText = value;
    }

    public override void Reset()
    {
        this.capturedText = null;
        this.openBrackets = 0;
        this.builder = new StringBuilder();

        base.Reset();
    }
    protected override byte[] FindMarker(int _offset, out int _illigalLocation)
    {
        _illigalLocation = -1;
        byte[] _params_exit = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109500808));

        // A match is reported only at depth zero; inside parentheses null is returned, as if no
        // marker were there.
        if (ByteTextHelper.MatchesAt(this.tonify, _offset, _params_exit) && this.openBrackets == 0)
        {
            _illigalLocation = _offset;
            return _params_exit;
        }

        return null;
    }
    protected override void ConsumeByte(int _offset)
    {
        if (this.tonify[_offset] == 0x28)
        {
            this.openBrackets++;
        }
        else if (this.tonify[_offset] == 0x29)
        {
            this.openBrackets--;
        }

        // Each byte is decoded alone with ASCII, so any byte above 0x7F is appended as '?'.
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.tonify[_offset] }));


        base.ConsumeByte(_offset);
    }
    protected override void Finish()
    {
        this.capturedText = this.builder.ToString();

        base.Finish();
    }

}
