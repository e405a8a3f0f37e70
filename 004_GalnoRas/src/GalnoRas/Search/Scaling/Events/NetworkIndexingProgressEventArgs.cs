/*
 * Carries a progress snapshot for one service on one node: processed and total document counts
 * plus a percentage derived from them. All five values are set once by the internal constructor
 * through private setters. The percentage is computed there rather than in its getter, so it stays
 * fixed after the payload is built.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
    /// <summary>
    /// Provides data to the <see cref="ISearchNetwork.NetworkIndexingProgress"/> event.
    /// </summary>
    [ComVisible(false)]
    public class NetworkIndexingProgressEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _nodeIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _serviceIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _processedDocuments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _totalDocuments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _progressPercentage;

        /// <summary>
        /// Counts are stored without validation, so a processed count larger than the total yields
        /// a percentage above 100.
        /// </summary>
        internal NetworkIndexingProgressEventArgs(int nodeIndex, int serviceIndex, int processedDocuments, int totalDocuments)
        {
            setNodeIndex(nodeIndex);
            setServiceIndex(serviceIndex);
            setProcessedDocuments(processedDocuments);
            setTotalDocuments(totalDocuments);
            // Multiplying by 100d first makes this a double division, so fractions survive: 3
            // processed of 8 gives 300.0 / 8 = 37.5, where int division would give 37. A total of
            // 0 throws no exception; a nonzero processed count gives an infinity and 0 gives NaN.
            setProgressPercentage(processedDocuments * 100d / totalDocuments);
        }

        /// <summary>
        /// Gets node index.
        /// </summary>
        public int NodeIndex
        {
            get
            {
                return _nodeIndex;
            }
        }

        private void setNodeIndex(int value)
        {
            _nodeIndex = value;
        }

        /// <summary>
        /// Gets service (indexer or shard) index.
        /// </summary>
        public int ServiceIndex
        {
            get
            {
                return _serviceIndex;
            }
        }

        private void setServiceIndex(int value)
        {
            _serviceIndex = value;
        }

        /// <summary>
        /// Gets indexed documents count.
        /// </summary>
        public int ProcessedDocuments
        {
            get
            {
                return _processedDocuments;
            }
        }

        private void setProcessedDocuments(int value)
        {
            _processedDocuments = value;
        }

        /// <summary>
        /// Gets all documents count.
        /// </summary>
        public int TotalDocuments
        {
            get
            {
                return _totalDocuments;
            }
        }

        private void setTotalDocuments(int value)
        {
            _totalDocuments = value;
        }

        /// <summary>
        /// Gets progress percentage.
        /// </summary>
        public double ProgressPercentage
        {
            // Returns the value fixed in the constructor; it is not recalculated from
            // ProcessedDocuments and TotalDocuments.
            get
            {
                return _progressPercentage;
            }
        }

        private void setProgressPercentage(double value)
        {
            _progressPercentage = value;
        }
    }
}
