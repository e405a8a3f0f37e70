namespace GalnoRas.Search.Options
{
    using System.IO;

    /// <summary>
    /// Represents options of the spelling corrector.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SpellingCorrectorOptions
    {
        private bool enabled;

        private int maxMistakeCount;

        private bool onlyBestResults;

        private byte onlyBestResultsRange;

        private bool considerTranspositions;

        internal SpellingCorrectorOptions()
        {
            // By default the corrector is off, allows 2 mistakes, returns all results with a range
            // of 0, and considers transpositions.
            this.Enabled = false;
            this.MaxMistakeCount = 2;
            this.OnlyBestResults = false;
            this.OnlyBestResultsRange = 0;
            this.ConsiderTranspositions = true;
        }

        /// <summary>
        /// The read order must match WriteTo. MaxMistakeCount is stored as given, and clamping
        /// happens only in GetClampedMistakeCount.
        /// </summary>
        internal SpellingCorrectorOptions(System.IO.Stream stream)
        {
            this.Enabled = BinarySerializer.ReadBool(stream);
            this.MaxMistakeCount = BinarySerializer.ReadVarInt(stream);
            this.OnlyBestResults = BinarySerializer.ReadBool(stream);
            // The range is a single byte, so its values are limited to 0 through 255 both in
            // memory and in the stream.
            this.OnlyBestResultsRange = BinarySerializer.ReadByte(stream);
            this.ConsiderTranspositions = BinarySerializer.ReadBool(stream);
        }

        /// <summary>
        /// Gets or sets a value indicating whether spelling corrector is turned on.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters in a term to be changed.
        /// </summary>
        public int MaxMistakeCount
        {
            get { return this.maxMistakeCount; }
            set { this.maxMistakeCount = value; }
        }

        /// <summary>
        /// Limits the result to the range 0 to 10. For example, 25 gives 10 and -3 gives 0. The
        /// stored MaxMistakeCount itself is left unchanged.
        /// </summary>
        internal byte GetClampedMistakeCount()
        {
            var maxMistakeCount = this.MaxMistakeCount > 10 ? 10 : this.MaxMistakeCount;
            byte result;
            if (maxMistakeCount < 0)
                result = 0;
            else if (maxMistakeCount > 255)
                result = 255;
            else
                result = (byte)maxMistakeCount;
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether only best results should be returned.
        /// </summary>
        public bool OnlyBestResults
        {
            get { return this.onlyBestResults; }
            set { this.onlyBestResults = value; }
        }

        /// <summary>
        /// Gets or sets the best results range.
        /// </summary>
        public byte OnlyBestResultsRange
        {
            get { return this.onlyBestResultsRange; }
            set { this.onlyBestResultsRange = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether transpositions of each two adjacent characters should be taken into account.
        /// </summary>
        public bool ConsiderTranspositions
        {
            get { return this.considerTranspositions; }
            set { this.considerTranspositions = value; }
        }

        internal void WriteTo(System.IO.Stream stream)
        {
            BinarySerializer.Write(this.Enabled, stream);
            BinarySerializer.WriteVarInt(this.MaxMistakeCount, stream);
            BinarySerializer.Write(this.OnlyBestResults, stream);
            BinarySerializer.Write(this.OnlyBestResultsRange, stream);
            BinarySerializer.Write(this.ConsiderTranspositions, stream);
        }
    }
}
