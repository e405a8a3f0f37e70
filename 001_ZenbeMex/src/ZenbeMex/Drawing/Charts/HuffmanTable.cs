namespace ZenbeMex.Drawing.Charts {
    using System;

    /// <summary>
    /// Object that encapsulates the encoding of a Huffman table.
    /// </summary>
    internal sealed class HuffmanTable {
        private readonly int[] lengths;
        private readonly byte[] values;

        /// <summary>
        /// Initializes an instance of a Huffman table object.
        /// </summary>
        public HuffmanTable(int[] lengths, byte[] values) {

            // Do some basic sanity checks.
            if (VFt.hK<int>(lengths) || lengths.Length >= 32768) {
                // The lengths table must pass the VFt.hK check and hold fewer than 32768 entries.
                throw new ArgumentException("Invalid lengths table.",
                    nameof(lengths));
            }

            // A null values table is swapped for VFt.n, so GetValues never returns null from this
            // path.
            if (values == null)
                values = VFt.n;
            else if (values.Length > 255) {
                // At most 255 values are accepted, so a 256-entry table is rejected.
                throw new ArgumentException("Invalid values table.",
                    nameof(values));
            }

            // Both arrays are stored by reference, so later changes by the caller show through the
            // getters.
            this.lengths = lengths;
            this.values = values;
        }

        /// <summary>
        /// Gets the lengths table.
        /// </summary>
        public int[] GetLengths() {
            // The stored array is returned, not a copy.
            return this.lengths;
        }

        /// <summary>
        /// Gets the values table.
        /// </summary>
        public byte[] GetValues() {
            return this.values;
        }
    }
}
