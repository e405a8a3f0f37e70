/*
 * Short bit flags for a lightweight polyline; Closed is bit 1 and Plinegen bit 0x80, so both can
 * be set together.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadLwPolylineFlag : short
    {
        None = 0,
        Closed = 1,
        Plinegen = 0x80
    }
}
