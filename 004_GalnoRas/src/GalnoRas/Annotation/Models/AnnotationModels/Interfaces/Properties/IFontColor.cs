namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Font color.
    /// </summary>
    public interface IFontColor
    {
        /// <summary>
        /// Font color in digit representation.
        /// </summary>
        int? FontColor { get; set; }
    }
}
