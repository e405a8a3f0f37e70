namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines border style
    /// </summary>
    public interface IBorderStyle
    {
        /// <summary>
        /// Applied style on border
        /// </summary>
        BorderStyle? Style { get; set; }
    }
}
