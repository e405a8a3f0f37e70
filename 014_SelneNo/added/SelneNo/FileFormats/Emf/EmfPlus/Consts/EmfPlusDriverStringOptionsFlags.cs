namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Options of an EMF+ driver string, as the EMF+ format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfPlusDriverStringOptionsFlags
    {
        DriverStringOptionsCmapLookup = 0x01,
        DriverStringOptionsVertical = 0x02,
        DriverStringOptionsRealizedAdvance = 0x04
    }
}
