/*
 * Short bit flags for a polyline, each member a single bit from 1 to 0x80 with NONE as 0, so
 * several can be set at once and tested with a mask.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadPolylineFlag : short
    {
        NONE = 0,
        CLOSED_POLY = 1,
        CURVE_FIT = 2,
        SPLINE_FIT = 4,
        POLY_3D = 8,
        POLYMESH_3D = 0x10,
        CLOSED_POLY_MESH = 0x20,
        POLYFACE_MESH = 0x40,
        GENERATED_PATTERN = 0x80
    }
}
