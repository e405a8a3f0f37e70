namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Bitmap stretch modes of an EMF device context.
    /// </summary>
    public enum EmfStretchMode
    {
    }
}
