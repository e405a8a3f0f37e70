/*
 * Holds the signatures produced by a search and exposes them as an enumerable sequence or filtered
 * by type. AddSignature fills the list and FilterSignatures prunes it. Initialize then fixes the
 * total and the source size, and points Succeeded at the current list. An optional SignatureInfo
 * summarizer drives CalculateTotal.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents search result.
    /// </summary>
    [ComVisible(false)]
    public class SearchResult : IEnumerable<BaseSignature>, System.Collections.IEnumerable, IResult
    {
        private SignatureInfo summarizer;

        #region Public properties

        /// <summary>
        ///  Gets signatures processing time.
        /// </summary>
        public long ProcessingTime { get; private set; }

        /// <summary>
        ///  Gets total signatures number.
        /// </summary>
        public int TotalSignatures { get; private set; }

        /// <summary>
        ///  Gets source document size.
        /// </summary>
        public long SourceDocumentSize { get; private set; }

        /// <summary>
        ///  Gets destination source document size.
        /// </summary>
        public long DestinDocumentSize { get; private set; }

        /// <summary>
        /// Gets succeeded signatures list.
        /// </summary>
        public List<BaseSignature> Succeeded { get; private set; }

        /// <summary>
        /// Gets failed signatures list.
        /// </summary>
        public List<BaseSignature> Failed { get; private set; }

        /// <summary>
        /// Gets signatures list.
        /// </summary>
        public List<BaseSignature> Signatures { get; private set; }

        #endregion

        #region Public methods

        internal SearchResult()
        {
            this.Signatures = new List<BaseSignature>();
            this.Succeeded = new List<BaseSignature>();
            this.Failed = new List<BaseSignature>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<BaseSignature> GetEnumerator()
        {
            // The struct enumerator of List is boxed into the interface, and enumeration follows
            // insertion order.
            return (IEnumerator<BaseSignature>)this.Signatures.GetEnumerator();
        }

        /// <summary>
        /// Signatures that are not of type T are skipped, and order is preserved. An empty list is
        /// returned when none match.
        /// </summary>
        public List<T> ToList<T>() where T: BaseSignature
        {
            var list = new List<T>();
            foreach (var signature in this.Signatures)
            {
                T convertedSignature = signature as T;
                if (convertedSignature != null)
                {
                    list.Add(convertedSignature);
                }
            }

            return list;
        }

        #endregion

        #region Internal methods

        internal void SetProcessingTime(long processingTime)
        {
            this.ProcessingTime = processingTime;
        }

        internal void AddSignature(BaseSignature signature)
        {
            this.Signatures.Add(signature);
        }

        internal void ApplySettings(SignatureSettings settings)
        {
            foreach (var signature in this.Signatures)
            {
                signature.SetSettings(settings);
            }
        }

        internal SignatureInfo GetSummarizer()
        {
            return summarizer;
        }

        internal void SetSummarizer(SignatureInfo value)
        {
            summarizer = value;
        }

        /// <summary>
        /// When no summarizer is set, the total is 0.
        /// </summary>
        internal int CalculateTotal()
        {
            int matches = 0;
            if (GetSummarizer() != null)
                matches = GetSummarizer().CalculateMatches(Signatures);
            
            return matches;
        }

        /// <summary>
        /// A signature is dropped only when both IsFiltered and ShouldSkipExternal are true.
        /// Signatures is replaced with a new list, so any earlier reference to the old list, such
        /// as Succeeded, keeps the old contents.
        /// </summary>
        internal void FilterSignatures()
        {
            List<BaseSignature> source = Signatures;
            List<BaseSignature> result = new List<BaseSignature>();
            Signatures = result;
            foreach(BaseSignature signature in source)
            {
                if (signature.IsFiltered() && signature.ShouldSkipExternal())
                    continue;
                Signatures.Add(signature);
            }
        }

        /// <summary>
        /// TotalSignatures captures the count at this moment. Succeeded shares the same list
        /// instance as Signatures, so signatures added later also show up there. Failed starts
        /// empty, and the destination size is reset to 0.
        /// </summary>
        internal void Initialize(SearchResultWalker walker, DocumentType docType)
        {
            TotalSignatures = Signatures.Count;
            SourceDocumentSize = walker.GetProgressTracker().GetDocumentSize();
            DestinDocumentSize = 0;
            Succeeded = Signatures;
            Failed = new List<BaseSignature>();
        }

        #endregion
    }
}
