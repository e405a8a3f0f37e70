/// <summary>
/// Record that pairs the identity from its base class with a GridBox state and gives value equality
/// over both.
/// </summary>
internal sealed class ContainerRecord : Identifiable {
    private GridBox state;

    internal ContainerRecord(FileCacheKey key) : base(key) {
        // Starts with an empty GridBox, so GetState returns non-null until SetState(null) is
        // called.
        state = new GridBox();
    }

    internal GridBox GetState() {
        return state;
    }

    internal void SetState(GridBox value) {
        state = value;
    }

    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923737589), base.ToString(), GetState());
    }

    protected bool EqualsCore(ContainerRecord other) {
        if (!IsSameAs(other)) {
            return false;
        }
        return object.Equals(state, other.state);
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
        return EqualsCore((ContainerRecord)obj);
    }

    public override int GetHashCode() {
        unchecked {
            // A null state contributes 0 to the hash. Unchecked lets the multiplication wrap
            // instead of throwing.
            return (base.GetHashCode() * 397) ^ (state != null ? state.GetHashCode() : 0);
        }
    }
};
