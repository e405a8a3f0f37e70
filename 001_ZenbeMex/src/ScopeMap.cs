using System;

/// <summary>
/// Cache of entries bound to a content item scope.
/// </summary>
internal sealed class ScopeMap : CacheBase
{
    private readonly ContentItem2 scope;

    /// <summary>
    /// Initializes a new instance of the ScopeMap class.
    /// </summary>
    /// <param name="scope">The scope item.</param>
    public ScopeMap(ContentItem2 scope)
        : base(new System.Collections.Generic.Dictionary<ResourceKey2, NodeBase2>())
    {
        // The scope is stored as given, with no null check. Equals and GetHashCode would then
        // throw.
        this.scope = scope;
    }

    /// <summary>
    /// Initializes a new instance of the ScopeMap class.
    /// </summary>
    /// <param name="scope">The scope item.</param>
    /// <param name="entries">The initial entries.</param>
    public ScopeMap(ContentItem2 scope, System.Collections.Generic.IDictionary<ResourceKey2, NodeBase2> entries)
        : base(entries)
    {
        this.scope = scope;
    }

    /// <summary>
    /// Gets the scope item.
    /// </summary>
    /// <returns>The scope item.</returns>
    public ContentItem2 GetScope()
    {
        return this.scope;
    }

    /// <summary>
    /// Compares two maps by their scope.
    /// </summary>
    /// <param name="obj">The other object.</param>
    /// <returns>True when both maps have an equal scope.</returns>
    public override bool Equals(object obj)
    {
        ScopeMap other = obj as ScopeMap;
        if (other == null)
        {
            return false;
        }

        // Equality rests only on the scope, so two maps with different entries but equal scopes
        // compare equal. A null scope throws here.
        return this.scope.Equals(other.scope);
    }

    /// <summary>
    /// Gets the hash code of the map.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // The hash is derived from the scope alone, which keeps it consistent with Equals.
        // Inverting the bits still leaves equal scopes with equal hashes.
        return ~this.scope.GetHashCode();
    }
}
