namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Which optional data an EMF+ gradient brush carries, as the EMF+ format gives it.
    /// </summary>
    [System.Flags]
    public enum EmfPlusBrushDataFlags
    {
        BrushDataPath = 0x01,
        BrushDataTransform = 0x02,
        BrushDataPresetColors = 0x04,
        BrushDataBlendFactorsH = 0x08,
        BrushDataBlendFactorsV = 0x10,
        BrushDataFocusScales = 0x40,
        BrushDataIsGammaCorrected = 0x80
    }
}
