/*
 * Holds a name that IdentifierRules.IsValidName accepted and returns it unchanged as its
 * signature, reports CssNumber.Default as its owner, and hands both equality checks to
 * NodeComparer.
 */
using System;

internal sealed class CssIdentifier : ISignable, IOwned, IEquatable<IOwned>,
                                      IEquatable<CssIdentifier>
{
    private readonly string unicodeRange;

    public CssIdentifier(string unicodeRange)
    {
        if(!IdentifierRules.IsValidName(unicodeRange, false))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678585463), unicodeRange), "unicodeRange");
        }
        this.unicodeRange = unicodeRange;
    }
    public string GetSignature()
    {
        return unicodeRange;
    }
    public CssNumber GetOwner()
    {
        return CssNumber.Default;
    }
    public override string ToString()
    {
        return StringTable.Lookup(678437037) + unicodeRange;
    }
    /// <summary>
    /// IOwned equality goes through a NodeComparer instance, while the typed overload uses the
    /// static AreEqual on the two ISignable views.
    /// </summary>
    public bool Equals(IOwned other)
    {
        return new NodeComparer().Equals(this, other);
    }
    public bool Equals(CssIdentifier other)
    {
        return NodeComparer.AreEqual((ISignable)this, (ISignable)other);
    }
}
