namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Pen color.
    /// </summary>
    public interface IPenColor
    {
        /// <summary>
        /// Pen color in digit representation
        /// </summary>
        int? PenColor { get; set; }
    }
}
