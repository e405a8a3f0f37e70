namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an operation needs more memory than the set limit; it carries the factor by which the caller is
    /// to reduce what it asks for next.
    /// </summary>
    public class LimitMemoryException : FrameworkException
    {
        private readonly long reduceMemoryFactor;

        public LimitMemoryException(string message, long reduceMemoryFactor)
            : base(message)
        {
            this.reduceMemoryFactor = reduceMemoryFactor;
        }

        public LimitMemoryException(string message, Exception innerException, long reduceMemoryFactor)
            : base(message, innerException)
        {
            this.reduceMemoryFactor = reduceMemoryFactor;
        }

        public long ReduceMemoryFactor
        {
            get { return this.reduceMemoryFactor; }
        }
    }
}
