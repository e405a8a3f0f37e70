using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Layout;
using ZenbeMex.Settings;

/// <summary>
/// Logical negation node. It accepts exactly one argument and yields a BooleanValue that is true
/// when that argument's IsEnabled() is false, and false otherwise.
/// </summary>
internal sealed class NegatedFilterRule : BinaryOperatorBase2
{
    public NegatedFilterRule() { }

    /// <summary>
    /// GetMinArgs and GetMaxArgs both return 1, so arguments[0] is the only operand and no further
    /// count check is needed here.
    /// </summary>
    protected override FieldResult CreateNegatedNode(ArgumentList2 arguments)
    {
        return new BooleanValue(!arguments[0].IsEnabled());
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetMinArgs()
    {
        return 1;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxArgs()
    {
        return 1;
    }

    protected override bool MatchesKind(ModeFlag2 kind)
    {
        // Only the kind whose numeric value is 4 is accepted. Every other ModeFlag2 value makes
        // this rule not match.
        return kind == (ModeFlag2)4;
    }
}

/// <summary>
/// Loads a packaged document that must carry exactly one signature. The constructor extracts the
/// key info and the parsed signature data once, and VerifySignature later checks a given item
/// against them.
/// </summary>
internal sealed class SignatureVerifier
{
    private readonly PackagedDocument document;
    private readonly FontApplier2 signature;
    /// <summary>
    /// Built in the constructor from the resolver bytes of the document. Its bqpj() result is what
    /// item.dwfh must accept during verification.
    /// </summary>
    private readonly hmp keyInfo;
    /// <summary>
    /// Parsed signature record. VerifySignature takes the digest algorithm input, the stored digest
    /// and an optional certificate from it.
    /// </summary>
    private readonly hsw signatureData;
    public SignatureVerifier(ContentPart part) : this(new PackagedDocument(part))
    {
    }

    public SignatureVerifier(PackagedDocument package)
    {
        document = package;
        // The root part name must match the identifier from Algorithms.agif. Otherwise
        // construction fails with vrb before any signature is read.
        if (!Algorithms.agif.aszc((AsnObject)document.GetRootPartName()))
        {
            throw new vrb(StringTable2.Lookup(-2077851224));
        }

        IList<FontApplier2> signatures = document.GetItems().calb();
        // Zero signatures and several signatures are both rejected. The message embeds the actual
        // count, for example 2.
        if (signatures.Count != 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077851143) + signatures.Count.ToString() + StringTable2.Lookup(-2077851617));
        }

        signature = signatures[0];
        FontSetting setting;
        ShapeTransformWrapper wrapper;
        efw entries;
        try
        {
            keyInfo = new hmp(sba.dwkq((object)DocumentConversionHelpers.ToBytes(document.GetResolver())));
            // Two layouts are accepted. The setting under Algorithms.agiy is unwrapped through
            // ShapeTransformWrapper and ProtectionWrapper. If it is absent, the setting under
            // Algorithms.agiz is read through efw instead. If neither is present, vrb is thrown.
            setting = signature.dlso()[Algorithms.agiy];
            if (setting != null)
            {
                wrapper = ShapeTransformWrapper.WrapObject(setting.abbs()[0]);
                signatureData = hsw.brzj(ProtectionWrapper.FromObject(wrapper.cqcr()[0]));
            }
            else
            {
                setting = signature.dlso()[Algorithms.agiz] ?? throw new vrb(StringTable2.Lookup(-2077851557));
                entries = efw.azzu((object)setting.abbs()[0]);
                signatureData = hsw.brzj((object)entries.azzu()[0]);
            }
        }
        catch (MailMergeException ex)
        {
            throw new dzd(ex.Message, ex.InnerException);
        }
    }

    public hmp GetKeyInfo()
    {
        return keyInfo;
    }

    public soa GetHeaders()
    {
        return signature.dlse();
    }

    public Context2 GetOptions()
    {
        return signature.dlso();
    }

    public Context2 GetTrailers()
    {
        return signature.dlsr();
    }

    /// <summary>
    /// These three getters pass through to the relation enumerators of the package. Nothing is
    /// cached in this class.
    /// </summary>
    public IMatchEnumerator<DocumentSecurity> GetFirstEntries()
    {
        return document.GetPdeRelations();
    }

    public IMatchEnumerator<ContentItem2> GetSecondEntries()
    {
        return document.GetSagRelations();
    }

    public IMatchEnumerator<CertificateInfo> GetThirdEntries()
    {
        return document.GetQbnRelations();
    }

