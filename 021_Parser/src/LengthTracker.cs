/// <summary>
/// Keeps a running character count from zero; HasRoom negates CapacityLimits.IsUnderBufferSize on
/// that count, and Append adds a non-null string's length only when HasRoom is false.
/// </summary>
internal sealed class LengthTracker
{
    private int length;

    public LengthTracker()
    {
        SetLength(0);
    }

    public int Length()
    {
        return length;
    }

    private void SetLength(int value)
    {
        length = value;
    }

    public bool HasRoom()
    {
        return !CapacityLimits.IsUnderBufferSize(Length());
    }

    public void Append(string text)
    {
        if (text != null && !HasRoom())
        {
            SetLength(Length() + text.Length);
        }
    }
}
