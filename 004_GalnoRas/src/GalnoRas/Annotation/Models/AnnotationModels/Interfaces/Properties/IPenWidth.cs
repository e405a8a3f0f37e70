namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Pen width.
    /// </summary>
    public interface IPenWidth
    {
        /// <summary>
        /// Pen width.
        /// </summary>
        byte? PenWidth { get; set; }
    }
}
