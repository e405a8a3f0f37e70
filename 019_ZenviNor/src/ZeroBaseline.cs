/*
 * A type resolver whose baseline is always 0.
 */
using ZenviNor.Extensions;

internal sealed class ZeroBaseline : TypeResolver
{
    internal override double GetBaseline()
    {
        return 0d;
    }
}
