namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error of the library itself.
    /// </summary>
    public class FrameworkException : Exception
    {
        public FrameworkException(string message)
            : base(message)
        {
        }

        public FrameworkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
