namespace GalnoRas.Search.Options
{
    using System.IO;

    /// <summary>
    /// Represents similarity level for fuzzy search.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SimilarityLevel : FuzzyAlgorithm
    {
        /// <summary>
        /// Stored unclamped. GetSimilarityLevel returns it as given, and only GetMaxMistakeCount
        /// clamps it.
        /// </summary>
        private readonly double value;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimilarityLevel"/> class.
        /// </summary>
        /// <param name="value">A similarity level value.</param>
        public SimilarityLevel(double value)
        {
            this.value = value;
        }

        internal SimilarityLevel(System.IO.Stream stream)
        {
            // Reads only the double, not the type tag that Write puts first. The caller must
            // consume that tag before calling this constructor.
            this.value = BinarySerializer.ReadDouble(stream);
        }

        internal double GetRawValue()
        {
            return this.value;
        }

        /// <summary>
        /// Gets the similarity level for terms with given length.
        /// </summary>
        /// <remarks>
        /// Default implementation returns constant value.
        /// </remarks>
        /// <param name="termLength">A length of term.</param>
        /// <returns>The similarity level for a term or for number of terms.</returns>
        public override double GetSimilarityLevel(int termLength)
        {
            return this.value;
        }

        /// <summary>
        /// Gets the maximum mistake count for term with given length.
        /// The maximum mistake count is limited by similarity level value so that terms with length 10 may contain up to 6 mistakes in case similarity level value is 0.4.
        /// </summary>
        /// <remarks>
        /// Default implementation returns value rounded by floor function. If similarity level value is less than zero then term length is returned.
        /// If similarity level value is greater than one then zero is returned.
        /// </remarks>
        /// <param name="termLength">A length of term.</param>
        /// <returns>The maximum count of mistakes.</returns>
        public override int GetMaxMistakeCount(int termLength)
        {
            var similarityLevelValue = this.value;
            // Clamps to the range 0 to 1. Below 0 every character may be a mistake, and above 1
            // none may.
            if (similarityLevelValue < 0)
                similarityLevelValue = 0;
            else if (similarityLevelValue > 1)
                similarityLevelValue = 1;
            // The cast truncates. For example, a level of 0.5 with a term length of 7 gives 3.5,
            // which becomes 3 mistakes.
            return (int)((1 - similarityLevelValue) * termLength);
        }

        internal override ComparisonSetting GetFuzzyAlgorithmType()
        {
            return ComparisonSetting.SimilarityLevel;
        }

        internal override void Write(System.IO.Stream stream)
        {
            // The algorithm type tag comes first, so a reader can choose which subclass to build
            // before reading the value.
            BinarySerializer.WriteVarInt((int)this.GetFuzzyAlgorithmType(), stream);
            BinarySerializer.Write(this.value, stream);
        }
    }
}
