/*
 * Carries the mutable decoding state shared across the steps of a scan-based decoder. It holds
 * byte-keyed Huffman and quantisation table dictionaries, a header, a palette, a reader and a
 * writer, plus integer counters. It also keeps a list of scan descriptors walked through the
 * public CurrentIndex. Every member except the list starts as null or zero until a caller sets it.
 * Callers therefore must set the header and channel count before HasChannels can report true, and
 * must keep CurrentIndex inside the list before asking for the current item.
 */
using System.Collections.Generic;

        internal sealed class DecoderState3
        {
            /// <summary>
            /// This is a public field rather than a get and set pair. It selects the descriptor
            /// that GetCurrentItem returns.
            /// </summary>
            public int CurrentIndex;
            private int phase;
            private aafr reader;
            private Dictionary<byte, HuffmanTable2> codes;
            private int position;
            private PaletteRecord header;
            private NodeGroup palette;
            private int flags;
            private int stride;
            private Dictionary<byte, QuantTable> entries;
            private BitWriter7 options;
            private int channels;
            private List<ScanDescriptor> items;
            private int counter;

            public DecoderState3()
            {
                // The descriptor list is the only member created up front, so GetItems never
                // returns null unless SetItems is given null.
                this.items = new List<ScanDescriptor>();
            }

            public int GetPhase()
            {
                return this.phase;
            }

            public void SetPhase(int value)
            {
                this.phase = value;
            }

            /// <summary>
            /// Indexes the list directly, so an index that is negative or past the end throws an
            /// ArgumentOutOfRangeException. An empty list fails the same way for index 0.
            /// </summary>
            public ScanDescriptor GetCurrentItem()
            {
                return this.items[this.CurrentIndex];
            }

            public aafr GetReader()
            {
                return this.reader;
            }

            public void SetReader(aafr value)
            {
                this.reader = value;
            }

            public Dictionary<byte, HuffmanTable2> GetCodes()
            {
                return this.codes;
            }

            public void SetCodes(Dictionary<byte, HuffmanTable2> value)
            {
                this.codes = value;
            }

            public int GetPosition()
            {
                return this.position;
            }

            public void SetPosition(int value)
            {
                this.position = value;
            }

            public PaletteRecord GetHeader()
            {
                return this.header;
            }

            public void SetHeader(PaletteRecord value)
            {
                this.header = value;
            }

            public NodeGroup GetPalette()
            {
                return this.palette;
            }

            public void SetPalette(NodeGroup value)
            {
                this.palette = value;
            }

            public int GetStride()
            {
                return this.stride;
            }

            public void SetStride(int value)
            {
                this.stride = value;
            }

            public int GetFlags()
            {
                return this.flags;
            }

            public void SetFlags(int value)
            {
                this.flags = value;
            }

            public Dictionary<byte, QuantTable> GetEntries()
            {
                return this.entries;
            }

            public void SetEntries(Dictionary<byte, QuantTable> value)
            {
                this.entries = value;
            }

            public BitWriter7 GetOptions()
            {
                return this.options;
            }

            public void SetOptions(BitWriter7 value)
            {
                this.options = value;
            }

            public int GetChannels()
            {
                return this.channels;
            }

            public void SetChannels(int value)
            {
                this.channels = value;
            }

            public List<ScanDescriptor> GetItems()
            {
                return this.items;
            }

            public void SetItems(List<ScanDescriptor> value)
            {
                this.items = value;
            }

            /// <summary>
            /// Returns true only when a header has been set and the channel count is non-zero.
            /// </summary>
            public bool HasChannels()
            {
                return this.GetHeader() != null && this.GetChannels() != 0;
            }

            public int GetCounter()
            {
                return this.counter;
            }

            public void SetCounter(int value)
            {
                this.counter = value;
            }
        }
