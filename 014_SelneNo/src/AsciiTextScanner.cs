/*
 * Collects the ASCII text that follows a pattern match and exposes it as a string result. The
 * constructor installs five prefixes in boov, FindPattern narrows which matches keep their
 * position, Advance adds bytes to buffer, and Finish copies buffer into result and disables the
 * node. ResetState must run before reuse, or the earlier text carries over.
 */
using SelneNo;
using System.Text;

internal sealed class AsciiTextScanner : PatternNode
{
    private string result;
    private StringBuilder buffer;
    public AsciiTextScanner(PatternNode found, byte[] searchbytes)
        : base(found, searchbytes)
    {
        boow = new byte[0][];
        boov = new byte[][]
        {
            Encoding.ASCII.GetBytes("bg:"),
            Encoding.ASCII.GetBytes("id:"),
            Encoding.ASCII.GetBytes("fl:"),
            Encoding.ASCII.GetBytes("ln:"),
            Encoding.ASCII.GetBytes("pd:")
        };
        buffer = new StringBuilder();
    }

    public string GetResult()
    {
        return result;
    }

    public void SetResult(string value)
    {
        result = value;
    }

    public override void ResetState()
    {
        result = null;
        buffer = new StringBuilder();
        base.ResetState();
    }

    /// <summary>
    /// Always reports a match at the current position with an empty comparison array, so found
    /// stays equal to cur.
    /// </summary>
    protected override bool TryMatch(int cur, out byte[] cmp, out int found)
    {
        found = cur;
        cmp = new byte[0];
        return true;
    }

    protected override byte[] FindPattern(int cur, out int found)
    {
        var result = base.FindPattern(cur, out found);
        if (result != null)
        {
            // A match keeps its position only if it starts with the first byte of "bg:", "pd:" or
            // "ln:". A match starting with 'i' or 'f' (from "id:" or "fl:") has found moved to cur
            // - 1.
            if (booy[found] != Encoding.ASCII.GetBytes("bg:")[0]
                && booy[found] != Encoding.ASCII.GetBytes("pd:")[0]
                && booy[found] != Encoding.ASCII.GetBytes("ln:")[0])
            {
                found = cur - 1;
            }
        }

        return result;
    }

    protected override void Advance(int i)
    {
        // Bytes equal to 32 are dropped, so the input "ab 12" accumulates as "ab12".
        if (booy[i] != 32)
        {
            buffer.Append(Encoding.ASCII.GetString(new[] { booy[i] }));
        }

        base.Advance(i);
    }

    protected override void Finish()
    {
        result = buffer.ToString();
        SetEnabled(false);
        base.Finish();
    }
}
