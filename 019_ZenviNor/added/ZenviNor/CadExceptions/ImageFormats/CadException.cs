namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a CAD drawing is invalid.
    /// </summary>
    public class CadException : ImageException
    {
        public CadException()
        {
        }

        public CadException(string message)
            : base(message)
        {
        }

        public CadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
