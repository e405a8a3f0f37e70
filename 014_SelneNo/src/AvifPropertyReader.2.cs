/*
 * Decodes one property record from a bit stream. ReadProperty reads a LEB128 type code and hands
 * off to one sub-reader, whose result is stored in the matching field of a single RenderContext.
 * The sub-readers pull fixed-width fields from ccta in a strict order, and flags and counts read
 * earlier decide which later fields exist and how many bits they take. The context is created once
 * per reader and returned by every call. Fields set by an earlier call therefore stay in place
 * when a later call fills a different one.
 */
using SelneNo.FileFormats.Avif;

internal sealed class AvifPropertyReader : AvifBlockReader
{
      private readonly RenderContext context;

      public AvifPropertyReader(InstanceState state, BitStreamReader reader, AvifImage avifImage, BitReader4 bitReader, BlockDecoder2 decoder)
            : base(reader, bitReader, avifImage, decoder)
      {
            // One context exists per reader instance. ReadProperty changes and returns this same
            // object rather than a fresh one, so a caller holding an earlier result sees it
            // change.
            this.context = new RenderContext(state);
      }

      public RenderContext ReadProperty()
      {
            // Codes 1 to 5 each pick one sub-reader; any other code updates only apru and consumes
            // no further bits.
            this.context.apru = (bgz)this.ccta.ReadLeb128();
            if (this.context.apru == (bgz)4)
            {
                  this.context.aprr = this.ReadByteSegment();
            }
            else if (this.context.apru == (bgz)1)
            {
                  this.context.aprp = this.ReadShortPair();
            }
            else if (this.context.apru == (bgz)2)
            {
                  this.context.Body = this.ReadCoefficientTable();
            }
            else if (this.context.apru == (bgz)3)
            {
                  this.context.aprs = this.ReadExtendedBlock();
            }
            else if (this.context.apru == (bgz)5)
            {
                  this.context.aprt = this.ReadTimeRecord();
            }
            return this.context;
      }

      protected byte[] ReadRawPayload()
      {
            return null;
      }

      private ByteSegment ReadByteSegment()
      {
            ByteSegment segment = new ByteSegment();
            // 255 acts as an escape: only then does a second byte follow, so a segment takes 8 or
            // 16 bits before its payload.
            segment.ayam = (byte)this.ccta.ReadBits(8);
            if (segment.ayam == 255)
            {
                  segment.ayan = (byte)this.ccta.ReadBits(8);
            }
            segment.Data = this.ReadRawPayload();
            return segment;
      }

      private ShortPair ReadShortPair()
      {
            return new ShortPair
            {
                  ckcu = (short)this.ccta.ReadBits(16),
                  Vertical = (short)this.ccta.ReadBits(16)
            };
      }

      private CoefficientTable ReadCoefficientTable()
      {
            // The layout is three interleaved value/offset pairs, then min, max, first index and
            // count, 192 bits in all. The 16-bit fields are cast to short, so a raw 65535 becomes
            // -1.
            CoefficientTable table = new CoefficientTable();
            table.Values = new short[3];
            table.Offsets = new short[3];
            for (int index = 0; index < 3; index++)
            {
                  table.Values[index] = (short)this.ccta.ReadBits(16);
                  table.Offsets[index] = (short)this.ccta.ReadBits(16);
            }
            table.MinValue = (short)this.ccta.ReadBits(16);
            table.MaxValue = (short)this.ccta.ReadBits(16);
            table.FirstIndex = (int)this.ccta.ReadBits(32);
            table.Count = (int)this.ccta.ReadBits(32);
            return table;
      }

      private lbs ReadExtendedBlock()
      {
            lbs block = new lbs();
            block.cwic = (inx)this.ccta.ReadBits(8);
            // Only kind 14 carries a nested decoder state; other kinds return with just the 8-bit
            // kind read.
            if (block.cwic == (inx)14)
            {
                  block.cwid = this.ReadDecoderState();
            }
            return block;
      }

