/*
 * Holds one extracted document's extractor index and key as an immutable event payload: the
 * internal constructor is the only place values enter, passing each through a private setter, and
 * the two properties just return the stored fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
    /// <summary>
    /// Provides data to the <see cref="ISearchNetwork.DataExtracted"/> event.
    /// </summary>
    [ComVisible(false)]
    public class DataExtractedEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _extractorIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _documentKey;

        /// <summary>
        /// Only code in the same assembly can create instances; the key is stored as given, so a
        /// null or empty key comes back unchanged through DocumentKey.
        /// </summary>
        internal DataExtractedEventArgs(int extractorIndex, string documentKey)
        {
            setExtractorIndex(extractorIndex);
            setDocumentKey(documentKey);
        }

        /// <summary>
        /// Gets index of extractor service.
        /// </summary>
        public int ExtractorIndex
        {
            get
            {
                return _extractorIndex;
            }
        }

        private void setExtractorIndex(int value)
        {
            _extractorIndex = value;
        }

        /// <summary>
        /// Gets key of an extracted document.
        /// </summary>
        public string DocumentKey
        {
            get
            {
                return _documentKey;
            }
        }

        private void setDocumentKey(string value)
        {
            _documentKey = value;
        }
    }
}
