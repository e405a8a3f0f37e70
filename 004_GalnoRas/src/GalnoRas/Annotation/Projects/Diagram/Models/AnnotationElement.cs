namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    /// <summary>
    /// Element of annotation.
    /// </summary>
    public enum AnnotationElement
    {
        /// <summary>
        /// Pen color.
        /// </summary>
        PenColor,

        /// <summary>
        /// Background color.
        /// </summary>
        BackgroundColor
    }
}
