internal sealed partial class CompositeKey {
    private FaultKind kind;
    private ColorValue2 color;

    /// <summary>
    /// Assigns through the Kind and Color properties, not directly to the kind and color fields.
    /// </summary>
    private CompositeKey(FaultKind kind, ColorValue2 color) {
        Kind = kind;
        Color = color;
    }

    internal static readonly CompositeKey Empty = new CompositeKey(FaultKind.None, ColorValue2.Empty);

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if ((object)this == obj) {
            return true;
        }
        // Exact type test, so only another CompositeKey can compare equal.
        if (obj.GetType() != typeof(CompositeKey)) {
            return false;
        }
        CompositeKey other = (CompositeKey)obj;
        return other.Kind == Kind && object.Equals(other.Color, Color);
    }

    public override int GetHashCode() {
        // This parses as (Kind hash × 397) XOR the Color hash. A null Color hashes as 0, which
        // agrees with Equals, where object.Equals treats two null colors as equal.
        return Kind.GetHashCode() * 397 ^ (Color != null ? Color.GetHashCode() : 0);
    }
}
