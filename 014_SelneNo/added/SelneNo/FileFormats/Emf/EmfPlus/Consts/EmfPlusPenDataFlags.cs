namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Which optional data an EMF+ pen carries, as the EMF+ format gives it.
    /// </summary>
    [System.Flags]
    public enum EmfPlusPenDataFlags
    {
        PenDataTransform = 0x0001,
        PenDataStartCap = 0x0002,
        PenDataEndCap = 0x0004,
        PenDataJoin = 0x0008,
        PenDataMiterLimit = 0x0010,
        PenDataLineStyle = 0x0020,
        PenDataDashedLineCap = 0x0040,
        PenDataDashedLineOffset = 0x0080,
        PenDataDashedLine = 0x0100,
        PenDataNonCenter = 0x0200,
        PenDataCompoundLine = 0x0400,
        PenDataCustomStartCap = 0x0800,
        PenDataCustomEndCap = 0x1000
    }
}
