/*
 * A registered entity with a constant baseline of 1 and the label "Close".
 */
using ZenviNor.Extensions;

internal sealed class UnitBaseline : RegisteredEntity
{
    internal override double GetBaseline()
    {
        return 1d;
    }

    internal override string GetLabel()
    {
        return "Close";
    }
}
