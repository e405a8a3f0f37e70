    /// <summary>
    /// Reads a fixed-layout header from an EndianBinaryReader into fields, consuming 54 bytes when
    /// both checks pass. Version and Magic must each equal one expected constant, or the
    /// constructor throws NotSupportedException and leaves the reader just past the field that
    /// failed. GetFlags later derives a FontStyle3 from Attributes.
    /// </summary>
    internal sealed class BitmapHeader7
    {
        internal uint Version;

        internal uint Offset1;

        internal uint Offset2;

        internal uint Magic;

        internal ushort Flags1;

        internal ushort Flags2;

        internal short ShortA;

        internal short ShortB;

        internal short ShortC;

        internal short ShortD;

        internal ushort Attributes;

        internal ushort Mode;

        internal short ShortE;

        internal short ShortF;

        internal short ShortG;

        internal BitmapHeader7(EndianBinaryReader reader)
        {
            Version = reader.ReadUInt32();
            if (Version != 65536)
            {
                throw (new System.NotSupportedException(ResourceStrings2.GetString(-923522167)));
            }

            Offset1 = reader.ReadUInt32();
            Offset2 = reader.ReadUInt32();
            Magic = reader.ReadUInt32();
            if (Magic != 1594834165)
            {
                throw (new System.NotSupportedException(ResourceStrings2.GetString(-923522188)));
            }

            Flags1 = reader.ReadUInt16();
            Flags2 = reader.ReadUInt16();
            // Four int32 values (16 bytes) are read and dropped so that ShortA and the later
            // fields come from the right offsets.
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            ShortA = reader.ReadInt16();
            ShortB = reader.ReadInt16();
            ShortC = reader.ReadInt16();
            ShortD = reader.ReadInt16();
            Attributes = reader.ReadUInt16();
            Mode = reader.ReadUInt16();
            ShortE = reader.ReadInt16();
            ShortF = reader.ReadInt16();
            ShortG = reader.ReadInt16();
        }

        internal FontStyle3 GetFlags()
        {
            // Keeps bits 0 to 2 of Attributes at their own values and ignores higher bits; for
            // example Attributes 11 (bits 0, 1 and 3 set) gives 1 | 2 = 3.
            return (FontStyle3)(((Attributes & 1) != 0 ? 1 : 0) | ((Attributes & 2) != 0 ? 2 : 0) | ((Attributes & 4) != 0 ? 4 : 0));
        }
    }
