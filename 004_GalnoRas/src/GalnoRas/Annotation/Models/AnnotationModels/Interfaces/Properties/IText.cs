namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Text.
    /// </summary>
    public interface IText
    {
        /// <summary>
        /// Text that will be added to annotation
        /// </summary>
        string Text { get; set; }
    }
}
