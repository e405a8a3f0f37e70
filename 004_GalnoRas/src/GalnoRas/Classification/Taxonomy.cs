namespace GalnoRas.Classification
{
    /// <summary>
    /// Taxonomy is a set of classification categories
    /// </summary>
    public enum Taxonomy
    {
        /// <summary>
        /// Standard IAB v.2 taxonomy for websites and content categorization
        /// </summary>
        Iab2,

        /// <summary>
        /// Document classification (contracts, invoices, etc.)
        /// </summary>
        Documents,

        /// <summary>
        /// Sentiment analysis (positive or negative, 2 classes)
        /// </summary>
        Sentiment,

        /// <summary>
        /// Sentiment analysis (positive-neutral-negative, 3 classes)
        /// </summary>
        Sentiment3,
    }
}
