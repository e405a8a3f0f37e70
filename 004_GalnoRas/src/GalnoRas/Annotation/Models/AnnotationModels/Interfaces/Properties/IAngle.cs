namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Angle.
    /// </summary>
    public interface IAngle
    {
        /// <summary>
        /// Angle, which will be applied to annotation
        /// </summary>
        double? Angle { get; set; }
    }
}
