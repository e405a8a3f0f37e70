/*
 * Ties a BigNumber2 owner to a ScopedEquatable scope and bases equality on both. Two bindings are
 * equal when their owners are equal and SameScope holds, and the hash XORs the owner hash with the
 * base hash.
 */
using System;

internal sealed class TokenBinding : ScopedEquatable
{
    private readonly BigNumber2 backingFormatting;

    public TokenBinding(BigNumber2 formatting, GenerationContext settings)
        : base(true, settings)
    {
        this.backingFormatting = formatting;
    }

    public TokenBinding(BigNumber2 formatting, GenerationContext settings, ItemKey2 partContent)
        : base(true, settings, partContent)
    {
        this.backingFormatting = formatting;
    }

    public BigNumber2 GetOwner()
    {
        return backingFormatting;
    }

    public override bool Equals(Object obj)
    {
        if (obj == this)
            return true;

        TokenBinding esObj = obj as TokenBinding;
        if (esObj == null)
            return false;

        return IsEquivalentTo(esObj);
    }

    protected bool IsEquivalentTo(TokenBinding value)
    {
        // The owners are compared first, so SameScope is consulted only when the owners already
        // match.
        return backingFormatting.Equals(value.backingFormatting) && SameScope(value);
    }

    public override int GetHashCode()
    {
        return backingFormatting.GetHashCode() ^ base.GetHashCode();
    }
}
