namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Text to replace with new text.
    /// </summary>
    public interface ITextToReplace
    {
        /// <summary>
        /// Text to replace with new text.
        /// </summary>
        string TextToReplace { get; set; }
    }
}
