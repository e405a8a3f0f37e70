using System.Linq;

namespace ZenviNor.FileFormats.Cad.CadConsts
{
    /// <summary>
    /// CAD drawing direction.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum CadDrawingDirection
    {
        /// <summary>
        /// Drawing from left to right.
        /// </summary>
        LeftToRight = 1,
        /// <summary>
        /// Drawing from top to bottom.
        /// </summary>
        TopToBottom = 3,
        /// <summary>
        /// By style.
        /// </summary>
        ByStyle = 5
    }
}
