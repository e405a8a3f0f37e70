/*
 * Supplies a fixed kind: GetKind always returns ShapeKind3.Custom.
 */
using System.Runtime.CompilerServices;

internal sealed class KindProvider2 : KindBase
{
    [SpecialName]
    internal override ShapeKind3 GetKind()
    {
        return ShapeKind3.Custom;
    }
}
