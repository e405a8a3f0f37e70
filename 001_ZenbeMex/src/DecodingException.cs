/// <summary>
/// Carries one fixed message taken from StringTable2 when constructed.
/// </summary>
internal sealed class DecodingException : FormatDescriptorBase
{
    internal DecodingException() : base(StringTable2.Lookup(-2076442475))
    {
    }
}
