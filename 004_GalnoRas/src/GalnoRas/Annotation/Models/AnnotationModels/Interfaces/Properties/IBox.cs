namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Selected rectangle for the object.
    /// </summary>
    public interface IBox
    {
        /// <summary>
        /// Rectangle that describes an object.
        /// </summary>
        Rectangle Box { get; set; }
    }
}
