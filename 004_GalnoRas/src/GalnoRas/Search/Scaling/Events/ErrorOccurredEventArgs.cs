using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
    /// <summary>
    /// Provides data to the <see cref="ISearchNetwork.ErrorOccurred"/> event.
    /// </summary>
    [ComVisible(false)]
    public class ErrorOccurredEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _nodeIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _serviceIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _message;

        /// <summary>
        /// The constructor is internal and the setters are private, so all three values stay as
        /// they were when the error was reported.
        /// </summary>
        internal ErrorOccurredEventArgs(int nodeIndex, int serviceIndex, string message)
        {
            setNodeIndex(nodeIndex);
            // The service index counts within the node, so it only identifies a service together
            // with NodeIndex.
            setServiceIndex(serviceIndex);
            setMessage(message);
        }

        /// <summary>
        /// Gets index of node where error occurred.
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
        /// Gets index of service (within the node) where error occurred.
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
        /// Gets description of this error.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// The message is stored as given; it may be null or empty.
        /// </summary>
        private void setMessage(string value)
        {
            _message = value;
        }
    }
}
