using System;

namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Defines the detalization level of comparison. 
    /// </summary>
    public enum DetalisationLevel
    {
        /// <summary>
        /// Low level of detalization.
        /// </summary>
        Low,

        /// <summary>
        /// Middle level of detalization.
        /// </summary>
        Middle,

        /// <summary>
        /// High level of detalization.
        /// </summary>
        High
    }
}
