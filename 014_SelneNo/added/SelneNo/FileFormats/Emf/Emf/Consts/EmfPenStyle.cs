namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Pen style, end cap, join and type bits of an EMF pen, as the EMF format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfPenStyle
    {
        PS_COSMETIC = 0x00000000,
        PS_ENDCAP_ROUND = 0x00000000,
        PS_JOIN_ROUND = 0x00000000,
        PS_DASH = 0x00000001,
        PS_DOT = 0x00000002,
        PS_DASHDOT = 0x00000003,
        PS_DASHDOTDOT = 0x00000004,
        PS_NULL = 0x00000005,
        StyleMask = 0x0000000F,
        PS_ENDCAP_SQUARE = 0x00000100,
        PS_ENDCAP_FLAT = 0x00000200,
        EndCapMask = 0x00000F00,
        PS_JOIN_BEVEL = 0x00001000,
        PS_JOIN_MITER = 0x00002000,
        JoinMask = 0x0000F000,
        PS_GEOMETRIC = 0x00010000
    }
}
