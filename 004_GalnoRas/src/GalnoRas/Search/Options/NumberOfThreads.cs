using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Specifies number of threads to be used for parallel operations.
    /// </summary>
    [ComVisible(false)]
    public enum NumberOfThreads
    {
        /// <summary>
        /// Threads are calculated automaticly.
        /// </summary>
        Default,

        /// <summary>
        /// One thread for operation.
        /// </summary>
        One,

        /// <summary>
        /// Two threads for operation.
        /// </summary>
        Two,

        /// <summary>
        /// Three threads for operation.
        /// </summary>
        Three,

        /// <summary>
        /// Four threads for operation.
        /// </summary>
        Four,

        /// <summary>
        /// Five threads for operation.
        /// </summary>
        Five,

        /// <summary>
        /// Six threads for operation.
        /// </summary>
        Six,

        /// <summary>
        /// Seven threads for operation.
        /// </summary>
        Seven,

        /// <summary>
        /// Eight threads for operation.
        /// </summary>
        Eight
    }
}
