namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines the pen style.
    /// </summary>
    public interface IPenStyle
    {
        /// <summary>
        /// Nullable like the other pen properties; null leaves the style unset.
        /// </summary>
        PenStyle? PenStyle { get; set; }
    }
}
