/*
 * Item kind whose width is fixed at 267.
 */
using System.Runtime.CompilerServices;

internal sealed class WideTemplate : ItemKindBase
{
    [SpecialName]
    internal override double GetWidth()
    {
        return 267;
    }
}
