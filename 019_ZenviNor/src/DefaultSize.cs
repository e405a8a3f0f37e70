/*
 * Supplies a fixed size of 396 through the GetSize override.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

internal sealed class DefaultSize : ItemKindBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 396d;
    }
}
