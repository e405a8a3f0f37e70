/*
 * Reports a fixed format id of 4 and overrides nothing else.
 */
using System.Runtime.CompilerServices;

internal sealed class UnsupportedHandler : HandlerFactory5
{
    [SpecialName]
    internal override int GetFormatId()
    {
        return 4;
    }
}
