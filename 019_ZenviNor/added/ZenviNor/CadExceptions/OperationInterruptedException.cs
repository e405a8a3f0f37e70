namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an operation is cancelled.
    /// </summary>
    public class OperationInterruptedException : FrameworkException
    {
        public OperationInterruptedException()
        {
        }

        public OperationInterruptedException(string message)
            : base(message)
        {
        }

        public OperationInterruptedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
