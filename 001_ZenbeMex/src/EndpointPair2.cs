/*
 * An effect set whose category is always NodeKind.Blur and which holds two sxf values, first and
 * second, through setters that do no checks.
 */
using System.Runtime.CompilerServices;

internal sealed class EndpointPair2 : EffectSet
{
    private sxf mFirst;
    private sxf mSecond;

    public EndpointPair2()
    {
    }

    [SpecialName]
    internal override NodeKind GetCategory()
    {
        return NodeKind.Blur;
    }

    internal sxf GetFirst()
    {
        return mFirst;
    }

    internal void SetFirst(sxf value)
    {
        mFirst = value;
    }

    internal sxf GetSecond()
    {
        return mSecond;
    }

    internal void SetSecond(sxf value)
    {
        mSecond = value;
    }
}
