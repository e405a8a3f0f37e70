using System;

/// <summary>
/// An offset record whose kind is the character '0'.
/// </summary>
internal sealed class ZeroByteProvider : OffsetRecord
{
    internal override byte GetKind()
    {
        // Convert.ToByte('0') gives the character's code, 48, not zero.
        return Convert.ToByte('0');
    }
}
