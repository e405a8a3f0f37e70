namespace GalnoRas.Classification
{
    /// <summary>
    /// Precision recall balance
    /// </summary>
    public enum PrecisionRecallBalance
    {
        /// <summary>
        /// Default, equal significance to false positives and false negatives.
        /// </summary>
        Default,

        /// <summary>
        /// Higher significance to false positives (optimistic model)
        /// </summary>
        Precision,

        /// <summary>
        /// Higher significance to false negatives (pessimistic model)
        /// </summary>
        Recall,
    }
}
