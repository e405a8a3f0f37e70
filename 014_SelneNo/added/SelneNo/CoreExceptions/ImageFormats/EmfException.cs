namespace SelneNo.CoreExceptions.ImageFormats
{
    /// <summary>
    /// An error while an EMF or WMF image is read or written.
    /// </summary>
    public class EmfException : ImageException
    {
        public EmfException(string message)
            : base(message)
        {
        }
    }
}
