using System.Runtime.InteropServices;

namespace ZenviNor.Annotations
{
    /// <summary>
    /// Direction of an annotation for drawing its required parts
    /// </summary>
    [ComVisible(false)]
    public enum AnnotationDirection
    {
        /// <summary>
        /// Values run clockwise from the top right, 0 to 3; stored or compared numbers depend on
        /// this order, so keep the values fixed.
        /// </summary>
        TopRight = 0,
        BottomRight = 1,
        BottomLeft = 2,
        TopLeft = 3
    }
}
