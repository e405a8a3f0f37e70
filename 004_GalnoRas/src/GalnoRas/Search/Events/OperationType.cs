using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Events
{
    /// <summary>
    /// Specifies the possible types of an operation.
    /// </summary>
    [ComVisible(false)]
    public enum OperationType
    {
        /// <summary>
        /// Index initialization operation type.
        /// </summary>
        Indexing,

        /// <summary>
        /// Index updation operation type.
        /// </summary>
        Updating,

        /// <summary>
        /// Merging operation type.
        /// </summary>
        Merging,

        /// <summary>
        /// Optimization operation type.
        /// </summary>
        Optimizing,

        /// <summary>
        /// Index Deletion Operation Type.
        /// </summary>
        Deleting
    }
}
