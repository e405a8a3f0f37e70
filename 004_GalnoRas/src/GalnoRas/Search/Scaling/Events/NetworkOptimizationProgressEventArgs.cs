/*
 * Carries an optimization progress snapshot for one service on one node: processed and total
 * segment counts plus a percentage derived from them. All five values are set once by the internal
 * constructor through private setters. The percentage is computed there rather than in its getter,
 * so it stays fixed after the payload is built.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
    /// <summary>
    /// Provides data to the <see cref="ISearchNetwork.NetworkOptimizationProgress"/> event.
    /// </summary>
    [ComVisible(false)]
    public class NetworkOptimizationProgressEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _nodeIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _serviceIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _processedSegments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _totalSegments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _progressPercentage;

        /// <summary>
        /// Counts are stored without validation, so more processed segments than total segments
        /// yields a percentage above 100.
        /// </summary>
        internal NetworkOptimizationProgressEventArgs(int nodeIndex, int serviceIndex, int processedSegments, int totalSegments)
        {
            setNodeIndex(nodeIndex);
            setServiceIndex(serviceIndex);
            setProcessedSegments(processedSegments);
            setTotalSegments(totalSegments);
            // Multiplying by 100d first makes this a double division, so fractions survive: 5 of
            // 12 segments gives 500.0 / 12 ≈ 41.67, where int division would give 41. A total of 0
            // throws no exception; a nonzero processed count gives an infinity and 0 gives NaN.
            setProgressPercentage(processedSegments * 100d / totalSegments);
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
        /// Gets optimized segments count.
        /// </summary>
        public int ProcessedSegments
        {
            get
            {
                return _processedSegments;
            }
        }

        private void setProcessedSegments(int value)
        {
            _processedSegments = value;
        }

        /// <summary>
        /// Gets all segments count.
        /// </summary>
        public int TotalSegments
        {
            get
            {
                return _totalSegments;
            }
        }

        private void setTotalSegments(int value)
        {
            _totalSegments = value;
        }

        /// <summary>
        /// Gets optimization progress percentage.
        /// </summary>
        public double ProgressPercentage
        {
            // Returns the value fixed in the constructor; it is not recalculated from
            // ProcessedSegments and TotalSegments.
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
