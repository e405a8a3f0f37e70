/*
 * Reads a segmented bitstream into a list of segment objects and returns the frame for page 1.
 * ReadPage resets all state and checks an eight-byte signature. When the signature is present it
 * reads the header flags and an optional page count. It then builds the three shared decoders on
 * the current BitReader and parses segment headers in a loop, creating one Prober subclass per
 * known type. Segments receive this instance, which exposes BitReader reads, the decoders and
 * AddPage. In sequential mode each segment's apbr runs as soon as it is read; in random-access
 * mode all headers are read first and apbr runs afterwards in read order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class SegmentStreamReader {
    /// <summary>
    /// Public static switch; when true, header fields are printed to the console as they are read.
    /// </summary>
    public static bool TraceEnabled = false;

    /// <summary>
    /// Replaced on each ReadPage; the decoders and every read method below use whichever instance
    /// is current.
    /// </summary>
    private BitReader reader;
    private HalftoneDecoder halftoneDecoder;
    private DictionaryDecoder dictionaryDecoder;
    private TextDecoder textDecoder;
    /// <summary>
    /// True when bit 1 of the header flags is clear, which means a page count is read, and also set
    /// true on the no-signature path.
    /// </summary>
    private bool unknownPageCount;
    /// <summary>
    /// True when bit 0 of the header flags is clear; decides whether apbr runs per header or after
    /// all headers.
    /// </summary>
    private bool randomAccess;
    /// <summary>
    /// -1 until a page count is read, or until the no-signature path sets it to 1.
    /// </summary>
    private int pageCount = -1;
    /// <summary>
    /// Segments in read order; FindPageInfo and FindSegment return the first match in this order.
    /// </summary>
    private List<Prober> segments = new List<Prober>();
    /// <summary>
    /// Frames registered through AddPage; FindPage searches them.
    /// </summary>
    private List<FrameWriter2> pages = new List<FrameWriter2>();
    /// <summary>
    /// Optional second input read before the main stream, but only when the main stream has no
    /// signature.
    /// </summary>
    private Stream sourceStream;

    public SegmentStreamReader() {
    }

    public void SkipBytes(int count) {
        this.reader.SkipBytes(count);
    }

    public void SetSourceStream(Stream stream) {
        this.sourceStream = stream;
    }

    /// <summary>
    /// Returns the frame of the type-48 segment whose dxds() is 1. The stream must contain one,
    /// since GetGenerator is called on what FindPageInfo returns.
    /// </summary>
    public FrameWriter2 ReadPage(Stream stream) {
        this.reader = new BitReader(stream);
        this.Reset();
        bool hasSignature = this.HasFileSignature();
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526235) + hasSignature);
        }

        // Without a signature the input is treated as a single page with no file header. If a
        // source stream is set, its segments are read first with decoders bound to it. The main
        // stream's segments are then appended to the same list, because nothing clears it in
        // between.
        if (!hasSignature) {
            this.unknownPageCount = true;
            this.randomAccess = false;
            this.pageCount = 1;
            if (this.sourceStream != null) {
                this.reader = new BitReader(this.sourceStream);
                this.dictionaryDecoder = new DictionaryDecoder(this.reader);
                this.textDecoder = new TextDecoder(this.reader);
                this.halftoneDecoder = new HalftoneDecoder(this.reader);
                this.ReadSegments();
                this.reader = new BitReader(stream);
            }
            else {
                // Moves back over the eight bytes the signature check consumed, so segment parsing
                // starts at those bytes.
                this.reader.SkipBytes(-8);
            }
        }
        else {
            if (TraceEnabled) {
                System.Console.WriteLine(StringTable2.Lookup(-2076526198));
            }

            // The flag byte comes right after the signature, and the four-byte page count follows
            // it only when unknownPageCount is true.
            this.ReadFileHeaderFlags();
            if (TraceEnabled) {
                System.Console.WriteLine(StringTable2.Lookup(-2076526154) + this.randomAccess);
                System.Console.WriteLine(StringTable2.Lookup(-2076526124) + this.unknownPageCount);
            }

            if (this.unknownPageCount) {
                this.pageCount = this.ReadNumberOfPages();
                if (TraceEnabled) {
                    System.Console.WriteLine(StringTable2.Lookup(-2076526084) + this.pageCount);
                }
            }
        }

        // Decoders are rebuilt on whichever reader is current, so on the source-stream path they
        // end up reading from the main stream.
        this.dictionaryDecoder = new DictionaryDecoder(this.reader);
        this.textDecoder = new TextDecoder(this.reader);
        this.halftoneDecoder = new HalftoneDecoder(this.reader);
        this.ReadSegments();
        return this.FindPageInfo(1).GetGenerator();
    }

    public byte[] ReadPageBytes(Stream stream) {
        return this.ReadPage(stream).brpc(true);
    }

    public DictionaryDecoder GetDictionaryDecoder() {
        return this.dictionaryDecoder;
    }

    public TextDecoder GetTextDecoder() {
        return this.textDecoder;
    }

    public HalftoneDecoder GetHalftoneDecoder() {
        return this.halftoneDecoder;
    }

    /// <summary>
    /// Runs at the start of every ReadPage, so segments and frames from an earlier call are not
    /// mixed in.
    /// </summary>
    private void Reset() {
        this.unknownPageCount = false;
        this.randomAccess = false;
        this.pageCount = -1;
        this.segments.Clear();
        this.pages.Clear();
    }

    /// <summary>
    /// Types 0, 4, 6, 7, 16, 20, 22, 23, 36, 38, 39, 40, 42, 43, 48, 50 and 62 create segments. The
    /// boolean argument is false for 4, 20, 36 and 40 and true for their paired types. Type 49 is
    /// passed over without touching its data, 51 ends the loop, and any other type has its data
    /// skipped in sequential mode only.
    /// </summary>
    private void ReadSegments() {
        bool endOfFile = false;
        while (!this.reader.IsAtEnd() && !endOfFile) {
            SegmentHeader header = new SegmentHeader();
            this.ReadSegmentHeader(header);
            Prober segment = null;
            int type = header.dxdm();
            int[] referred = header.dxdl();
            int dataLength = header.dxdq();
            switch (type) {
                case 0:
                    segment = new SymbolSegment(this);
                    segment.awjf(header);
                    break;
                case 4:
                    segment = new SimulationStage(this, false);
                    segment.awjf(header);
                    break;
                case 6:
                    segment = new SimulationStage(this, true);
                    segment.awjf(header);
                    break;
                case 7:
                    segment = new SimulationStage(this, true);
                    segment.awjf(header);
                    break;
                case 16:
                    segment = new TexturePatternStep(this);
                    segment.awjf(header);
                    break;
                case 20:
                    segment = new PatternSegment(this, false);
                    segment.awjf(header);
                    break;
                case 22:
                    segment = new PatternSegment(this, true);
                    segment.awjf(header);
                    break;
                case 23:
                    segment = new PatternSegment(this, true);
                    segment.awjf(header);
                    break;
                case 36:
                    segment = new ImageDecoder(this, false);
                    segment.awjf(header);
                    break;
                case 38:
                    segment = new ImageDecoder(this, true);
                    segment.awjf(header);
                    break;
                case 39:
                    segment = new ImageDecoder(this, true);
                    segment.awjf(header);
                    break;
                // BlockEncoder also receives the header's referred segment numbers and data
                // length.
                case 40:
                    segment = new BlockEncoder(this, false, referred, dataLength);
                    segment.awjf(header);
                    break;
                case 42:
                    segment = new BlockEncoder(this, true, referred, dataLength);
                    segment.awjf(header);
                    break;
                case 43:
                    segment = new BlockEncoder(this, true, referred, dataLength);
                    segment.awjf(header);
                    break;
                case 48:
                    segment = new SeedGenerator2(this);
                    segment.awjf(header);
                    break;
                case 50:
                    segment = new ExtensionSegment(this);
                    segment.awjf(header);
                    break;
                case 62:
                    segment = new EndOfStripeSegment(this);
                    segment.awjf(header);
                    break;
                case 49:
                    continue;
                case 51:
                    endOfFile = true;
                    continue;
                default:
                    // In random-access mode no bytes are skipped here for an unknown type.
                    if (!this.randomAccess) {
                        this.reader.SkipBytes(dataLength);
                    }

                    continue;
            }

            // In sequential mode apbr runs before the next header is read. In random-access mode
            // every segment waits for the loop below, which runs them in read order.
            if (!this.randomAccess) {
                segment.apbr();
            }

            this.segments.Add(segment);
        }

        if (!this.randomAccess) {
            return;
        }

        foreach (Prober item in this.segments) {
            item.apbr();
        }
    }

    /// <summary>
    /// Linear search for a type-48 segment whose dxds() equals pageNumber; null when none matches.
    /// </summary>
    public SeedGenerator2 FindPageInfo(int pageNumber) {
        foreach (Prober segment in this.segments) {
            SegmentHeader header = segment.awjg();
            if (header.dxdm() == 48 && header.dxds() == pageNumber) {
                return (SeedGenerator2)segment;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches on dxdn() of each segment's header; the first match wins.
    /// </summary>
    public Prober FindSegment(int number) {
        foreach (Prober segment in this.segments) {
            if (segment.awjg().dxdn() == number) {
                return segment;
            }
        }

        return null;
    }

    /// <summary>
    /// The fields are read strictly in stream order, and for type 51 no data-length field is read.
    /// </summary>
    private void ReadSegmentHeader(SegmentHeader header) {
        this.ReadSegmentNumber(header);
        this.ReadSegmentFlags(header);
        this.ReadReferredSegments(header);
        this.ReadReferredSegmentNumbers(header);
        this.ReadPageAssociation(header);
        if (header.dxdm() != 51) {
            this.ReadDataLength(header);
        }
    }

    /// <summary>
    /// Four bytes when the header's dxdo() flag is set, otherwise one unsigned byte; the value is
    /// stored with dxdn.
    /// </summary>
    private void ReadPageAssociation(SegmentHeader header) {
        int association;
        if (header.dxdo()) {
            short[] buffer = new short[4];
            this.reader.ReadBytes(buffer);
            association = ByteOrderHelper.ReadInt32FromShorts(buffer);
        }
        else {
            association = this.reader.ReadUnsignedByte();
        }

        header.dxdn(association);
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526111) + association);
        }
    }

    /// <summary>
    /// Four bytes are combined by ByteOrderHelper.ReadInt32FromShorts, with each short in the
    /// buffer holding one byte, as the long-form count below also builds it.
    /// </summary>
    private void ReadSegmentNumber(SegmentHeader header) {
        short[] buffer = new short[4];
        this.reader.ReadBytes(buffer);
        int number = ByteOrderHelper.ReadInt32FromShorts(buffer);
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526584) + number);
        }

        header.dxdl(number);
    }

    private void ReadSegmentFlags(SegmentHeader header) {
        short flags = this.reader.ReadUnsignedByte();
        header.dxdl(flags);
    }

    /// <summary>
    /// The top three bits give the referred-segment count. A count up to 4 keeps the low five bits
    /// as a single retention value, so 0x43 gives count 2 and retention {3}. A count of 7 switches
    /// to the long form: the low five bits plus the next three bytes form a 32-bit count, followed
    /// by the retention bytes.
    /// </summary>
    private void ReadReferredSegments(SegmentHeader header) {
        short flags = this.reader.ReadUnsignedByte();
        short[] retention = null;
        int count = (flags & 0xE0) >> 5;
        if (count <= 4) {
            retention = new short[1] { (short)(flags & 0x1F) };
        }
        else if (count == 7) {
            short[] countBytes = new short[4] { (short)(flags & 0x1F), 0, 0, 0 };
            for (int i = 1; i < 4; i++) {
                countBytes[i] = this.reader.ReadUnsignedByte();
            }

            count = ByteOrderHelper.ReadInt32FromShorts(countBytes);
            if (count < 0) {
                throw new InvalidDataException();
            }

            // Adding and then removing 4.0 leaves ceil((count + 1) / 8): a count of 7 reads 1
            // byte, 8 reads 2 and 10 reads 2.
            int retentionLength = (int)(4.0 + System.Math.Ceiling((double)(count + 1) / 8.0)) - 4;
            List<short> retentionBytes = new List<short>();
            for (int i = 0; i < retentionLength; i++) {
                // Running out of data inside the retention bytes raises InvalidDataException
                // instead of leaving a short array.
                if (this.reader.IsAtEnd()) {
                    throw new InvalidDataException();
                }

                retentionBytes.Add(this.reader.ReadUnsignedByte());
            }

            retention = retentionBytes.ToArray();
        }

        header.dxdm(count);
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526543) + count);
        }

        header.dxdl(retention);
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526511));
        }

        if (!TraceEnabled) {
            return;
        }

        for (int i = 0; i < retention.Length; i++) {
            System.Console.WriteLine(retention[i] + StringTable2.Lookup(-2076895500));
        }

        System.Console.WriteLine(string.Empty);
    }

    /// <summary>
    /// Each referred number takes one byte when dxdn() is at most 256, two bytes up to 65536, and
    /// four bytes above that, so a dxdn() of 300 reads two bytes each. The count comes from dxdq(),
    /// and every read checks for the end of data first.
    /// </summary>
    private void ReadReferredSegmentNumbers(SegmentHeader header) {
        int count = header.dxdq();
        if (count < 0) {
            throw new InvalidDataException();
        }

        List<int> referredList = new List<int>();
        int segmentNumber = header.dxdn();
        if (segmentNumber <= 256) {
            for (int i = 0; i < count; i++) {
                if (this.reader.IsAtEnd()) {
                    throw new InvalidDataException();
                }

                referredList.Add(this.reader.ReadUnsignedByte());
            }
        }
        else if (segmentNumber <= 65536) {
            short[] buffer = new short[2];
            for (int j = 0; j < count; j++) {
                if (this.reader.IsAtEnd()) {
                    throw new InvalidDataException();
                }

                this.reader.ReadBytes(buffer);
                referredList.Add(ByteOrderHelper.ReadInt16FromShorts(buffer));
            }
        }
        else {
            short[] buffer = new short[4];
            for (int k = 0; k < count; k++) {
                if (this.reader.IsAtEnd()) {
                    throw new InvalidDataException();
                }

                this.reader.ReadBytes(buffer);
                referredList.Add(ByteOrderHelper.ReadInt32FromShorts(buffer));
            }
        }

        int[] referred = referredList.ToArray();
        header.dxdl(referred);
        if (!TraceEnabled) {
            return;
        }

        System.Console.WriteLine(StringTable2.Lookup(-2076526471));
        for (int l = 0; l < referred.Length; l++) {
            System.Console.WriteLine(referred[l] + StringTable2.Lookup(-2076895500));
        }

        System.Console.WriteLine(string.Empty);
    }

    private int ReadNumberOfPages() {
        short[] buffer = new short[4];
        this.reader.ReadBytes(buffer);
        return ByteOrderHelper.ReadInt32FromShorts(buffer);
    }

    private void ReadDataLength(SegmentHeader header) {
        short[] buffer = new short[4];
        this.reader.ReadBytes(buffer);
        int length = ByteOrderHelper.ReadInt32FromShorts(buffer);
        header.dxdq(length);
        if (TraceEnabled) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526491) + length);
        }
    }

    /// <summary>
    /// Bits above the low two are only reported, never rejected. Bit 0 clear means random access,
    /// and bit 1 clear means a page count follows. Flags 0x01 give sequential mode with a page
    /// count; 0x02 give random access without one.
    /// </summary>
    private void ReadFileHeaderFlags() {
        short flags = this.reader.ReadUnsignedByte();
        if ((flags & 0xFC) != 0) {
            System.Console.WriteLine(StringTable2.Lookup(-2076526455) + flags);
        }

        int sequentialBit = flags & 1;
        this.randomAccess = sequentialBit == 0;
        int pageCountBit = flags & 2;
        this.unknownPageCount = pageCountBit == 0;
    }

    /// <summary>
    /// Reads exactly eight bytes and compares them with the fixed table; the bytes stay consumed
    /// whatever the result.
    /// </summary>
    private bool HasFileSignature() {
        short[] expected = new short[8] { 151, 74, 66, 50, 13, 10, 26, 10 };
        short[] actual = new short[8];
        this.reader.ReadBytes(actual);
        return Enumerable.SequenceEqual(expected, actual);
    }

    /// <summary>
    /// Segments receive this instance in their constructors; these pass-throughs read from the
    /// current BitReader.
    /// </summary>
    public int ReadBitsLong(long count) {
        return this.reader.ReadBits(count);
    }

    public int ReadUInt32() {
        return this.reader.ReadBit();
    }

    public void ReadShorts(short[] buffer) {
        this.reader.ReadBytes(buffer);
    }

    public void AlignToByte() {
        this.reader.AlignToByte();
    }

    public short ReadShort() {
        return this.reader.ReadUnsignedByte();
    }

    public void AddPage(FrameWriter2 page) {
        this.pages.Add(page);
    }

    /// <summary>
    /// Returns the first frame whose brpe() equals number, or null.
    /// </summary>
    public FrameWriter2 FindPage(int number) {
        foreach (FrameWriter2 page in this.pages) {
            if (page.brpe() == number) {
                return page;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up the page-1 frame the same way ReadPage does.
    /// </summary>
    public FrameWriter2 ReadFirstPage(int pageNumber) {
        return this.FindPageInfo(1).GetGenerator();
    }

    public bool HasUnknownPageCount() {
        return this.unknownPageCount;
    }

    public int GetPageCount() {
        return this.pageCount;
    }

    public bool IsRandomAccess() {
        return this.randomAccess;
    }

    /// <summary>
    /// Returns the live list, not a copy, so the next ReadPage clears and refills what callers
    /// hold.
    /// </summary>
    public List<Prober> GetSegments() {
        return this.segments;
    }
}
