namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Opacity.
    /// </summary>
    public interface IOpacity
    {
        /// <summary>
        /// Opacity value, which will be applied on annotation
        /// </summary>
        double? Opacity { get; set; }
    }
}
