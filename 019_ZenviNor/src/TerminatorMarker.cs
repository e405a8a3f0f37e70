/// <summary>
/// Styled element whose kind byte is the character 'q' (113).
/// </summary>
internal sealed class TerminatorMarker : StyledElement
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return System.Convert.ToByte('q');
    }
}
