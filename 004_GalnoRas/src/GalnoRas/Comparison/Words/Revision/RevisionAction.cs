namespace GalnoRas.Comparison.Words.Revision
{
    /// <summary>
    /// Specifies the directive to be applied to comparison item.
    /// </summary>
    public enum RevisionAction
    {
        /// <summary> 
        /// No Action defined. 
        /// </summary> 
        None,

        /// <summary> 
        /// Accept Action. 
        /// </summary> 
        Accept,

        /// <summary> 
        /// Reject Action. 
        /// </summary> 
        Reject,
    }
}
