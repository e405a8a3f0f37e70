namespace GalnoRas.Parser
{
    /// <summary>
    /// Represents text data extraction modes
    /// </summary>
    public enum ExtractMode
    {
        /// <summary>
        /// Extract text data without position and formatting information
        /// </summary>
        Simple = 0,
        
        /// <summary>
        /// Extract text data with position and formatting information
        /// </summary>
        Standard = 1
    }
}
