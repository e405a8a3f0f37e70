/*
 * A styled element whose kind byte is the ASCII code of the colon character.
 */
using System;

internal sealed class ColonSeparator : StyledElement
{
    internal override byte GetKind() => Convert.ToByte(':');
}