    /// <summary>
    /// The checks run in a fixed order, and the first failure throws vrb. First the digest is
    /// compared. Then, when a certificate is present, its identifier and name are checked against
    /// the item's holder. Then KeySizeTable validation runs, then the key check against keyInfo,
    /// and last the signature's own check of the item.
    /// </summary>
    public void VerifySignature(ContentItem2 item)
    {
        try
        {
            KeyInfo certificate;
            IPositionHolder holder;
            // The digest is computed over the item's data with the input taken from
            // signatureData.brzj(). ByteArrayHelper.achz then compares it with the stored value
            // from brzk().
            byte[] digest = Checksum.cioc(signatureData.brzj().cyyf(), item.dwgg());
            if (!ByteArrayHelper.achz(signatureData.brzk().cqyw(), digest))
            {
                throw new vrb(StringTable2.Lookup(-2077851495));
            }

            certificate = signatureData.brzm();
            // All certificate checks are skipped when the signature data carries no certificate.
            if (certificate != null)
            {
                holder = item.dwff();
                if (!certificate.czwv().aszc((AsnObject)holder.epdy()))
                {
                    throw new vrb(StringTable2.Lookup(-2077851474));
                }

                // HasMatchingName must find, among the certificate's names, one of type 4 that
                // matches the holder's chain.
                if (!HasMatchingName(certificate.czwu(), holder.epdz()))
                {
                    throw new vrb(StringTable2.Lookup(-2077851423));
                }
            }

            KeySizeTable.ValidateDocument(item);
            if (!item.dwfh(keyInfo.bqpj()))
            {
                throw new vrb(StringTable2.Lookup(-2077850836));
            }

            if (!signature.dlsc(item))
            {
                throw new vrb(StringTable2.Lookup(-2077850761));
            }
        }
        catch (MailMergeException ex)
        {
            if (ex.InnerException != null)
            {
                throw new dzd(ex.Message, ex.InnerException);
            }

            string prefix = StringTable2.Lookup(-2077850749);
            MailMergeException error = ex;
            string details;
            if (ex == null)
            {
                details = null;
            }
            else
            {
                details = error.ToString();
            }

            throw new dzd(prefix + details, ex);
        }
        catch (LayoutException ex)
        {
            string prefix = StringTable2.Lookup(-2077850699);
            LayoutException error = ex;
            string details;
            if (ex == null)
            {
                details = null;
            }
            else
            {
                details = error.ToString();
            }

            throw new dzd(prefix + details, ex);
        }
        catch (RenderException2 ex)
        {
            throw new dzd(StringTable2.Lookup(-2077850674) + ex.Message, ex);
        }
    }

    public PackagedDocument GetSource()
    {
        return document;
    }

    /// <summary>
    /// Reads the part whose name comes from the string table. ReadPart does the same for any name
    /// the caller supplies.
    /// </summary>
    public byte[] ReadSignatureBytes()
    {
        return document.GetPartBytes(StringTable2.Lookup(-2077906021));
    }
    public byte[] ReadPart(string name)
    {
        return document.GetPartBytes(name);
    }

