/*
 * Holds one JPEG scan header and reads or writes it in byte form. The DC and AC table indices
 * share one packed byte, with DC in the high four bits and AC in the low four. The header also
 * holds the spectral selection range and the list of component ids. ReadScanHeader checks each
 * component id against the channels of the given PixelInfo and stores that component's table byte
 * on the matching channel, and WriteScanHeader reads those table bytes back from the channels.
 */
using SelneNo.CoreExceptions;

internal sealed class JpegScanHeader
{
        /// <summary>
        /// The high nibble is the DC table index and the low nibble is the AC table index. For
        /// example, DC 1 and AC 2 pack to 0x12.
        /// </summary>
        public byte packedTableIndices;
        public int[] componentIds;
        public byte spectralSelectionStart;
        /// <summary>
        /// Stays at 63 when the parameterless constructor is used.
        /// </summary>
        public byte spectralSelectionEnd = 63;
        private ComponentDecoders _quantizer;
        /// <summary>
        /// Ten slots, allocated with each instance and replaceable through SetPredictors.
        /// </summary>
        private int[] _predictors = new int[10];
        private int _dcPredictor;
        private int _acPredictor;
        private int _spectralEnd;

        public JpegScanHeader(byte spectralSelectionStart, byte spectralSelectionEnd, int dcTableIndex, int acTableIndex, int componentCount)
                : this(spectralSelectionStart, spectralSelectionEnd, dcTableIndex, acTableIndex, new int[componentCount])
        {
        }

        public JpegScanHeader(byte spectralSelectionStart, byte spectralSelectionEnd, int dcTableIndex, int acTableIndex, int[] componentIds)
        {
                // The packed byte starts at zero, so DC is ORed into the high nibble and AC then
                // fills the low nibble. DC 1 with AC 0 gives 0x10.
                SetDcTableIndex(dcTableIndex);
                SetAcTableIndex(acTableIndex);
                this.spectralSelectionStart = spectralSelectionStart;
                this.spectralSelectionEnd = spectralSelectionEnd;
                this.componentIds = componentIds;
        }

        public JpegScanHeader()
        {
        }

        public ComponentDecoders GetQuantizer()
        {
                return _quantizer;
        }

        public void SetQuantizer(ComponentDecoders value)
        {
                _quantizer = value;
        }

        public int GetDcTableIndex()
        {
                // Shifting right by four drops the AC nibble, so 0x12 gives 1.
                return (byte)(packedTableIndices >> 4);
        }

        public void SetDcTableIndex(int value)
        {
                // The old high nibble is not cleared first, so the result holds exactly the
                // requested index only while that nibble is zero beforehand, as it is right after
                // construction.
                packedTableIndices = (byte)(packedTableIndices | value << 4);
        }

        public int GetAcTableIndex()
        {
                // Masking with 15 keeps only the low nibble, so 0x12 gives 2.
                return (byte)(packedTableIndices & 15);
        }

        public void SetAcTableIndex(int value)
        {
                // Masking with 240 keeps the DC nibble and clears the old AC bits before the new
                // value is ORed in. 0x1F with value 2 gives 0x12.
                packedTableIndices = (byte)(packedTableIndices & 240 | value);
        }

        public int[] GetPredictors()
        {
                return _predictors;
        }

        public void SetPredictors(int[] value)
        {
                _predictors = value;
        }

        public int GetDcPredictor()
        {
                return _dcPredictor;
        }

        public void SetDcPredictor(int value)
        {
                _dcPredictor = value;
        }

        public int GetAcPredictor()
        {
                return _acPredictor;
        }

        public void SetAcPredictor(int value)
        {
                _acPredictor = value;
        }

        public int GetSpectralEnd()
        {
                return _spectralEnd;
        }

        public void SetSpectralEnd(int value)
        {
                _spectralEnd = value;
        }

        public static JpegScanHeader ReadScanHeader(JpegStreamReader reader, PixelInfo pixelInfo)
        {
                JpegScanHeader header = new JpegScanHeader();
                reader.SkipBytes(2);

                int componentCount;
                // The component count decides how many id and table byte pairs follow.
                reader.TryReadMarkerByte(out componentCount);
                header.componentIds = new int[componentCount];

                for (int i = 0; i < componentCount; i++)
                {
                        int componentId;
                        reader.TryReadMarkerByte(out componentId);

                        // Finds the channel whose ColorIndex equals the id. The first match wins,
                        // and its position is where the table byte is stored.
                        bool found = false;
                        int channelIndex = 0;
                        for (int j = 0; j < pixelInfo.GetChannels().Length; j++)
                        {
                                if (pixelInfo.GetChannels()[j].ColorIndex() == componentId)
                                {
                                        found = true;
                                        channelIndex = j;
                                        break;
                                }
                        }

                        // An id that matches no channel stops the whole read with a
                        // FrameworkException wrapping an ImageLoadException.
                        if (!found)
                        {
                                throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.GetString(1522710822)));
                        }

                        // The id itself is kept, not the position of the channel it matched.
                        header.componentIds[i] = componentId;

                        int tables;
                        reader.TryReadMarkerByte(out tables);
                        // The table byte for this component is kept on the channel, not on the
                        // header.
                        pixelInfo.GetChannels()[channelIndex].SetPackedPair((byte)tables);
                }

                int start;
                reader.TryReadMarkerByte(out start);
                int end;
                reader.TryReadMarkerByte(out end);
                int approximation;
                reader.TryReadMarkerByte(out approximation);

                header.spectralSelectionStart = (byte)start;
                header.spectralSelectionEnd = (byte)end;
                // The third trailing byte fills the packed byte, so after a read GetDcTableIndex
                // and GetAcTableIndex return its high and low nibbles.
                header.packedTableIndices = (byte)approximation;
                return header;
        }

        public static void WriteScanHeader(BigEndianWriter3 writer, PixelInfo pixelInfo, JpegScanHeader header)
        {
                writer.WriteByte(255);
                writer.WriteByte(218);
                // The length covers itself, the count byte, two bytes per component and the three
                // trailing bytes. Three components give 2 + 1 + 6 + 3 = 12, which equals 6 + 2 ×
                // 3.
                writer.WriteUInt16BigEndian((ushort)(6 + 2 * header.componentIds.Length));
                writer.WriteByte((byte)header.componentIds.Length);

                for (int i = 0; i < header.componentIds.Length; i++)
                {
                        // Each stored component id is used directly as an index into the channel
                        // array.
                        NibbleRecord channel = pixelInfo.GetChannels()[header.componentIds[i]];
                        // Rebuilds the table byte from the channel's two nibbles, with the high
                        // nibble first.
                        byte tables = (byte)(channel.HighNibble() << 4 | channel.LowNibble());
                        writer.WriteByte(channel.ColorIndex());
                        writer.WriteByte(tables);
                }

                // The three trailing bytes are written in the same order ReadScanHeader reads
                // them.
                writer.WriteByte(header.spectralSelectionStart);
                writer.WriteByte(header.spectralSelectionEnd);
                writer.WriteByte(header.packedTableIndices);
        }
}
