internal sealed class EquatableValue {
    private readonly ColumnPropertySource source;
    internal EquatableValue(ColumnPropertySource source) {
        this.source = source;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if ((object)this == obj) {
            return true;
        }

        // The type must match exactly, so an instance of a subtype is never equal to this one.
        if (obj.GetType() != typeof(EquatableValue)) {
            return false;
        }

        return IsSameValue((EquatableValue)obj);
    }
    internal bool IsSameValue(EquatableValue other) {
        if (other == null) {
            return false;
        }

        if ((object)this == (object)other) {
            return true;
        }

        // Equality is delegated to the source, with nothing excluded from the comparison. A null
        // source equals only another null source, consistent with GetHashCode treating null as 0.
        if (source == null) {
            return (object)other.GetValue() == null;
        }
        return source.EqualsExcept(other.GetValue(), null);
    }
    public override int GetHashCode() {
        if (source == null) {
            return 0;
        }

        return source.GetHashCode();
    }
    internal ColumnPropertySource GetValue() {
        return source;
    }
}