    /// <summary>
    /// Returns true on the first name whose type is 4 and whose value, passed through
    /// CertificateChain2.ehfp, matches the chain. An empty name list gives false.
    /// </summary>
    private static bool HasMatchingName(DataBlock2 names, CertificateChain2 chain)
    {
        foreach (GeneralName name in names.faew())
        {
            if (4 == name.GetNameType() && CertificateChain2.ehfp((object)name.GetNameValue()).ehfp(chain))
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// Splits paragraphs into groups by vertical rhythm. Consecutive paragraphs stay together while
/// each top-to-top gap stays within 15% of a reference gap. Paragraphs tied to the matched ranges
/// either join the current group unconditionally or close it.
/// </summary>
internal sealed class LineGroupBuilder : LayoutBase5
{
    private readonly IRangeCollection ranges;
    private readonly IBoundsProvider boundsProvider;

    internal LineGroupBuilder(IRangeCollection rangeCollection)
    {
        ranges = rangeCollection;
        dmar(3);
        boundsProvider = new jll();
    }

    /// <summary>
    /// State kept across the loop: previous and previousBounds hold the last paragraph used for
    /// measuring gaps, and lineGap holds the reference gap. lineGap is null until a gap has been
    /// measured since the last reset.
    /// </summary>
    protected override IReadOnlyCollection<ParagraphBoundsGroup> BuildGroups()
    {
        ParagraphBoundsGroup group;
        Paragraph2 previous;
        List<ParagraphBoundsGroup> groups = new List<ParagraphBoundsGroup>();
        group = new ParagraphBoundsGroup();
        previous = null;
        RectangleF previousBounds = RectangleF.Empty;
        RectangleF bounds;
        float gap;
        float? lineGap;
        lineGap = null;
        foreach (Paragraph2 paragraph in dmar())
        {
            bounds = boundsProvider.bdvp(paragraph);
            // When the paragraph has a run found in ranges, it joins the current group and all
            // spacing state is cleared. The next paragraph then starts a fresh measurement.
            if (ContainsMatchedRun(paragraph) || previous != null && ContainsMatchedRun(previous))
            {
                group.dxup(paragraph);
                previous = null;
                previousBounds = RectangleF.Empty;
                lineGap = null;
            }
            else if (IsMatchedParagraph(paragraph))
            {
                group.dxup(paragraph);
                groups.Add(group);
                lineGap = null;
                group = new ParagraphBoundsGroup();
            }
            else if (previous == null)
            {
                previousBounds = bounds;
                previous = paragraph;
                group.dxup(paragraph);
            }
            else
            {
                // The gap is this paragraph's top minus the previous paragraph's top.
                gap = paragraph.Bounds().Top - previousBounds.Top;
                // The first gap after a reset, and any gap touching a paragraph that starts a
                // section, becomes the new reference instead of being tested.
                if (!lineGap.HasValue || previous.StartsWithSection() || paragraph.StartsWithSection())
                {
                    lineGap = gap;
                    previous = paragraph;
                    previousBounds = bounds;
                    group.dxup(paragraph);
                }
                else
                {
                    previous = paragraph;
                    previousBounds = bounds;
                    // The tolerance passed to ztq is 15% of the reference gap. For example, a
                    // lineGap of 20 gives a tolerance of 3, compared against the measured gap.
                    if (FloatComparer.ztq(gap, lineGap.Value, lineGap.Value * 0.15f))
                    {
                        group.dxup(paragraph);
                    }
                    else
                    {
                        // A gap outside the tolerance closes the group and starts a new one that
                        // already holds this paragraph. lineGap is cleared, so the next gap
                        // becomes the new reference.
                        groups.Add(group);
                        group = new ParagraphBoundsGroup(new Paragraph2[] { paragraph });
                        lineGap = null;
                    }
                }
            }
        }

        // The trailing group is kept only when it has children. The empty group left after a
        // closing matched paragraph is therefore dropped at the end.
        if (group.GetChildren().Count > 0)
        {
            groups.Add(group);
        }

        return groups;
    }

    /// <summary>
    /// Returns true as soon as ranges.FindShape finds any run in any RunSequence child. A paragraph
    /// with no run sequences gives false.
    /// </summary>
    private bool ContainsMatchedRun(Paragraph2 paragraph)
    {
        int i;
        foreach (RunSequence sequence in paragraph.GetChildren().OfType<RunSequence>().ToArray())
        {
            RunFormatting run;
            ItemList<RunFormatting> runs = sequence.GetRuns();
            for (i = 0; i < runs.bfbq(); i++)
            {
                run = runs[i];
                if (ranges.FindShape(run) != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsMatchedParagraph(Paragraph2 paragraph)
    {
        return paragraph.FirstSection() != null && ranges.FindShapeByRun(paragraph) != null;
    }
}

/// <summary>
/// Drives a deflate/inflate CompressionContext through the base class's codec hooks. Bytes move
/// through the base buffer cwnj.yae, which has capacity cwnj.yaf. After yah is set to the number of
/// filled bytes, cwnj.yci() is called. Flags records which side is initialized, and the Start
/// methods end the other side before beginning their own.
/// </summary>
internal sealed class DeflateStreamAdapter : uvm
{
    /// <summary>
    /// Compression level handed to InitDeflate. Reset sets it to -1.
    /// </summary>
    public int Level;
    /// <summary>
    /// Bit 1 is set while inflate is initialized and bit 2 while deflate is. EndStreams and the
    /// Start methods reset Flags to 0 when they end a side.
    /// </summary>
    public int Flags;
    private BitBuffer buffer;
    public CompressionContext Context = new CompressionContext();
    public DeflateStreamAdapter(ByteSink2 sink, ImageOptions options, string name) : base(sink, options, name)
    {
        buffer = new oqc();
    }
    private static readonly SortKey[] keys = new SortKey[] { new SortKey(TagId.ZIPQUALITY, 0, 0, TagType.NOTYPE, 0, true, false, string.Empty) };

    /// <summary>
    /// Registers the single ZIPQUALITY tag definition with cwnj, then restores the default level,
    /// clears both mode bits and hands the bit buffer to ekwf.
    /// </summary>
    public override bool Reset()
    {
        cwnj.ybr(keys, keys.Length);
        Level = -1;
        Flags = 0;
        ekwf(buffer);
        return true;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool CanRead()
    {
        return true;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool CanWrite()
    {
        return true;
    }

    public override bool CanReadWithLimit(short limit)
    {
        return BeginDecode(limit);
    }

    public override bool CanWriteWithLimit(short limit)
    {
        return BeginEncode(limit);
    }

    public override bool ReadChunk()
    {
        return FinishEncoding();
    }

    public override void FinishStream()
    {
        EndStreams();
    }

    public override bool FlushRead()
    {
        return StartDecoder();
    }

    /// <summary>
    /// Compress, Decompress and CompressFinal all fill the caller's array through DecodeBlock. The
    /// limit argument is not used.
    /// </summary>
    public override bool Compress(byte[] data, int offset, int count, short limit)
    {
        return DecodeBlock(data, offset, count, limit);
    }

    public override bool Decompress(byte[] data, int offset, int count, short limit)
    {
        return DecodeBlock(data, offset, count, limit);
    }

    public override bool CompressFinal(byte[] data, int offset, int count, short limit)
    {
        return DecodeBlock(data, offset, count, limit);
    }

    public override bool FlushWrite()
    {
        return StartEncoder();
    }

    /// <summary>
    /// WriteChunk, ReadChunkInto and WriteChunkFinal all push the caller's bytes through
    /// EncodeBlock.
    /// </summary>
    public override bool WriteChunk(byte[] data, int offset, int count, short limit)
    {
        return EncodeBlock(data, offset, count, limit);
    }

    public override bool ReadChunkInto(byte[] data, int offset, int count, short limit)
    {
        return EncodeBlock(data, offset, count, limit);
    }

    public override bool WriteChunkFinal(byte[] data, int offset, int count, short limit)
    {
        return EncodeBlock(data, offset, count, limit);
    }

    /// <summary>
    /// Deflate takes precedence here. If bit 2 is set, only deflate is ended. Inflate is ended only
    /// when bit 2 is clear and bit 1 is set.
    /// </summary>
    private void EndStreams()
    {
        ekwf();
        if ((Flags & 2) != 0)
        {
            Context.EndDeflate();
            Flags = 0;
            return;
        }

        if ((Flags & 1) != 0)
        {
            Context.EndInflate();
            Flags = 0;
        }
    }

    /// <summary>
    /// Inflates into data from offset for count bytes, looping until the output is full or the
    /// stream reports end (result 1). A result of -3 logs the context message and tries
    /// SyncInflate. Any other nonzero result logs and fails.
    /// </summary>
    private bool DecodeBlock(byte[] data, int offset, int count, short limit)
    {
        Context.outputBuffer = data;
        Context.outputOffset = offset;
        Context.outputAvailable = count;
        do
        {
            int result = Context.FlushInflate(1);
            if (result == 1)
            {
                break;
            }

            if (result == -3)
            {
                ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076468553), StringTable2.Lookup(-2076468569), new object[] { cwnj.xzt, cwnj.xzy, Context.message });
                // If resynchronizing fails too, the block fails. Otherwise decoding retries from
                // the synchronized point.
                if (Context.SyncInflate() != 0)
                {
                    return false;
                }
            }
            else if (result != 0)
            {
                ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076468553), StringTable2.Lookup(-2076468496), new object[] { cwnj.xzt, Context.message });
                return false;
            }
        }
        while (Context.outputAvailable > 0);

        // This is reached when the stream ended before the output filled. For example, count 100
        // with only 60 bytes inflated leaves 40, which is logged before returning false.
        if (Context.outputAvailable != 0)
        {
            ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076468553), StringTable2.Lookup(-2076467939), new object[] { cwnj.xzt, cwnj.xzy, Context.outputAvailable });
            return false;
        }

        return true;
    }

    /// <summary>
    /// Feeds data to deflate with flush mode 0 until all input is consumed. Whenever the output
    /// buffer fills, its full length yaf is handed on through yah and yci(), and the buffer is
    /// reused from offset 0.
    /// </summary>
    private bool EncodeBlock(byte[] data, int offset, int count, short limit)
    {
        Context.inputBuffer = data;
        Context.inputOffset = offset;
        Context.inputAvailable = count;
        do
        {
            if (Context.Deflate(0) != 0)
            {
                ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076467880), StringTable2.Lookup(-2076467896), new object[] { cwnj.xzt, Context.message });
                return false;
            }

            if (Context.outputAvailable == 0)
            {
                cwnj.yah = cwnj.yaf;
                cwnj.yci();
                Context.outputBuffer = cwnj.yae;
                Context.outputOffset = 0;
                Context.outputAvailable = cwnj.yaf;
            }
        }
        while (Context.inputAvailable > 0);
        return true;
    }

    /// <summary>
    /// Calls deflate with mode 4 until it returns 1. The uint cast accepts only 0 and 1, because
    /// negative codes become large unsigned values. Any other code logs and fails.
    /// </summary>
    private bool FinishEncoding()
    {
        Context.inputAvailable = 0;
        int result;
        do
        {
            result = Context.Deflate(4);
            if ((uint)result <= 1u)
            {
                // A flush happens only when something was written. For example, with yaf 4096 and
                // 1000 bytes still available, 3096 bytes are passed on.
                if (Context.outputAvailable != cwnj.yaf)
                {
                    cwnj.yah = cwnj.yaf - Context.outputAvailable;
                    cwnj.yci();
                    Context.outputBuffer = cwnj.yae;
                    Context.outputOffset = 0;
                    Context.outputAvailable = cwnj.yaf;
                }
            }
            else
            {
                ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076467862), StringTable2.Lookup(-2076468496), new object[] { cwnj.xzt, Context.message });
                return false;
            }
        }
        while (result != 1);
        return true;
    }

    /// <summary>
    /// Calls ymf unless inflate is already active, then points the input at the yah bytes in the
    /// base buffer. It returns true only when InitInflate returns 0.
    /// </summary>
    private bool BeginDecode(short limit)
    {
        if ((Flags & 1) == 0)
        {
            ymf();
        }

        Context.inputBuffer = cwnj.yae;
        Context.inputOffset = 0;
        Context.inputAvailable = cwnj.yah;
        return Context.InitInflate() == 0;
    }

    /// <summary>
    /// This tests for Flags being exactly 2, so ymg runs whenever deflate is not the only bit set.
    /// It then resets the output window to the whole base buffer before InitDeflate.
    /// </summary>
    private bool BeginEncode(short limit)
    {
        if (Flags != 2)
        {
            ymg();
        }

        Context.outputBuffer = cwnj.yae;
        Context.outputOffset = 0;
        Context.outputAvailable = cwnj.yaf;
        return Context.InitDeflate(Level) == 0;
    }

    /// <summary>
    /// Ends an active deflate stream before initializing inflate. Bit 1 is set only when
    /// InitInflate succeeds.
    /// </summary>
    private bool StartDecoder()
    {
        if ((Flags & 2) != 0)
        {
            Context.EndDeflate();
            Flags = 0;
        }

        if (Context.InitInflate() != 0)
        {
            ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076467810), StringTable2.Lookup(-2076916258), new object[] { cwnj.xzt, Context.message });
            return false;
        }

        Flags |= 1;
        return true;
    }

    /// <summary>
    /// The mirror of StartDecoder. It ends an active inflate stream, initializes deflate at Level,
    /// and sets bit 2 only on success.
    /// </summary>
    private bool StartEncoder()
    {
        if ((Flags & 1) != 0)
        {
            Context.EndInflate();
            Flags = 0;
        }

        if (Context.InitDeflate(Level) != 0)
        {
            ByteSink2.ybq(cwnj, cwnj.yai, StringTable2.Lookup(-2076467839), StringTable2.Lookup(-2076916258), new object[] { cwnj.xzt, Context.message });
            return false;
        }

        Flags |= 2;
        return true;
    }
}