      private DecoderState2 ReadDecoderState()
      {
            DecoderState2 state = new DecoderState2();
            // The first five fields share one byte (2+1+1+1+3 bits). Quality's 2 bits give 0 to 3,
            // so each array sized from it has 1 to 4 entries.
            state.Quality = (byte)this.ccta.ReadBits(2);
            state.HasAlphaChannel = (this.ccta.ReadBits(1) != 0u);
            state.IsCompressed = (this.ccta.ReadBits(1) != 0u);
            state.IsInterlaced = (this.ccta.ReadBits(1) != 0u);
            state.Format = (byte)this.ccta.ReadBits(3);
            if (state.HasAlphaChannel)
            {
                  // Each entry is a pair of 16-bit reads, so Quality 2 with alpha reads 3 pairs,
                  // 96 bits.
                  state.GammaTable = new ushort[state.Quality + 1];
                  state.PaletteEntries = new ushort[state.Quality + 1];
                  for (int index = 0; index <= state.Quality; index++)
                  {
                        state.GammaTable[index] = (ushort)this.ccta.ReadBits(16);
                        state.PaletteEntries[index] = (ushort)this.ccta.ReadBits(16);
                  }
            }
            if (state.IsCompressed)
            {
                  state.RawBuffer = new byte[state.Quality + 1];
                  for (int index = 0; index <= state.Quality; index++)
                  {
                        state.RawBuffer[index] = (byte)this.ccta.ReadBits(8);
                  }
            }
            if (state.IsInterlaced)
            {
                  // This 8-bit count (0 to 255) sizes all five per-entry arrays. Each entry starts
                  // with 8 bits of fields, and its 3-bit Header value (0 to 7) gives how many
                  // bytes of plane data follow it.
                  state.TransparentIndex = (byte)this.ccta.ReadBits(8);
                  state.Checksum = new byte[(int)state.TransparentIndex];
                  state.UsedEntries = new bool[(int)state.TransparentIndex];
                  state.ValidRows = new bool[(int)state.TransparentIndex];
                  state.Header = new byte[(int)state.TransparentIndex];
                  state.Planes = new byte[(int)state.TransparentIndex][];
                  for (int index = 0; index < state.TransparentIndex; index++)
                  {
                        state.Checksum[index] = (byte)this.ccta.ReadBits(3);
                        state.UsedEntries[index] = (this.ccta.ReadBits(1) != 0u);
                        state.ValidRows[index] = (this.ccta.ReadBits(1) != 0u);
                        state.Header[index] = (byte)this.ccta.ReadBits(3);
                        state.Planes[index] = new byte[state.Header[index]];
                        for (int j = 0; j < state.Header[index]; j++)
                        {
                              state.Planes[index][j] = (byte)this.ccta.ReadBits(8);
                        }
                  }
            }
            return state;
      }

      private TimeRecord ReadTimeRecord()
      {
            TimeRecord record = new TimeRecord();
            // The fixed prefix is 17 bits: a 5-bit unit, three flags and a 9-bit day count (0 to
            // 511).
            record.Unit = (TimeUnit)this.ccta.ReadBits(5);
            record.HasHours = (this.ccta.ReadBits(1) != 0u);
            record.HasDays = (this.ccta.ReadBits(1) != 0u);
            record.IsNegative = (this.ccta.ReadBits(1) != 0u);
            record.Days = (short)this.ccta.ReadBits(9);
            // With HasHours all three clock fields are read, 17 bits. Otherwise IsUtc, IsValid and
            // IsRelative each gate the next field, so the clock can stop after seconds or after
            // minutes.
            if (record.HasHours)
            {
                  record.Seconds = (byte)this.ccta.ReadBits(6);
                  record.Minutes = (byte)this.ccta.ReadBits(6);
                  record.Hours = (byte)this.ccta.ReadBits(5);
            }
            else
            {
                  record.IsUtc = (this.ccta.ReadBits(1) != 0u);
                  if (record.IsUtc)
                  {
                        record.Seconds = (byte)this.ccta.ReadBits(6);
                        record.IsValid = (this.ccta.ReadBits(1) != 0u);
                        if (record.IsValid)
                        {
                              record.Minutes = (byte)this.ccta.ReadBits(6);
                              record.IsRelative = (this.ccta.ReadBits(1) != 0u);
                              if (record.IsRelative)
                              {
                                    record.Hours = (byte)this.ccta.ReadBits(5);
                              }
                        }
                  }
            }
            // Tenths (0 to 31) is the bit width of the Milliseconds field; at 0 no bits are read
            // and Milliseconds keeps its default.
            record.Tenths = (byte)this.ccta.ReadBits(5);
            if (record.Tenths > 0)
            {
                  record.Milliseconds = (int)this.ccta.ReadBits(record.Tenths);
            }
            return record;
      }
}
