namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines Horizontal sizes.
    /// </summary>
    public interface IHorizontalAlignment
    {
        /// <summary>
        /// Horizontal alignment.
        /// </summary>
        HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