/// <summary>
/// Writes records to a cursor position for a list of entries. One overload writes a fixed header,
/// one writes an entry's name and counts, and one writes a name followed by a caller-supplied
/// value. The record count reported is the entry count.
/// </summary>
internal sealed class RecordWriter2 : ICursor
{
    private readonly List<EntryIndex> entries;
    private readonly Encoding encoding;
    internal RecordWriter2(List<EntryIndex> entryList, Encoding textEncoding)
    {
        entries = entryList;
        encoding = textEncoding;
    }

    /// <summary>
    /// Fixed header of three 32-bit constants followed by twelve single-byte constants, written
    /// exactly as listed.
    /// </summary>
    void ICursor.cwnp(CursorPosition2 position)
    {
        RecordWriter5 writer = position.epnw();
        writer.dtei(1413564248u);
        writer.dtei(24u);
        writer.dtei(1u);
        writer.dtei((byte)1);
        writer.dtei((byte)1);
        writer.dtei((byte)3);
        writer.dtei((byte)0);
        writer.dtei((byte)6);
        writer.dtei((byte)2);
        writer.dtei((byte)12);
        writer.dtei((byte)0);
        writer.dtei((byte)0);
        writer.dtei((byte)0);
        writer.dtei((byte)0);
        writer.dtei((byte)1);
    }

