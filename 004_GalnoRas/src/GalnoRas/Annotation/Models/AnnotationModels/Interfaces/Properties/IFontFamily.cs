namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Font family.
    /// </summary>
    public interface IFontFamily
    {
        /// <summary>
        /// Font family.
        /// </summary>
        string FontFamily { get; set; }
    }
}
