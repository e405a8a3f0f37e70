/*
 * An ImageException subtype that adds no members, forwarding the message and optional inner
 * exception to its base.
 */
namespace SelneNo.CoreExceptions.ImageFormats
{
    public class CadException : ImageException
    {
        public CadException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying exception attached as the cause.
        /// </summary>
        public CadException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
