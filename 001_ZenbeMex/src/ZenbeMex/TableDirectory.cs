namespace ZenbeMex
{
    internal sealed class TableDirectory
    {
        private int m_tableOffset;

        internal TableDirectory(RecordReader5 b)
        {
            // The header must be read before the entries because it leaves the stream at the start
            // of the second block.
            ReadHeader(b);
            ReadEntries(b);
        }

        // Gets the value read from the header block.
        internal int TableOffset()
        {
            return m_tableOffset;
        }

        private void SetTableOffset(int flags)
        {
            m_tableOffset = flags;
        }

        private int m_tableLength;

        // Gets the value read from the entries block.
        internal int TableLength()
        {
            return m_tableLength;
        }

        private void SetTableLength(int textEncoding)
        {
            m_tableLength = textEncoding;
        }

        private RenderingFlags[] m_entries;

        // Gets an array of entries
        internal RenderingFlags[] Entries()
        {
            return m_entries;
        }

        private void SetEntries(RenderingFlags[] textChars)
        {
            m_entries = textChars;
        }

        /// <summary>
        /// Extracts the data contained
        /// in the header block.
        /// </summary>
        private void ReadHeader(RecordReader5 dataStream)
        {
            // Throws-or-checks a fixed block tag before reading; the header size follows it.
            dataStream.ExpectValue(1229866072u); // skip the block tag

            // get the size of data
            uint dataSize = dataStream.ReadUInt32();

            // Read flags.
            dataStream.SkipBytes(16);
            SetTableOffset(dataStream.ReadPositiveInt());

            // go to the start of next data block
            dataStream.SkipBytes(28);
            // The stream is repositioned to the header's size value, treated as an absolute
            // position, so the skipped bytes before it do not matter.
            dataStream.BaseStream.Position = dataSize;
        }

        /// <summary>
        /// Extracts the entries contained in the
        /// second block.
        /// </summary>
        private void ReadEntries(RecordReader5 dataStream)
        {
            dataStream.ExpectValue(1413564248u); // skip the block tag

            // The entry block size includes twelve bytes of its own header.
            int dataSize = dataStream.ReadPositiveInt();

            axofValue(dataStream);

            // Each entry takes four bytes; a size of 52 gives (52 - 12) / 4 = 10 entries, and a
            // size below 12 makes the count negative and the array allocation throw.
            int numTextChars = (dataSize - 12)/4;
            SetEntries(new RenderingFlags[numTextChars]);

            // Get all entries.
            for (int i = 0; i < numTextChars; i++)
            {
                var textChar = new RenderingFlags(dataStream);
                Entries()[i] = textChar;
            }
        }

        private void axofValue(RecordReader5 dataStream)
        {
            SetTableLength(dataStream.ReadPositiveInt());
        }
    }
}
