/// <summary>
/// Marker attribute with no data, allowed only on methods and not inherited by overriding methods.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, Inherited = false)]
internal sealed class MethodScopedAttribute : System.Attribute {
    public MethodScopedAttribute() {
    }
}
