using System;

namespace SelneNo.FileFormats.Jpeg2000
{
    /// <summary>
    /// The custom <see cref="Exception"/> to be thrown from pure code.
    /// Simplifies investigation of exceptions raised from pure code.
    /// </summary>
    public class Jpeg2000CustomException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000CustomException"/> class.
        /// </summary>
        /// <param name="reason">The reason.</param>
        internal Jpeg2000CustomException(string reason)
            : base(reason)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000CustomException"/> class.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <param name="exc">The exception.</param>
        internal Jpeg2000CustomException(string reason, Exception exc)
            : base(reason, exc)
        {
        }
    }
}
