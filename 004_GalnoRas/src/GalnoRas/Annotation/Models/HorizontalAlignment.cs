namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Defines horizontal alignment
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum HorizontalAlignment
    {
        /// <summary>
        /// None (no horizontal alignment is set)
        /// </summary>
        None,

        /// <summary>
        /// Left alignment
        /// </summary>
        Left,

        /// <summary>
        /// Center alignment
        /// </summary>
        Center,

        /// <summary>
        /// Right alignment
        /// </summary>
        Right
    }
}