    /// <summary>
    /// The name is prefixed by a single length byte, so its encoded length must fit in 0 to 255.
    /// After the constant byte 10, the entry count, cursor and ordinal are each written twice as
    /// var-ints.
    /// </summary>
    void ICursor.cwnp(CursorPosition2 position, int index)
    {
        RecordWriter5 writer = position.epnw();
        EntryIndex entry = entries[index];
        string name = FormatName(entry);
        byte[] nameBytes = encoding.GetBytes(name);
        writer.dtei((byte)nameBytes.Length);
        writer.dtei(nameBytes);
        writer.dtei((byte)10);
        writer.dtei(VarIntCodec.Encode(entry.GetEntries().Count));
        writer.dtei(VarIntCodec.Encode(entry.GetEntries().Count));
        writer.dtei(VarIntCodec.Encode(entry.GetCursor()));
        writer.dtei(VarIntCodec.Encode(entry.GetOrdinal()));
        writer.dtei(VarIntCodec.Encode(entry.GetCursor()));
        writer.dtei(VarIntCodec.Encode(entry.GetOrdinal()));
    }

    void ICursor.cwnp(CursorPosition2 position, int index, int value)
    {
        RecordWriter5 writer = position.epnw();
        string name = FormatName(entries[index]);
        byte[] nameBytes = encoding.GetBytes(name);
        writer.dtei((byte)nameBytes.Length);
        writer.dtei(nameBytes);
        // Same name prefix as the entry overload, followed by value written through dtek in place
        // of the var-int block.
        writer.dtek(value);
    }

    /// <summary>
    /// One record per entry. cwnq always reports 0.
    /// </summary>
    int ICursor.cwnp()
    {
        return entries.Count;
    }

    int ICursor.cwnq()
    {
        return 0;
    }

    /// <summary>
    /// The name is a string-table prefix followed by the entry's limit, as formatted by
    /// NumberFormatter3.dxgp.
    /// </summary>
    private static string FormatName(EntryIndex entry)
    {
        return StringTable2.Lookup(-2076252417) + NumberFormatter3.dxgp(entry.GetLimit());
    }
}

/// <summary>
/// Shape that sets the base flag eyet on construction and carries an optional TransformMatrix
/// container through its getter and setter.
/// </summary>
internal sealed class RectangleShape : xap
{
    private TransformMatrix container;
    internal RectangleShape(RectangleF bounds, Drawable drawable) : base(bounds, drawable)
    {
        eyet = true;
    }


    internal TransformMatrix GetContainer()
    {
        return container;
    }

    internal void SetContainer(TransformMatrix value)
    {
        container = value;
    }
}

/// <summary>
/// Serializes mail merge settings into a binary stream as a header block followed by an ODSO
/// property block. The offset and length of each block are recorded in compat.ctbw.etlp and
/// compat.ctbw.etlq.
/// </summary>
internal sealed class MailMergeWriter
{
    private MailMergeSettings settings;
    private CompatHelper compat;
    private xrj stringTable;
    private BinaryWriter writer;

    public MailMergeWriter() { }

    /// <summary>
    /// Nothing is written when settings.fiid() is true. Otherwise the arguments are stored in
    /// fields first, because every helper below writes through them.
    /// </summary>
    internal void Write(MailMergeSettings mailMergeSettings, CompatHelper helper, xrj table, BinaryWriter output)
    {
        if (mailMergeSettings.fiid())
        {
            return;
        }

        settings = mailMergeSettings;
        compat = helper;
        stringTable = table;
        writer = output;
        // The header offset is taken before writing, and its length comes from WriteHeader's
        // return value.
        compat.ctbw.etlp.djsk = (int)writer.BaseStream.Position;
        compat.ctbw.etlp.djsl = WriteHeader(true);
        WriteOdso();
    }

