namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Point types of an EMF poly-draw record, as the EMF format gives them.
    /// </summary>
    public enum EmfPointEnum
    {
        PT_CLOSEFIGURE = 0x01,
        PT_LINETO = 0x02,
        PT_BEZIERTO = 0x04,
        PT_MOVETO = 0x06
    }
}
