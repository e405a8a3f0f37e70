namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Signatures of the formats an EMF file may embed, as the EMF format gives them.
    /// </summary>
    public enum EmfFormatSignature
    {
        ENHMETA_SIGNATURE = 0x464D4520
    }
}
