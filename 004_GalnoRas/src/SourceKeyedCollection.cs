/*
 * An attribute collection whose identity is its key alone. Two instances with equal keys are
 * equal, and share a hash code, whatever attributes they hold.
 */
using System;
using System.Collections;

internal sealed class SourceKeyedCollection : AttributeCollection {
    private readonly AttributeHolder key;

    public SourceKeyedCollection(AttributeHolder key)
        : base(EnvironmentHelpers.NewHashtable()) {
        this.key = key;
    }

    [Obsolete]
    public SourceKeyedCollection(AttributeHolder key, Hashtable attributes)
        : base(attributes) {
        this.key = key;
    }

    public SourceKeyedCollection(AttributeHolder key, IDictionary attributes)
        : base(attributes) {
        this.key = key;
    }

    public AttributeHolder GetKey() {
        return this.key;
    }

    public override bool Equals(object obj) {
        SourceKeyedCollection other = obj as SourceKeyedCollection;
        if (other == null) {
            return false;
        }
        return this.key.Equals(other.key);
    }

    public override int GetHashCode() {
        // The bitwise complement keeps equal keys mapping to equal hashes, which matches Equals.
        return ~this.key.GetHashCode();
    }
}
