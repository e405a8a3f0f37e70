internal sealed partial class PngFilteringLoader {
    /// <summary>
    /// Pairs a filtered row with its score: the sum of the bytes after the filter-type byte, where
    /// lower is better.
    /// </summary>
    private struct FilterCandidate {
        internal byte[] data;

        internal int score;

        internal void Assign(byte[] buffer) {
            this.data = buffer;
            this.score = ComputeScore(buffer);
        }

        /// <summary>
        /// Ties keep this buffer. Otherwise this takes the other's buffer and score and hands back
        /// its own, so the caller can return the loser.
        /// </summary>
        internal void KeepBetter(ref FilterCandidate other) {
            if (this.score <= other.score) {
                return;
            }

            var previousData = this.data;
            this.data = other.data;
            this.score = other.score;
            other.data = previousData;
        }

        private static int ComputeScore(byte[] buffer) {
            int sum = 0;
            int i;
            for (i = 1; i < buffer.Length; ++i) {
                sum += buffer[i];
            }

            return sum;
        }
    }
}