    /// <returns>The header size in bytes.</returns>
    private int WriteHeader(bool includeTrailer)
    {
        int flags;
        MailMergeRecord dataRecord, headerRecord;
        int start = (int)writer.BaseStream.Position;
        bool hasData = StringHelper.IsValid(settings.DataSource);
        bool hasHeader = StringHelper.IsValid(settings.HeaderSource);
        // Bit layout of the first short: bit 0 is always set, bit 1 means a data source is
        // present, bit 2 means a header source is present, bits 3 to 6 hold the main document
        // type, bit 10 is set when blank lines are suppressed, and the destination is shifted to
        // bit 13. For example, a data source only, type 1, suppression on and destination 0 give
        // 1|2|8|0x400 = 0x40B.
        flags = 0;
        flags |= 1;
        flags |= hasData ? 2 : 0;
        flags |= hasHeader ? 4 : 0;
        flags |= ((int)settings.MainDocumentType & 0xF) << 3;
        flags |= !settings.DoNotSupressBlankLines ? 0x400 : 0;
        flags |= (int)settings.Destination << 0xD;
        writer.Write((short)flags);
        writer.Write((byte)(hasHeader ? 1 : 0));
        writer.Write((byte)0);
        writer.Write(settings.ActiveRecord);
        // Without a data source, the record is written with type None and the constant 65523 in
        // its index field. With one, the source string is added to the string table and the
        // returned index is stored.
        dataRecord = new MailMergeRecord();
        dataRecord.cueg = MailMergeDataType.None;
        dataRecord.cuen = 65523;
        if (hasData)
        {
            dataRecord.cueg = settings.DataType;
            dataRecord.cuen = stringTable.fbxc(3, settings.DataSource);
            dataRecord.cueh = settings.LinkToQuery;
            // Data type 0 additionally stores two values taken from settings.
            if (dataRecord.cueg == 0)
            {
                dataRecord.cuel = settings.fiie();
                dataRecord.cuem = settings.fiif();
            }
        }

        dataRecord.Write(writer);
        // The header record defaults to TextFile rather than None, but otherwise follows the same
        // rules as the data record.
        headerRecord = new MailMergeRecord();
        headerRecord.cueg = MailMergeDataType.TextFile;
        headerRecord.cuen = 65523;
        if (hasHeader)
        {
            headerRecord.cueg = settings.DataType;
            headerRecord.cuen = stringTable.fbxc(3, settings.HeaderSource);
            headerRecord.cueh = settings.LinkToQuery;
            if (headerRecord.cueg == 0)
            {
                headerRecord.cuel = settings.fiig();
                headerRecord.cuem = settings.fiih();
            }
        }

        headerRecord.Write(writer);
        int options = 0;
        options |= settings.ViewMergedData ? 1 : 0;
        // Subtraction binds tighter than the shift, so CheckErrors minus one is shifted left by 1.
        // For example, CheckErrors 2 contributes 2.
        options |= (int)settings.CheckErrors - 1 << 1;
        options |= !settings.MailAsAttachment ? 0x80 : 0;
        writer.Write((short)options);
        writer.Write((short)18080);
        // The query is cut to 255 characters and written after a short byte count computed by
        // EncodingProvider. A missing query writes just a zero count.
        if (StringHelper.IsValid(settings.Query))
        {
            string query = Truncate(settings.Query);
            writer.Write((short)EncodingProvider.GetByteCount(query));
            BinaryStringWriter.WriteStringBytes(query, writer);
        }
        else
        {
            writer.Write((short)0);
        }

        // StringTableIo writes the strings as one group. The second entry is always empty, and
        // includeTrailer adds one more empty string plus the main document type as an int.
        StringCollection strings = new StringCollection();
        strings.Add(settings.ConnectString);
        strings.Add(string.Empty);
        strings.Add(settings.MailSubject);
        strings.Add(settings.AddressFieldName);
        if (includeTrailer)
        {
            strings.Add(string.Empty);
        }

        StringTableIo.agun(writer, strings);
        if (includeTrailer)
        {
            writer.Write((int)settings.MainDocumentType);
        }

        // The returned size covers everything written since start, including the trailer when it
        // was requested.
        return (int)writer.BaseStream.Position - start;
    }

    /// <summary>
    /// Properties are written in id order. String properties with invalid values are left out,
    /// while int and short properties are always written. The block length is stored in compat at
    /// the end.
    /// </summary>
    private void WriteOdso()
    {
        compat.ctbw.etlq.djsk = (int)writer.BaseStream.Position;
        Odso odso = settings.Odso;
        WriteStringProperty(0, odso.UdlConnectString);
        WriteStringProperty(1, odso.TableName);
        WriteStringProperty(2, odso.DataSource);
        WriteIntProperty(16, (int)odso.DataSourceType);
        WriteShortProperty(17, (short)odso.ColumnDelimiter);
        WriteIntProperty(18, odso.FirstRowContainsColumnNames ? 1 : 0);
        WriteRecipientDatas();
        WriteFieldMapDatas();
        compat.ctbw.etlq.djsl = (int)writer.BaseStream.Position - compat.ctbw.etlq.djsk;
    }

    /// <summary>
    /// An empty collection writes nothing. Otherwise a type 21 record holds a collection header,
    /// and each has a 32-bit length field that is patched after the items are written. Both lengths
    /// run to the same end, so the record length also covers the collection header.
    /// </summary>
    private void WriteRecipientDatas()
    {
        OdsoRecipientDataCollection recipients = settings.Odso.RecipientDatas;
        if (recipients.Count == 0)
        {
            return;
        }

        int recordLengthPosition = BeginLongRecord(21);
        int recordStart = (int)writer.BaseStream.Position;
        int collectionLengthPosition = BeginLongCollection(recipients.Count);
        int collectionStart = (int)writer.BaseStream.Position;
        foreach (OdsoRecipientData recipient in recipients)
        {
            WriteRecipientData(recipient);
        }

        PatchLongLength(recordLengthPosition, recordStart);
        PatchLongLength(collectionLengthPosition, collectionStart);
    }

    /// <summary>
    /// Only inactive recipients write property 1. A zero Hash and a null UniqueTag are left out.
    /// Every recipient ends with the end marker.
    /// </summary>
    private void WriteRecipientData(OdsoRecipientData recipient)
    {
        if (!recipient.Active)
        {
            WriteByteProperty(1, (byte)0);
        }

        WriteIntProperty(2, recipient.Column);
        if (recipient.Hash != 0)
        {
            WriteIntProperty(3, recipient.Hash);
        }

        if (recipient.UniqueTag != null)
        {
            WriteBytesProperty(4, recipient.UniqueTag);
        }

        WriteEndRecord();
    }

