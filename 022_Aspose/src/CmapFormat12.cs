/*
 * Keeps a character map as groups, each mapping an inclusive range of character codes onto
 * consecutive glyph ids. Groups come either from ReadBody, which parses them from a big-endian
 * reader, or from BuildGroups, which compresses a sorted code-to-glyph map. Serialize writes the
 * same groups back with a length patched in afterwards, and GetGlyphId relies on the groups being
 * in ascending code order.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
    /// Represents the format 12 cmap subtable.
    /// </summary>
    internal sealed class CmapFormat12 : CharacterMap
    {
        /// <summary>
        /// The sequental group array.
        /// </summary>
        private SequentialGroup[] sequentialGroupArray;
        /// <summary>
        /// The language of the subtable.
        /// </summary>
        private uint language;

        internal CmapFormat12(ushort platformId, ushort encodingId, ResourceBlockStore store)
            : base(platformId, encodingId, store)
        {
        }

        internal CmapFormat12(CmapSource source)
            : base(source.arzr(), source.wdj(), source.wdi())
        {
            BuildGroups(source);
        }

        /// <summary>
        /// Reads one 32-bit value that is discarded, then the language and the group count, then
        /// three 32-bit values per group, and only afterwards passes the reader to the base class.
        /// </summary>
        internal override void ReadBody(BigEndianReader2 iReader)
        {
            iReader.ReadUInt32();
            language = iReader.ReadUInt32();
            uint numGroups = iReader.ReadUInt32(); //nGroups

            List<SequentialGroup> groups = new List<SequentialGroup>();
            for (uint i = 0; i < numGroups; i++)
            {
                SequentialGroup group = new SequentialGroup();
                group.startCharCode = iReader.ReadUInt32();
                group.endCharCode = iReader.ReadUInt32();
                group.startGlyphIndex = iReader.ReadUInt32();
                groups.Add(group);
            }
            sequentialGroupArray = groups.ToArray();

            base.ReadBody(iReader);
        }

        /// <summary>
        /// The output is format and reserved (16 bits each), a 32-bit length, the language, the
        /// group count and 12 bytes per group, so two groups give 16 + 24 = 40 bytes.
        /// </summary>
        internal override void Serialize(out byte[] buff, out uint bufLength)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BigEndianWriter dataStreamContainer = new BigEndianWriter(ms, true))
                {
                    dataStreamContainer.yhe((ushort)12); // format
                    dataStreamContainer.yhe((ushort)0); // reserved
                    //We don't know the length of the table yet, so reserve space
                    dataStreamContainer.yhf(0u);
                    dataStreamContainer.yhf(language);
                    dataStreamContainer.yhf((uint)sequentialGroupArray.Length); //nGroups

                    for (int i = 0; i < sequentialGroupArray.Length; i++)
                    {
                        dataStreamContainer.yhf(sequentialGroupArray[i].startCharCode);
                        dataStreamContainer.yhf(sequentialGroupArray[i].endCharCode);
                        dataStreamContainer.yhf(sequentialGroupArray[i].startGlyphIndex);
                    }

                    // Get position counts
                    bufLength = (uint)ms.Position;

                    // Fill length place holder
                    dataStreamContainer.yhe(4L);
                    // The byte count taken from the stream position replaces the zero placeholder
                    // at offset 4, so the length covers the whole subtable including its header.
                    dataStreamContainer.yhf(bufLength);
                }

                ms.Close();
                buff = ms.ToArray();
            }
        }    

        /// <summary>
        /// Scans the groups in order and returns startGlyphIndex plus the offset into the matching
        /// range: for a group 0x41..0x5A starting at glyph 36, code 0x43 gives 38. Returns 0 when
        /// no group covers the code.
        /// </summary>
        public override uint GetGlyphId(uint charCode)
        {
            for (int i = 0; i < sequentialGroupArray.Length; i++)
            {
                if (charCode >= sequentialGroupArray[i].startCharCode && charCode <= sequentialGroupArray[i].endCharCode)
                {
                    return sequentialGroupArray[i].startGlyphIndex + charCode - sequentialGroupArray[i].startCharCode;
                }
                else
                {
                    // Once a group starts above the code, later groups in ascending order cannot
                    // contain it, so the scan stops early.
                    if (charCode < sequentialGroupArray[i].endCharCode && charCode < sequentialGroupArray[i].startCharCode)
                    {
                        break;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The list length is the sum of all range sizes.
        /// </summary>
        public override List<uint> GetAllCharCodes()
        {
            List<uint> listglyphIndeces = new List<uint>();
            int iSeg;
            for (iSeg = 0; iSeg < sequentialGroupArray.Length; iSeg++)
            {
                SequentialGroup _seqGroup = sequentialGroupArray[iSeg];
                uint sc = _seqGroup.startCharCode;
                uint end = _seqGroup.endCharCode;
                for (uint j = sc; j <= end; j++)
                {
                    listglyphIndeces.Add(j);
                }
            }
            return listglyphIndeces;
        }

        /// <summary>
        /// Builds the groups of consecutive character codes mapped to consecutive glyphs.
        /// </summary>
        private void BuildGroups(CmapSource source)
        {
            language = 0u;
            SequentialGroup group;
            // SortedList enumerates keys in ascending order, which yields groups sorted by start
            // code as GetGlyphId expects.
            SortedList<uint, uint> map = source.acsz();
            List<SequentialGroup> groups = new List<SequentialGroup>();
            bool startGroup = true;
            group = new SequentialGroup();
            foreach (uint charCode in map.Keys)
            {
                if (startGroup)
                {
                    startGroup = false;
                    groups.Add(new SequentialGroup());
                    // SequentialGroup is a class, so edits through group change the instance
                    // already stored in the list.
                    group = groups[groups.Count - 1];
                    group.startCharCode = charCode;
                    group.startGlyphIndex = map[charCode];
                }
                uint nextGlyph = group.startGlyphIndex + (charCode - group.startCharCode) + 1u;
                // A group ends when the next code is absent or maps to a glyph other than the next
                // one. For 65→10, 66→11, 67→20, the result is 65..66 from glyph 10 and 67..67 from
                // glyph 20.
                if (!map.ContainsKey(charCode + 1u) || map[charCode + 1u] != nextGlyph)
                {
                    group.endCharCode = charCode;
                    startGroup = true;
                }
            }
            sequentialGroupArray = groups.ToArray();
        }

        /// <summary>
        /// The class to hold group information.
        /// </summary>
        private sealed class SequentialGroup
        {
            public uint startCharCode;
            public uint endCharCode;
            /// <summary>
            /// The glyph index corresponding to the startCharCode
            /// </summary>
            public uint startGlyphIndex;
        }
    }
