/*
 * Defines a sealed ICf subtype whose TCfiFf returns false whenever l() is true and otherwise
 * defers to the base, and whose TCfiFx always returns kCf.jCfiFt.
 */
namespace ZenbeMex.Fields;



internal sealed class ConditionalCfItem : ICf
{
    public ConditionalCfItem(xCf node, int id) : base(node, id) { }

    [System.Runtime.CompilerServices.SpecialName]
	internal override bool TCfiFf()
    {
        if (l())
            return false;
        return base.TCfiFf();
    }

    [System.Runtime.CompilerServices.SpecialName]
	internal override kCf TCfiFx() => kCf.jCfiFt;
}
