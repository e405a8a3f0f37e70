using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Provides the space character byte.
/// </summary>
internal sealed class SpaceByteProvider : TimedStyleBase
{
    [SpecialName]
    internal override byte GetKind()
    {
        // Returns 32, the byte of the space character.
        return Convert.ToByte(' ');
    }
}
