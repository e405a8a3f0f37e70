/// <summary>
/// Keeps a running character count that starts at zero. AppendText adds a string's length only when
/// the string is non-null and LayoutMath.IsBelowCapacity holds for the current count.
/// </summary>
internal sealed class LengthTracker
{
    private int written;

    public LengthTracker()
    {
        SetWritten(0);
    }

    public int GetWritten()
    {
        LengthTracker self = this;
        int result = self.written;
        return result;
    }

    private void SetWritten(int value)
    {
        written = value;
    }

    public bool HasRoom()
    {
        return !LayoutMath.IsBelowCapacity(GetWritten());
    }

    public void AppendText(string value)
    {
        if (value != null && !HasRoom())
        {
            SetWritten(GetWritten() + value.Length);
        }
    }
}
