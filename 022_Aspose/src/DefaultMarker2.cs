internal sealed class DefaultMarker2 {
    /// <summary>
    /// Sealed class with no fields and only a parameterless constructor.
    /// </summary>
    public DefaultMarker2() {
    }
}
