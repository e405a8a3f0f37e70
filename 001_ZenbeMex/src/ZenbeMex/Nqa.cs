/*
 * Fqa node wrapper whose sqa1RIg passes itself to the visitor's XT1RIw method.
 */
namespace ZenbeMex;

internal sealed class Nqa : Fqa
{
    internal Nqa(gla node)
        : base(node)
    {
    }

    internal override void sqa1RIg(XT visitor)
    {
        visitor.XT1RIw(this);
    }
}
