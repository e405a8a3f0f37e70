using System;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.TableStyle
{
    /// <summary>
    /// Table cell border types.
    /// </summary>
    [ComVisible(false)]
    [Flags]
    public enum CellBorderEdgeType
    {
        /// <summary>
        /// Table cell border on top.
        /// </summary>
        Top = 0x0001,

        /// <summary>
        /// Table cell border on right.
        /// </summary>
        Right = 0x0002,

        /// <summary>
        /// Table cell border on bottom.
        /// </summary>
        Bottom = 0x0004,

        /// <summary>
        /// Table cell border on left.
        /// </summary>
        Left = 0x0008,

        /// <summary>
        /// Table cell border on inside vertical.
        /// </summary>
        InsideVertical = 0x0010,

        /// <summary>
        /// Table cell border on inside horizontal.
        /// </summary>
        InsideHorizontal = 0x0020
    }
}
