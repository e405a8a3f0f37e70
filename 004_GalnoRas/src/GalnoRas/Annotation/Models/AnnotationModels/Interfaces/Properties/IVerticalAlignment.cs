namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines vertical sizes.
    /// </summary>
    public interface IVerticalAlignment
    {
        /// <summary>
        /// Vertical alignment.
        /// </summary>
        VerticalAlignment VerticalAlignment { get; set; }
    }
}
