using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
    /// <summary>
    /// Field position type.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    [Flags]
    public enum TemplateFieldRelatedPositionType
    {
        /// <summary>
        /// Check positions on the left.
        /// </summary>
        Left = 1 << 0,

        /// <summary>
        /// Check positions on the top.
        /// </summary>
        Top = 1 << 1,

        /// <summary>
        /// Check area on the right side. If <see cref="TemplateFieldInfo.GetSubstring"/> is true,
        /// then the area width is the text length,
        /// otherwise it is a line width.
        /// </summary>
        Right = 1 << 2,

        /// <summary>
        /// Check area on the bottom side. If <see cref="TemplateFieldInfo.GetSubstring"/> is true,
        /// then the area height is one line height,
        /// otherwise it is a height of a rectangle which corresponds the text length on a line.
        /// </summary>
        Bottom = 1 << 3,
    }
}
