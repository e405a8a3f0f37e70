namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Color adjustment flags of an EMF color adjustment.
    /// </summary>
    public enum EmfColorAdjustmentEnum
    {
    }
}
