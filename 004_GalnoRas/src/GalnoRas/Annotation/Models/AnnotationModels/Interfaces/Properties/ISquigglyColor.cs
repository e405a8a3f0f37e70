namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Squiggly color.
    /// </summary>
    public interface ISquigglyColor
    {
        /// <summary>
        /// Squiggly color in digit representation
        /// </summary>
        int? SquigglyColor { get; set; }
    }
}
