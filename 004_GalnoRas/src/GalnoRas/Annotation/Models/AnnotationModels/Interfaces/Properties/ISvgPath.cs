namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Svg Path.
    /// </summary>
    public interface ISvgPath
    {
        /// <summary>
        /// Svg Path to the annotation icon. 
        /// </summary>
        string SvgPath { get; set; }
    }
}
