namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Which paths an EMF+ custom line cap carries, as the EMF+ format gives it.
    /// </summary>
    [System.Flags]
    public enum EmfPlusCustomLineCapDataFlags
    {
        FillData = 0x01,
        OutlineData = 0x02
    }
}
