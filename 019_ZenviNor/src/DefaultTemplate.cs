/*
 * Registered entity with a fixed width of 18 and a constant label string.
 */
using System.Runtime.CompilerServices;

internal sealed class DefaultTemplate : RegisteredEntity
{
    [SpecialName]
    internal override double GetWidth()
    {
        return 18;
    }

    internal override string GetLabel()
    {
        return "FLINEARSCALEFACTOR TEXT 0.3";
    }
}
