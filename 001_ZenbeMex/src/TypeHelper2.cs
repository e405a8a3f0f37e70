internal sealed class TypeHelper2 {
    /// <summary>Prevents a default instance of the <see cref="TypeHelper2"/> class from being created.</summary>
    private TypeHelper2() {
    }
    /// <summary>
    /// True for Nullable types and for non-reference types.
    /// </summary>
    internal static bool IsPlainType(System.Type type) {
        return AccessorRules.IsNullable(type) || !AccessorRules.IsReferenceType(type);
    }
    /// <summary>
    /// Gets the underlying type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns>The underlying type.</returns>
    internal static System.Type UnwrapNullable(System.Type type) {
        return AccessorRules.IsNullable(type) ? AccessorRules.GetUnderlyingType(type) : type;
    }
    /// <summary>
    /// DBNull becomes null. Every other value, null included, passes through unchanged.
    /// </summary>
    internal static object NormalizeDbNull(object value) {
        return System.Convert.IsDBNull(value) ? null : value;
    }
}
