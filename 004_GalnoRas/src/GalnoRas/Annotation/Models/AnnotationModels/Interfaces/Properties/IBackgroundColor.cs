namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Background color.
    /// </summary>
    public interface IBackgroundColor
    {
        /// <summary>
        /// Background color in digit representation
        /// </summary>
        int? BackgroundColor { get; set; }
    }
}
