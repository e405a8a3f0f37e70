/*
 * Describes the removal of one document from a shard as an immutable event payload: the internal
 * constructor passes the shard index and document key through private setters, and the read-only
 * properties return them unchanged.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
    /// <summary>
    /// Provides data to the <see cref="ISearchNetwork.DocumentDeleted"/> event.
    /// </summary>
    [ComVisible(false)]
    public class DocumentDeletedEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _shardIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _documentKey;

        /// <summary>
        /// No range check is made, so any int index, including a negative one, and a null or empty
        /// key are stored exactly as passed.
        /// </summary>
        internal DocumentDeletedEventArgs(int shardIndex, string documentKey)
        {
            setShardIndex(shardIndex);
            setDocumentKey(documentKey);
        }

        /// <summary>
        /// Gets index of shard service.
        /// </summary>
        public int ShardIndex
        {
            get
            {
                return _shardIndex;
            }
        }

        private void setShardIndex(int value)
        {
            _shardIndex = value;
        }

        /// <summary>
        /// Gets key of removed document.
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