    /// <summary>
    /// Same layout as the recipient block, but with type 22 and 16-bit length fields.
    /// </summary>
    private void WriteFieldMapDatas()
    {
        OdsoFieldMapDataCollection fieldMaps = settings.Odso.FieldMapDatas;
        if (fieldMaps.Count == 0)
        {
            return;
        }

        int recordLengthPosition = BeginShortRecord(22);
        int recordStart = (int)writer.BaseStream.Position;
        int collectionLengthPosition = BeginShortCollection(fieldMaps.Count);
        int collectionStart = (int)writer.BaseStream.Position;
        foreach (OdsoFieldMapData fieldMap in fieldMaps)
        {
            WriteFieldMapData(fieldMap);
        }

        PatchShortLength(recordLengthPosition, recordStart);
        PatchShortLength(collectionLengthPosition, collectionStart);
    }

    private void WriteFieldMapData(OdsoFieldMapData fieldMap)
    {
        // Only Column mappings write properties. Null and any other type write just the end
        // marker, so each item still occupies one entry.
        switch (fieldMap.Type)
        {
            case OdsoFieldMappingType.Column:
                WriteIntProperty(1, 1);
                WriteStringProperty(2, fieldMap.Name);
                WriteStringProperty(3, fieldMap.MappedName);
                WriteIntProperty(4, fieldMap.Column);
                WriteEndRecord();
                return;
            case OdsoFieldMappingType.Null:
            default:
                WriteEndRecord();
                return;
        }
    }

    /// <summary>
    /// Writes the type, the constant -1 and a 32-bit zero that PatchLongLength overwrites later.
    /// The return value is that field's position.
    /// </summary>
    private int BeginLongRecord(int recordType)
    {
        writer.Write((short)recordType);
        writer.Write((short)(-1));
        int position = (int)writer.BaseStream.Position;
        writer.Write(0);
        return position;
    }

    private int BeginShortRecord(int recordType)
    {
        writer.Write((short)recordType);
        int position = (int)writer.BaseStream.Position;
        writer.Write((short)0);
        return position;
    }

    /// <summary>
    /// Collection header: 0, 4, the item count as an int, 1, -1, and then the 32-bit length field
    /// to patch.
    /// </summary>
    private int BeginLongCollection(int count)
    {
        writer.Write((short)0);
        writer.Write((short)4);
        writer.Write(count);
        writer.Write((short)1);
        writer.Write((short)(-1));
        int position = (int)writer.BaseStream.Position;
        writer.Write(0);
        return position;
    }

    private int BeginShortCollection(int count)
    {
        writer.Write((short)0);
        writer.Write((short)4);
        writer.Write(count);
        writer.Write((short)1);
        int position = (int)writer.BaseStream.Position;
        writer.Write((short)0);
        return position;
    }

    /// <summary>
    /// Seeks back to overwrite the length, then returns to the end so writing continues after the
    /// data. This requires the base stream to be seekable.
    /// </summary>
    private void PatchLongLength(int lengthPosition, int start)
    {
        int end = (int)writer.BaseStream.Position;
        int length = end - start;
        writer.BaseStream.Position = lengthPosition;
        writer.Write(length);
        writer.BaseStream.Position = end;
    }

    private void PatchShortLength(int lengthPosition, int start)
    {
        int end = (int)writer.BaseStream.Position;
        short length = (short)(end - start);
        writer.BaseStream.Position = lengthPosition;
        writer.Write(length);
        writer.BaseStream.Position = end;
    }

    /// <summary>
    /// Invalid values are skipped entirely, including the id. The text is cut to 255 characters and
    /// encoded as UTF-16, so 10 characters give a byte count of 20.
    /// </summary>
    private void WriteStringProperty(int id, string value)
    {
        if (!StringHelper.IsValid(value))
        {
            return;
        }

        writer.Write((short)id);
        value = Truncate(value);
        byte[] bytes = Encoding.Unicode.GetBytes(value);
        writer.Write((short)bytes.Length);
        writer.Write(bytes);
    }

    private void WriteIntProperty(int id, int value)
    {
        writer.Write((short)id);
        writer.Write((short)4);
        writer.Write(value);
    }

    private void WriteShortProperty(int id, short value)
    {
        writer.Write((short)id);
        writer.Write((short)2);
        writer.Write(value);
    }

    private void WriteByteProperty(int id, byte value)
    {
        writer.Write((short)id);
        writer.Write((short)1);
        writer.Write(value);
    }

    /// <summary>
    /// The length prefix is the array length cast to short, followed by the bytes exactly as given.
    /// </summary>
    private void WriteBytesProperty(int id, byte[] value)
    {
        writer.Write((short)id);
        writer.Write((short)value.Length);
        writer.Write(value);
    }

    /// <summary>
    /// The end marker is two zero shorts, four bytes in all.
    /// </summary>
    private void WriteEndRecord()
    {
        writer.Write((short)0);
        writer.Write((short)0);
    }

    /// <summary>
    /// Keeps at most the first 255 characters. Shorter text is returned unchanged.
    /// </summary>
    private static string Truncate(string text)
    {
        if (text.Length <= 255)
        {
            return text;
        }

        return text.Substring(0, 255);
    }
}

/// <summary>
/// Sequential layout for marshaling. Each string field becomes an inline buffer of 32 or 128
/// characters, longer strings are truncated to fit, and CharSet.Auto chooses the character width.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal sealed class NativeHeader
{
    private readonly int size;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    internal string title;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string description;
    internal EnumFlags payload;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string subject;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string comments;
    internal NativeHeader()
    {
        // Stores the marshaled size of this instance, cast through short.
        size = (short)Marshal.SizeOf(this);
    }
}

