using GalnoRas.Signature.Internal.Results;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Update operation result.
    /// </summary>
    [ComVisible(false)]
    public class UpdateResult : IResult
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the UpdateResult class.
        /// </summary>
        internal UpdateResult()
        {
            // Sizes and time start at zero, and the lists start empty, so TotalSignatures is 0
            // rather than failing.
            this.ProcessingTime = 0;
            this.SourceDocumentSize = 0;
            this.DestinDocumentSize = 0;
            this.SetSucceeded(new List<BaseSignature>());
            this.SetFailed(new List<BaseSignature>());
        }

        /// <summary>
        /// Initializes a new instance of the UpdateResult class.
        /// </summary>
        internal UpdateResult(SignatureOperation2 operation)
        {
            // All three values are read from the progress tracker when this object is built. Later
            // tracker changes are not reflected.
            this.ProcessingTime = operation.GetProgressTracker().GetProcessingTime();
            this.SourceDocumentSize = operation.GetProgressTracker().GetSourceDocumentSize();
            this.DestinDocumentSize = operation.GetProgressTracker().GetDestinDocumentSize();
            this.SetSucceeded(new List<BaseSignature>());
            this.SetFailed(new List<BaseSignature>());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the processing time (milliseconds).
        /// </summary>    
        public long ProcessingTime { get; private set; }

        /// <summary>
        /// Gets total count signatures.
        /// </summary>
        public int TotalSignatures
        {
            get
            {
                // Counted on every read, so items added to Succeeded or Failed after construction
                // are included. A null list counts as 0.
                return (this.Succeeded?.Count ?? 0) + (this.Failed?.Count ?? 0);
            }
        }

        /// <summary>
        /// Gets source document size.
        /// </summary>    
        /// <value>
        /// The size of the source document.
        /// </value>
        public long SourceDocumentSize { get; private set; }

        /// <summary>
        /// Gets destin document size.
        /// </summary>    
        /// <value>
        /// The destin document size.
        /// </value>
        public long DestinDocumentSize { get; private set; }

        /// <summary>
        /// Gets successfully updated signatures.
        /// </summary>
        public List<BaseSignature> Succeeded { get; private set; }
        /// <summary>
        /// The lists are exposed directly, and callers fill them after construction.
        /// </summary>
        private void SetSucceeded(List<BaseSignature> value) => Succeeded = value;

        /// <summary>
        /// Gets signatures that failed to update.
        /// </summary>
        public List<BaseSignature> Failed { get; private set; }
        private void SetFailed(List<BaseSignature> value) => Failed = value;

        #endregion
    }
}
