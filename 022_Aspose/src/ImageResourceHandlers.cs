/*
 * Maps the ushort codes 1 through 13 to one shared handler instance each. The static table is
 * built once for the type, so every lookup of a code returns the same object.
 */
using System.Collections.Generic;

internal static class ImageResourceHandlers
{
    private static readonly System.Collections.Generic.Dictionary<ushort, BlendBase> handlers = new System.Collections.Generic.Dictionary<ushort, BlendBase>
    {
        { 2, new UnitPlaceholder() },
        { 1, new bit() },
        { 12, new ccg() },
        { 11, new EmptyUnitHandler() },
        { 4, new EmptyOperation() },
        { 5, new iv() },
        { 6, new DefaultMetadata() },
        { 3, new PassThroughNode() },
        { 9, new EmptyComponent() },
        { 10, new ExtendedBase2() },
        { 8, new acy() },
        { 7, new eag() },
        { 13, new MultiplyBlend2() }
    };
}
