namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when data do not match what their format requires.
    /// </summary>
    public class DataMissmatchError : FrameworkException
    {
        public DataMissmatchError()
        {
        }

        public DataMissmatchError(string message)
            : base(message)
        {
        }

        public DataMissmatchError(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
