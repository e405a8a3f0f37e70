namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines Text horizontal allignment.
    /// </summary>
    public interface ITextHorizontalAlignment
    {
        /// <summary>
        /// Text Horizontal alignment.
        /// </summary>
        HorizontalAlignment TextHorizontalAlignment { get; set; }
    }
}
