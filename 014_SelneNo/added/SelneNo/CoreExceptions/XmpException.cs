namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error in XMP metadata.
    /// </summary>
    public class XmpException : Exception
    {
        public XmpException()
        {
        }

        public XmpException(string message)
            : base(message)
        {
        }
    }
}
