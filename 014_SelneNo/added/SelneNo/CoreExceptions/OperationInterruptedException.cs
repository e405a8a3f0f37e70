namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An operation that was stopped before it finished.
    /// </summary>
    public class OperationInterruptedException : Exception
    {
        public OperationInterruptedException(string message)
            : base(message)
        {
        }
    }
}
