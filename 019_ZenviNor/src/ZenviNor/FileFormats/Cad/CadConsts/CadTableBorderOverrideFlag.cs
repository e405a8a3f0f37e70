/*
 * Int bit flags marking which table border lines are overridden, in three groups of six bits for
 * title, header and data rows.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadTableBorderOverrideFlag
    {
        None = 0,
        /// <summary>
        /// Title bits run from 0x1 to 0x20: horizontal top, inside and bottom, then vertical left,
        /// inside and right.
        /// </summary>
        TitleHorizontalTop = 1,
        TitleHorizontalInside = 2,
        TitleHorizontalBottom = 4,
        TitleVerticalLeft = 8,
        TitleVerticalInside = 0x10,
        TitleVerticalRight = 0x20,
        /// <summary>
        /// Header rows repeat the same six-bit pattern shifted left by 6, from 0x40 to 0x800.
        /// </summary>
        HeaderHorizontalTop = 0x40,
        HeaderHorizontalInside = 0x80,
        HeaderHorizontalBottom = 0x100,
        HeaderVerticalLeft = 0x200,
        HeaderVerticalInside = 0x400,
        HeaderVerticalRight = 0x800,
        DataHorizontalTop = 0x1000,
        DataHorizontalInside = 0x2000,
        DataHorizontalBottom = 0x4000,
        /// <summary>
        /// DataVerticalLeft at 0x8000 and the two members after it do not fit a signed short, so
        /// this enum needs its int underlying type.
        /// </summary>
        DataVerticalLeft = 0x8000,
        DataVerticalInside = 0x10000,
        DataVerticalRight = 0x20000
    }
}
