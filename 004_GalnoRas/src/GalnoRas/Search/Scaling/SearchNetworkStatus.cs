using System.Runtime.InteropServices;
using GalnoRas.Search.Scaling.API;
using GalnoRas.Search.Scaling.Configuring;

namespace GalnoRas.Search.Scaling
{
    /// <summary>
    /// Specifies the search network status.
    /// </summary>
    [ComVisible(false)]
    public enum SearchNetworkStatus
    {
        /// <summary>
        /// Search network is up to date and hosts are ready for search operations.
        /// </summary>
        Ready,

        /// <summary>
        /// Search network is in configuring state.
        /// </summary>
        Configuring,

        /// <summary>
        /// Search network is in indexing state.
        /// </summary>
        Indexing,

        /// <summary>
        /// Search network is in optimizing state.
        /// </summary>
        Optimizing,

        /// <summary>
        /// Search network is in deleting state.
        /// </summary>
        Deleting,

        /// <summary>
        /// Search network is in changing attributes state.
        /// </summary>
        ChangingAttributes,

        /// <summary>
        /// Search network is in synchronizing state.
        /// </summary>
        Synchronizing
    }
}
