    /// <summary>
    /// Represents the trimmed table mapping CMAP subtable.
    /// </summary>
    internal sealed class CmapFormat6 : CharEncoder
    {
        /// <summary>
        /// The start character code.
        /// </summary>
        private ushort startCharCode;

        /// <summary>
        /// The size os glyph index array.
        /// </summary>
        private ushort entryCount;

        /// <summary>
        /// The glyph indeces.
        /// </summary>
        private ushort[] glyphIndexArray;

        public CmapFormat6(ContentWriterBase owner)
            : base(3, 1, owner)
        {
        }
        
        public CmapFormat6(ushort platformId, ushort encodingId, ContentWriterBase owner)
            : base(platformId, encodingId, owner)
        {

        }

        [AutoporterFlag(true)]
        internal override void VisitIq(FontReader iReader)
        {
            iReader.apez();

            iReader.apez();

            startCharCode = iReader.apez();

            entryCount = iReader.apez();

            glyphIndexArray = new ushort[entryCount];

            for (int i = 0; i < entryCount; i++)
            {
                glyphIndexArray[i] = iReader.apez();
            }

            base.VisitIq(iReader);
        }    
        
        /// <summary>
        /// Covers codes from startCharCode up to but excluding startCharCode + entryCount; with
        /// start 32 and 95 entries, 'A' (65) reads index 33, while 127 falls outside and returns 0.
        /// </summary>
        public override int MeasureChar(char character)
        {
            if (character < startCharCode || character >= startCharCode + entryCount)
            {
                return 0;
            }
            else
            {
                return glyphIndexArray[character - startCharCode];
            }
        }

        /// <summary>
        /// Walks every code in the covered range and skips those mapped to glyph 0. For each
        /// remaining code it fetches the glyph's metric pair from the table and adds a record, and
        /// records whose GetFirstValue is 0 are also passed to tuh.
        /// </summary>
        internal override CharMap CreateRecordHandler(LinearLookupTable table)
        {
            char character;            
            // The owner is cast through object to EntryTable, so an owner of another type throws
            // InvalidCastException here.
            CharMap glyphMap = new CharMap(((EntryTable)(object)GetOwner()).HasEntries());
            for (int code = startCharCode; code < startCharCode + entryCount; code++)
            {
                character = (char)code;
                int glyphIndex = MeasureChar(character);
                if (glyphIndex != 0)
                {
                    GlyphRecord glyphUnicodeMap;
                    IndexPair metrics = table.GetEntry(glyphIndex);
                    glyphUnicodeMap = new GlyphRecord(character, glyphIndex, metrics.unsignedPart, metrics.signedPart);

                    glyphMap.tug(glyphUnicodeMap);

                    if (glyphUnicodeMap.GetFirstValue() == 0)
                    {
                        glyphMap.tuh(glyphUnicodeMap);
                    }
                }
            }
            return glyphMap;
        }
    }
