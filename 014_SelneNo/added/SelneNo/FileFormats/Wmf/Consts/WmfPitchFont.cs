namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Pitches of a WMF or EMF logical font (the low bits of its pitch-and-family byte), as the WMF format numbers them.
    /// </summary>
    public enum WmfPitchFont
    {
        FixedPitch = 1,
        Fixed = 1,
        VariablePitch = 2,
        Variable = 2
    }
}
