using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    #pragma warning disable 1591

    /// <summary>
    /// Incapsulates information about signing process
    /// extended version
    /// </summary>
    [ComVisible(false)]
    public class SignResult : IResult
    {
        #region  fields

        /// <summary>
        /// Set after construction through SetProcessingTime; stays 0 until then.
        /// </summary>
        private long processingTime;
        private readonly int totalSignatures;
        private readonly long sourceDocumentSize;
        private readonly long destinDocumentSize;
        private List<BaseSignature> succeeded;
        private List<BaseSignature> failed;
        private DocumentType documentType;

        #endregion

        #region  properties

        /// <summary>
        /// Sign process execution time
        /// </summary>
        public long ProcessingTime => processingTime;

        /// <summary>
        /// Provide information about total signature 
        /// </summary>
        public int TotalSignatures => totalSignatures;

        /// <summary>
        ///  Provide information about Source Document Size
        /// </summary>
        public long SourceDocumentSize => sourceDocumentSize;

        /// <summary>
        ///  Provide information about Destination Document Size 
        /// </summary>
        public long DestinDocumentSize => destinDocumentSize;

        /// <summary>
        ///  Provide information about successful signature 
        /// </summary>
        public List<BaseSignature> Succeeded => this.succeeded;

        /// <summary>
        ///  Provide information about failed signature 
        /// </summary>
        public List<BaseSignature> Failed => this.failed;

        #endregion

        #region  Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SignResult" /> class.
        /// </summary>
        /// <param name="context">The <see cref="SignedDocumentProcessor" /> Signing process context</param>
        /// <param name="documentType">The <see cref="DocumentType" /> Source document type </param>
        internal SignResult(SignedDocumentProcessor context, DocumentType documentType)
        {
            // Succeeded must be assigned before the loop below and the count at the end read it.
            SetSucceeded(context.GetBaseSignatures(true));
            SetFailed(context.GetBaseSignatures(false));
            SetDocumentType(documentType);
            // Only succeeded signatures get the document type; failed ones keep whatever they had.
            foreach (var signature in Succeeded)
            {
                signature.SetDocumentType(documentType);
            }
            this.sourceDocumentSize = context.GetProgressTracker().SourceStreamLength();
            this.destinDocumentSize = context.GetProgressTracker().DestinationStreamLength();
            // A zero length from the progress tracker falls back to the size the processed
            // document reports.
            if(DestinDocumentSize == 0)
                this.destinDocumentSize = context.GetDocument3().GetSize();

            // Counts succeeded signatures only, as they stand now; later AddSucceeded calls do not
            // change this value.
            this.totalSignatures = Succeeded.Count;
        }

        #endregion

        internal void SetProcessingTime(long processingTime)
        {
            this.processingTime = processingTime;
        }

        private void SetSucceeded(List<BaseSignature> signatures)
        {
            this.succeeded = signatures;
        }

        private void SetFailed(List<BaseSignature> signatures)
        {
            this.failed = signatures;
        }

        internal DocumentType GetDocumentType()
        {
            return this.documentType;
        }

        internal void SetDocumentType(DocumentType documentType)
        {
            this.documentType = documentType;
        }

        internal void AddSucceeded(BaseSignature signature) { this.Succeeded.Add(signature); }
        /// <summary>
        /// Only succeeded signatures receive the settings; the Failed list is left as it is.
        /// </summary>
        internal void ApplySettings(SignatureSettings settings)
        {
            foreach (var signature in Succeeded)
            {
                signature.SetSettings(settings);
            }
        }
    }

    #pragma warning restore 1591
}
