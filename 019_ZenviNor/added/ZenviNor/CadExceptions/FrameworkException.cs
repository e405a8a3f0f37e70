namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Base of the library's own exceptions.
    /// </summary>
    public class FrameworkException : System.Exception
    {
        public FrameworkException()
        {
        }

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
