namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Stamp signature options for Words documents
    /// </summary>
    public class WordsStampSignOptions : StampSignOptions
    {
        /// <summary>
        /// Adds no settings of its own; everything comes from StampSignOptions.
        /// </summary>
        public WordsStampSignOptions()
        {
        }
    }
}
