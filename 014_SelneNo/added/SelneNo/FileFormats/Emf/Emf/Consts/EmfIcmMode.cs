namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Image color management modes of an EMF device context, as the EMF format gives them.
    /// </summary>
    public enum EmfIcmMode
    {
        ICM_ON = 2
    }
}
