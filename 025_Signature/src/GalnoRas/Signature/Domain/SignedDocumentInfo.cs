using System;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Signed document info
    /// </summary>
    public class SignedDocumentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignedDocumentInfo"/> class.
        /// </summary>
        /// <param name="guid">Unique identifier</param>
        public SignedDocumentInfo(string guid)
        {
            GUID = guid;
            // TickCount is milliseconds since system start as an int and wraps to negative after
            // about 24.9 days. Two instances created in the same millisecond get the same value.
            SignId = Environment.TickCount;
            // Local time, not UTC.
            SignedOn = DateTime.Now;
        }
        /// <summary>
        /// Signed on
        /// </summary>
        public DateTime SignedOn { get; private set; }
        /// <summary>
        /// unique identifier
        /// </summary>
        public string GUID { get; private set; }
        /// <summary>
        /// Signature Id
        /// </summary>
        private int SignId { get; set; }

        internal int GetTickCount()
        {
            // This is the only way to read the private SignId.
            return SignId;
        }
    }
}
