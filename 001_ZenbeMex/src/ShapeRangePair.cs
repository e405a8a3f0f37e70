using System;

/// <summary>
/// Holds two identities of the same scope, one for "before" and one for "after".
/// </summary>
internal sealed class ShapeRangePair : ICipherParameters
{
    private readonly ScopedIdentity mSource;
    private readonly ScopedIdentity mTarget;

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="before">The "before" identity.</param>
    /// <param name="after">The "after" identity.</param>
    public ShapeRangePair(ScopedIdentity before, ScopedIdentity after)
    {
        if (before == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077778229));
        }

        if (after == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077778240));
        }

        // Both identities must share one scope; a pair that spans scopes is rejected.
        if (!before.GetScope().Equals(after.GetScope()))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077779423));
        }

        // Both nulls are checked before the scope comparison, so GetScope is never called on null.
        this.mSource = before;
        this.mTarget = after;
    }

    /// <summary>
    /// Gets the "before" identity.
    /// </summary>
    public ScopedIdentity GetSource()
    {
        return this.mSource;
    }

    /// <summary>
    /// Gets the "after" identity.
    /// </summary>
    public ScopedIdentity GetTarget()
    {
        return this.mTarget;
    }
}
