/*
 * Item kind whose default scale is a fixed 26.
 */
using System.Runtime.CompilerServices;

#pragma warning disable 1591

internal sealed class DefaultScale2 : ItemKindBase
{
    [SpecialName]
    internal override double GetDefaultScale()
    {
        return 26;
    }
}
