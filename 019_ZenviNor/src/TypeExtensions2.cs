/// <summary>
/// Reflection checks on types. IsInstantiable accepts a type with a public parameterless
/// constructor, or a value type whose full name starts with a fixed prefix and that has a static
/// initializer. EnsureAssignable throws ArgumentException naming both types when the first is not
/// assignable to the second.
/// </summary>
internal static class TypeExtensions2 {
    public static bool IsInstantiable(this System.Type a) {
        if (a.GetConstructor(System.Type.EmptyTypes) == null && (!a.IsValueType || a.FullName == null || !a.FullName.StartsWith(ResourceStrings2.GetString(-923338975)) || a.TypeInitializer == null))
            return false;
        return true;
    }
    public static void EnsureAssignable(this System.Type a, System.Type b) {
        if (!TypeExtensions.IsAssignableTo(a, b))
            TypeExtensions2.ThrowArgumentError(a, string.Format(ResourceStrings2.GetString(-923561520), (object)b.Name));
    }
    /// <summary>
    /// Always throws; the message combines the offending type's name with the given detail text.
    /// </summary>
    private static void ThrowArgumentError(System.Type a, string b) {
        throw new System.ArgumentException(string.Format(ResourceStrings2.GetString(-923561550), (object)a.Name, (object)b));
    }
}
