using System.Collections.Generic;

/// <summary>
/// Represents a byte code value that ignores reserved codes.
/// </summary>
internal sealed class ByteCodeValue
{
    private readonly List<byte> reservedCodes;
    private byte? value;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteCodeValue"/> class.
    /// </summary>
    public ByteCodeValue()
    {
        // These codes are never stored. SetValue with 0, 5, 27 or 59 leaves the previous value in
        // place.
        this.reservedCodes = new List<byte>() { 0, 5, 27, 59 };
    }

    internal byte? GetValue()
    {
        return this.value;
    }

    internal void SetValue(byte? value)
    {
        bool flag = true;
        foreach (byte prop in this.reservedCodes)
        {
            // A null value never equals any code, so null is accepted and clears the value.
            if (value == prop)
            {
                flag = false;
                break;
            }
        }

        if (!flag)
            return;
        this.value = value;
    }
}
