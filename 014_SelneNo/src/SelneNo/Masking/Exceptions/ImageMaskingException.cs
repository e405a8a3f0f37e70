using System;

namespace SelneNo.Masking.Exceptions
{
    /// <summary>
    ///Class for image masking exception handling.
    /// </summary>
    public sealed class ImageMaskingException : Exception
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="ImageMaskingException" /> class.
        /// </summary>
        /// <param name="message"> Exception message.</param>
        public ImageMaskingException(string message)
            : base(message)
        {
        }
    }
}
