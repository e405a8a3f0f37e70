using System;

namespace GalnoRas.Comparison.Result
{
    /// <summary>
    /// Comparison action to resolve a unique change.
    /// </summary>
    public enum ComparisonAction
    {
        /// <summary> 
        /// No Action defined. 
        /// </summary> 
        None,

        /// <summary> 
        /// Accept comparison Action. 
        /// </summary> 
        Accept,

        /// <summary>
        /// Reject Comparison Action.
        /// </summary>
        Reject
    }
}
