namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// Represents memory usage limiting exception
    /// </summary>
    [TagAttribute]
    public class LimitMemoryException : OutOfMemoryException
    {
        /// <summary>
        /// Stays 1 when a constructor without a factor is used. Because the type derives from
        /// OutOfMemoryException, handlers catching that type also catch this one.
        /// </summary>
        private long reduceMemoryFactor = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitMemoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public LimitMemoryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitMemoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public LimitMemoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitMemoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="reduceMemoryFactor">Suggested memory reducing factor</param>
        public LimitMemoryException(string message, long reduceMemoryFactor)
            : base(message)
        {
            this.reduceMemoryFactor = reduceMemoryFactor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitMemoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="reduceMemoryFactor">Suggested memory reducing factor</param>
        public LimitMemoryException(string message, Exception innerException, int reduceMemoryFactor)
            : base(message, innerException)
        {
            // The int factor widens to long, so this overload cannot pass factors above
            // int.MaxValue, which the long overload can.
            this.reduceMemoryFactor = reduceMemoryFactor;
        }

        /// <summary>
        /// Gets or sets the reduce memory factor.
        /// </summary>
        /// <value>
        /// The reduce memory factor.
        /// </value>
        public long ReduceMemoryFactor
        {
            get
            {
                return this.reduceMemoryFactor;
            }

            // The public setter lets the factor change after construction, and neither it nor the
            // constructors reject zero or negative values.
            set
            {
                this.reduceMemoryFactor = value;
            }
        }
    }
}
