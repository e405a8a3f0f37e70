using GalnoRas.Signature.Internal.Results;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Signature verification result.
    /// </summary>
    [ComVisible(false)]
    public class VerificationResult : IResult
    {
        internal VerificationResult(StyleSourceBinding context, DocumentType documentType)
        {
            this.SetSucceeded(new List<BaseSignature>());
            // Every signature from every verify option lands in Succeeded. This constructor never
            // adds anything to Failed.
            foreach (VerifyOptions options in context.GetSource())
            {
                foreach (var signature in options.GetSignatures())
                {
                    // Only signatures with an undefined document type are changed. This alters the
                    // signature objects inside the options themselves.
                    if (signature.GetDocumentType() == GalnoRas.Signature.Domain.DocumentType.Undefined)
                    {
                        signature.SetDocumentType(documentType);
                    }

                    this.Succeeded.Add(signature);
                }
            }

            this.SetFailed(new List<BaseSignature>());

            this.SourceDocumentSize = context.GetProgressTracker().GetSourceDocumentSize();
            // Always 0 for a verification result.
            this.DestinDocumentSize = 0;
            this.SetProcessingTime(context.GetProgressTracker().GetProcessingTime());
            // This is a snapshot taken at construction. TotalSignatures is get-only and does not
            // follow later changes to Succeeded or Failed.
            this.TotalSignatures = this.Succeeded.Count;
            // IsValid comes from the context, not from the contents of Succeeded or Failed.
            this.SetIsValid(context.HasSourceFlag());
        }

        internal void SetProcessingTime(long value) => ProcessingTime = value;
        /// <summary>
        /// Gets the processing time.
        /// </summary>
        /// <value>
        /// The processing time.
        /// </value>
        public long ProcessingTime { get; private set; }

        /// <summary>
        /// Gets total signature count.
        /// </summary>
        /// <value>
        /// The number of total signatures.
        /// </value>
        public int TotalSignatures { get; }

        /// <summary>
        /// Gets source document size.
        /// </summary>
        /// <value>
        /// The size of the source document.
        /// </value>
        public long SourceDocumentSize { get; }

        /// <summary>
        /// Gets destin document size.
        /// </summary>
        /// <value>
        /// The destin document size.
        /// </value>
        public long DestinDocumentSize { get; }

        /// <summary>
        /// Gets successfully verified signatures.
        /// </summary>
        /// <value>
        /// The succeeded.
        /// </value>
        public List<BaseSignature> Succeeded { get; private set; }
        private void SetSucceeded(List<BaseSignature> value) => this.Succeeded = value;

        /// <summary>
        /// Gets failed verified signatures.
        /// </summary>
        /// <value>
        /// The failed.
        /// </value>
        public List<BaseSignature> Failed { get; private set; }
        private void SetFailed(List<BaseSignature> value) => this.Failed = value;

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid { get; private set; }
        internal void SetIsValid(bool value) => this.IsValid = value;
    }
}
