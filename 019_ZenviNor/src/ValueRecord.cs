/// <summary>
/// Reports kind 1, the byte value of character U+0001, to its base.
/// </summary>
internal sealed class ValueRecord : StyledElement
{
	[System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() => System.Convert.ToByte('\u0001');
}
