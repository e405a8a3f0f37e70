/*
 * Short bit flags describing an element embedded in a line type: whether it is text or a shape and
 * how its rotation is applied; None is 0.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadLineTypeShapeFlag : short
    {
        None = 0,
        RotationIsAbsolute = 1,
        IsText = 2,
        IsShape = 4,
        RotationIsUpright = 8
    }
}
