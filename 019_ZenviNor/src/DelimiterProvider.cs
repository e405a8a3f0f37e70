/*
 * Reports its kind as the byte of the '-' character, which is 45.
 */
using ZenviNor.FileFormats.Cad;

internal sealed class DelimiterProvider : NamedEntry2
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return System.Convert.ToByte('-');
    }
}
