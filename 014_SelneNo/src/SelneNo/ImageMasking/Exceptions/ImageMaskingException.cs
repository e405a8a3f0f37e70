using System;

namespace SelneNo.ImageMasking.Exceptions
{
    /// <summary>
    /// Exception from ImageMasking
    /// </summary>
    public sealed class ImageMaskingException : Exception
    {
        /// <summary>
        /// Carries only a message and no inner exception, so the cause must be described in the
        /// text itself.
        /// </summary>
        public ImageMaskingException(string message) : base(message) { }
    }
}
