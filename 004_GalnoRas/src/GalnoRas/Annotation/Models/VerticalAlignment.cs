namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Vertical alignment for text in annotations
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// None is 0, so an unset alignment reads as None, not Top.
        /// </summary>
        None, 
        Top, 
        Center, 
        Bottom
    }
}
