namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Url Property.
    /// </summary>
    public interface IUrl
    {
        /// <summary>
        /// Url, which will be openned after click on link annotation
        /// </summary>
        string Url { get; set; }
    }
}
