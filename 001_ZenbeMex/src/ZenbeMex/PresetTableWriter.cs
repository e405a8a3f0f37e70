namespace ZenbeMex
{
    /// <summary>
    /// Writes a fixed table: a tag, the table length, a version and a list of byte entries.
    /// </summary>
    internal sealed class PresetTableWriter : TableWriter
    {
        /// <summary>
        /// Eight groups of four bytes, 32 bytes in all. With the three 4-byte header words that
        /// makes the 44 written as the length.
        /// </summary>
        private static readonly int[] Entries =
        {
            1, 1, 1, 0,
            2, 1, 2, 0,
            3, 1, 4, 0,
            4, 1, 8, 0,
            21, 1, 16, 0,
            22, 1, 32, 0,
            23, 1, 64, 0,
            0, 0, 0, 1
        };

        public PresetTableWriter()
        {
        }

        internal override void Write()
        {
            // The header is three 4-byte words: tag, total length and version, in that order.
            GetStream().WriteUInt32(0x54414758u);
            GetStream().WriteUInt32(44u);
            GetStream().WriteUInt32(1u);

            foreach (int entry in Entries)
                GetStream().WriteByte(entry);
        }
    }
}
