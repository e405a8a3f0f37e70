using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Element whose kind code is 'z'.
/// </summary>
internal sealed class ZSuffixTagProvider : StyledElement
{
    [SpecialName]
    internal override byte GetKind()
    {
        // The kind code is the ASCII code of 'z'.
        return Convert.ToByte('z');
    }
}
