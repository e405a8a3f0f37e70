/*
 * Byte flags for map auto transform; Inherit is 0 and None is 1, so a value with no bits set reads
 * as Inherit, not None.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadMaterialMapAutoTransform : byte
    {
        Inherit = 0,
        None = 1,
        TransformObject = 2,
        Model = 4
    }
}
