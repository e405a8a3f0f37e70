namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Font size.
    /// </summary>
    public interface IFontSize
    {
        /// <summary>
        /// Font size.
        /// </summary>
        double? FontSize { get; set; }
    }
}
