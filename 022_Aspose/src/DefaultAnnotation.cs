internal sealed class DefaultAnnotation : AnnotationBase {
    /// <summary>
    /// AnnotationBase subtype with no fields and only a parameterless constructor.
    /// </summary>
    public DefaultAnnotation() {
    }
}
