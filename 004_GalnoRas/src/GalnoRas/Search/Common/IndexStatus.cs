using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Specifies the index status.
    /// </summary>
    [ComVisible(false)]
    public enum IndexStatus
    {
        /// <summary>
        /// The index is up to date and ready for search operations.
        /// </summary>
        Ready,

        /// <summary>
        /// The index is corrupted and is not ready for regular search operations.
        /// </summary>
        Failed,

        /// <summary>
        /// The index is 'Indexing' state.
        /// </summary>
        Indexing,

        /// <summary>
        /// The index is 'Updating' state.
        /// </summary>
        Updating,

        /// <summary>
        /// The index is 'Merging' state.
        /// </summary>
        Merging,

        /// <summary>
        /// The index is 'Optimizing' state.
        /// </summary>
        Optimizing,

        /// <summary>
        /// The index is 'Deleting' state.
        /// </summary>
        Deleting,

        /// <summary>
        /// The index is 'Renaming' state.
        /// </summary>
        Renaming,

        /// <summary>
        /// The index is 'ChangingAttributes' state.
        /// </summary>
        ChangingAttributes,

        /// <summary>
        /// The index is 'CheckingSegments' state.
        /// </summary>
        CheckingSegments,

        /// <summary>
        /// The index is 'SavingTheIndex' state.
        /// </summary>
        SavingTheIndex
    }
}
