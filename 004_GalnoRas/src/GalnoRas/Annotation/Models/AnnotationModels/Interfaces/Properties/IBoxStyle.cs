namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Describe style of the box
    /// </summary>
    public interface IBoxStyle
    {
        /// <summary>
        /// Applied style to annotation's box
        /// </summary>
        BoxStyle? Style { get; set; }
    }
}
