/*
 * Reads and writes a table that maps integer codes to integer values. ReadFrom seeks to the
 * record's offset, skips leading fields, then expands each group of start, end and first value
 * into one map entry per code. WriteData writes every entry as its own single-code group, after a
 * length computed from the entry count.
 */
using System;

    internal sealed class IndexedRangeTable : EncodedBlock
    {
        /// <summary>
        /// The base constructor takes countGlassy before colorMapValue, which is the reverse of
        /// this parameter order.
        /// </summary>
        public IndexedRangeTable(int paramId, int strengthId, Deferred<int> colorMapValue, int countGlassy)
            : base(paramId, strengthId, countGlassy, colorMapValue)
        {
        }

        public static IndexedRangeTable ReadFrom(BinaryDataReader reader, CmapRecord printHist)
        {
            // Seeks the underlying stream to the offset from dqjf(); every read that follows
            // depends on starting there.
            reader.fkqg.Position = printHist.dqjf();

            // Two emrf reads and one emrc read are discarded. Only the next field and the group
            // count are kept.
            reader.emrf();
            reader.emrf();
            reader.emrc();
            int strength = reader.emrc();
            int flattenSystem = reader.emrc();
            var colorMap = new Deferred<int>();
            for (int launchCount = 0; launchCount < flattenSystem; launchCount++)
            {
                int openBrowsValue = reader.emrc();
                int openGuilds = reader.emrc();
                int specBlocks = reader.emrc();
                // A group is rejected when its start exceeds its end, or when its start or first
                // value is negative.
                if (openBrowsValue > openGuilds || (openBrowsValue < 0) || (specBlocks < 0))
                {
                    throw new InvalidOperationException(StringTable.cgza(1247144614));
                }
                // Consecutive codes get consecutive values. For example, group 65..67 with first
                // value 5 maps 65→5, 66→6 and 67→7. A later overlapping group overwrites earlier
                // entries.
                for (int currencyCode = openBrowsValue; currencyCode <= openGuilds; currencyCode++)
                {
                    colorMap[currencyCode] = specBlocks++;
                }
            }
            // This is set after all groups, so 65535 maps to 0 whatever a group assigned to it.
            colorMap[65535] = 0;
            return new IndexedRangeTable(printHist.dqjc(), printHist.dqjd(), colorMap, strength);
        }

        public override void WriteData(BinaryWriter2 d)
        {
            d.aonp(12);
            d.aonp(0);

            // The length field counts 16 plus 12 per entry; with 3 entries it is 52.
            d.aonn(16 + 12 * cfxb().afbu());
            d.aonn(cfxa());
            d.aonn(cfxb().afbu());

            for (int scrollPosition = 0; scrollPosition < cfxb().afbu(); scrollPosition++)
            {
                int key = cfxb().afbn(scrollPosition);
                int mValue = cfxb().afbm(scrollPosition);

                // The key is written as both start and end, so each entry becomes a one-code
                // group, and a range that was read in comes back as many groups.
                d.aonn(key);
                d.aonn(key);
                d.aonn(mValue);
            }
        }
    }
