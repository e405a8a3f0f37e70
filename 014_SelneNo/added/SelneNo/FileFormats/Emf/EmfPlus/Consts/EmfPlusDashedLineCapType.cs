namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ dashed line caps.
    /// </summary>
    public enum EmfPlusDashedLineCapType
    {
    }
}
