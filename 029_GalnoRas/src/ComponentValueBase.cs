/*
 * Abstract base for values that carry a signature. GetOwner always returns CssNumber.Default, and
 * both Equals overloads leave the comparison to NodeComparer.AreEqual, so subclasses supply only
 * GetSignature.
 */
using System;

internal abstract class ComponentValueBase : ISignable, IOwned, IEquatable<IOwned>, IEquatable<ComponentValueBase>
{
    public abstract string GetSignature();

    protected ComponentValueBase() { }

    public CssNumber GetOwner()
    {
        return CssNumber.Default;
    }

    public override string ToString()
    {
        return "\"" + this.GetSignature();
    }

    public bool Equals(IOwned other)
    {
        return NodeComparer.AreEqual((IOwned)this, other);
    }

    public bool Equals(ComponentValueBase other)
    {
        return NodeComparer.AreEqual(this, other);
    }
}
