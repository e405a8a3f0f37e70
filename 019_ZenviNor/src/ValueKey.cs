/// <summary>
/// Cache key that combines the base identity with a code and an owning palette, with equality and
/// hashing over all three.
/// </summary>
internal sealed class ValueKey : CacheKeyBase {
    private uint code;
    private PaletteData owner;

    internal uint GetCode() {
        return code;
    }

    internal void SetCode(uint value) {
        code = value;
    }

    internal PaletteData GetOwner() {
        return owner;
    }

    internal void SetOwner(PaletteData value) {
        owner = value;
    }

    /// <summary>
    /// Checks the base identity first, then the code, then the owner with object.Equals, which also
    /// accepts two null owners.
    /// </summary>
    protected bool EqualsCore(ValueKey other) {
        if (!IsSameAs(other)) {
            return false;
        }
        if (code != other.code) {
            return false;
        }
        return object.Equals(owner, other.owner);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (ReferenceEquals(this, obj)) {
            return true;
        }
        // Only an object of exactly the same runtime type can compare equal.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return EqualsCore((ValueKey)obj);
    }

    public override int GetHashCode() {
        unchecked {
            // Example: a base hash of 1 and code 2 give (397 ^ 2) * 397 = 399 * 397 = 158403,
            // which is then XORed with the owner's hash, or with 0 when the owner is null.
            int hash = (base.GetHashCode() * 397 ^ (int)code) * 397;
            return hash ^ (owner != null ? owner.GetHashCode() : 0);
        }
    }
};