/// <summary>
/// Forwards both operations to KeyExchange2. Only Transform converts a CryptoException3 into
/// CodecException2 with code 47, keeping the original exception as the inner one.
/// </summary>
internal sealed class WrappingTransformer : IBlockProcessor
{
    private readonly KeyExchange2 keyExchange;
    internal WrappingTransformer(KeyExchange2 exchange)
    {
        keyExchange = exchange;
    }

    public BigNumber Transform(BigNumber value)
    {
        try
        {
            return keyExchange.ComputeRemoteValue(value);
        }
        catch (CryptoException3 ex)
        {
            throw new CodecException2((short)47, ex);
        }
    }

    public BigNumber TransformWithKeys(byte[] first, byte[] second, byte[] third)
    {
        return keyExchange.ComputeLocalValue(first, second, third);
    }
}

/// <summary>
/// Ordering rules, applied in turn: mode value first. Within mode 1, the normalized score decides.
/// Otherwise pairs whose two etpe() values are within 1.0 of each other sort first, then average
/// (ties within 0.5), then normalized score (ties within 0.1), then the absolute width difference
/// between the two parts.
/// </summary>
internal sealed class PositionComparer : IComparer<PairScorer>
{
    public PositionComparer() { }

    public int Compare(PairScorer x, PairScorer y)
    {
        if (x.GetMode() != y.GetMode())
        {
            // Subtracting the mode values gives ascending order. For example, modes 0 and 2 give
            // -2.
            return (int)x.GetMode() - (int)y.GetMode();
        }

        if (x.GetMode() == (mg)1)
        {
            return Math.Sign(x.GetNormalizedScore() - y.GetNormalizedScore());
        }

        // An x whose two values lie within 1.0 comes before a y whose values do not, and the
        // reverse also holds. When both or neither qualify, comparison moves on to the average.
        if (FloatComparer.ztq((double)x.GetFirst().etpe(), (double)x.GetSecond().etpe(), 1.0))
        {
            if (!FloatComparer.ztq((double)y.GetFirst().etpe(), (double)y.GetSecond().etpe(), 1.0))
            {
                return -1;
            }
        }
        else if (FloatComparer.ztq((double)y.GetFirst().etpe(), (double)y.GetSecond().etpe(), 1.0))
        {
            return 1;
        }

        if (!FloatComparer.ztq((double)x.GetAverage(), (double)y.GetAverage(), 0.5))
        {
            return Math.Sign(x.GetAverage() - y.GetAverage());
        }

        // 0.10000000149011612 is the float 0.1 widened to double.
        if (!FloatComparer.ztq((double)x.GetNormalizedScore(), (double)y.GetNormalizedScore(), 0.10000000149011612))
        {
            return Math.Sign(x.GetNormalizedScore() - y.GetNormalizedScore());
        }

        return Math.Sign(Math.Abs(x.GetFirst().etpf().Width - x.GetSecond().etpf().Width) - Math.Abs(y.GetFirst().etpf().Width - y.GetSecond().etpf().Width));
    }
}

/// <summary>
/// Holds optional formatting, borders and shading. Clone copies each non-null part through that
/// part's own copy method and leaves null parts null.
/// </summary>
internal sealed class FormatSet
{
    private LayoutOptions3 formatting;
    private DocumentSettingsSet borders;
    private ContainerNode shading;
    public FormatSet() { }

    internal LayoutOptions3 GetFormatting()
    {
        return formatting;
    }

    internal void SetFormatting(LayoutOptions3 value)
    {
        formatting = value;
    }

    internal DocumentSettingsSet GetBorders()
    {
        return borders;
    }

    internal void SetBorders(DocumentSettingsSet value)
    {
        borders = value;
    }

    internal ContainerNode GetShading()
    {
        return shading;
    }

    internal void SetShading(ContainerNode value)
    {
        shading = value;
    }

    internal FormatSet Clone()
    {
        FormatSet copy = new FormatSet();
        if (formatting != null)
        {
            copy.formatting = formatting.Copy();
        }

        if (borders != null)
        {
            copy.borders = borders.cuou();
        }

        if (shading != null)
        {
            copy.shading = shading.abzz();
        }

        return copy;
    }
}

internal sealed class RenderState : ReferenceBase
{
    internal IndentSpec section;
    internal uint offset;
    internal int start;
    internal int length;
    internal ShapeBorder border;
    internal bool visible;
    internal uint color;
    internal int weight;
    internal bool bold;
    internal int top;
    internal int bottom;
    internal int left;
    internal int right;
    internal int spacing;
    internal int gutter;
    internal int padding;
    internal int indent;
    internal int tab;
    /// <summary>
    /// Readonly, so the list instance lives as long as the state and is filled in place.
    /// </summary>
    internal readonly List<RunBuilder> items = new List<RunBuilder>();
    public RenderState() { }
}

internal sealed class PairSwapper : NodeVisitorBase
{
    public PairSwapper() { }

    /// <summary>
    /// The visitor has no fields, so one shared Instance serves every caller.
    /// </summary>
    public static readonly PairSwapper Instance = new PairSwapper();
    /// <summary>
    /// The value obtained first from bacu is passed to back first. If bacu removes the top entry
    /// and back pushes, the top two entries trade places.
    /// </summary>
    public override void ReverseTopPair(EvalStack stack)
    {
        CoordinateValue first = stack.bacu();
        CoordinateValue second = stack.bacu();
        stack.back(first);
        stack.back(second);
    }
}
