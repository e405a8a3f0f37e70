/*
 * Holds five unrelated helpers. BlockEncoder writes a header of 11, 13 or 23-plus bytes and then
 * the payload into one shared cursor, reads the buffer back and caps its length; FinishStream adds
 * whole padding blocks and resets the cursor. LayoutProcessor replaces each bundle entry with the
 * lists that survive up to five rounds of splitting. DocumentSanitizer strips whichever document
 * parts a flags value selects. MathTextExtractor is a visitor that builds LaTeX-style text for
 * each math zone in a private buffer and flushes it at the zone's end, while DataPacker reads
 * indexed records and spreads their encoding over three memory streams.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

internal sealed class BlockEncoder : BlockTransform2
{
    /// <summary>
    /// Supplies the version check and character class that pick the overhead and the header layout.
    /// </summary>
    protected readonly EncryptedInput Context;
    /// <summary>
    /// Shared output buffer: every BuildPacket appends to it, and only FinishStream resets it, so
    /// plain EncodeFrame calls accumulate bytes between resets.
    /// </summary>
    protected readonly IByteCursor Cursor;
    /// <summary>
    /// Read from the cursor's Position() at construction; it is the unit of padding and the divisor
    /// in BlockCount.
    /// </summary>
    protected readonly int BlockSize;
    /// <summary>
    /// Rounding slack added before dividing in BlockCount.
    /// </summary>
    protected readonly int Overhead;
    /// <summary>
    /// Upper bound on the length TrimToMax lets through.
    /// </summary>
    protected readonly int MaxLength;
    
    public BlockEncoder(EncryptedInput context, IByteCursor cursor)
    {
        Context = context;
        Cursor = cursor;
        // ClampBlockSize takes the cursor through its IByteBuffer2 view.
        MaxLength = ClampBlockSize(context, cursor);
        BlockSize = cursor.Position();
        // The overhead is fixed at 4 only when the version check passes and aytp() reports 20;
        // otherwise it is an eighth of the block size, e.g. BlockSize 16 gives 2.
        if (ProtocolVersion.dnrt(context) && ((IByteBuffer2)cursor).aytp() == 20)
        {
            Overhead = 4;
        }
        else
        {
            Overhead = BlockSize / 8;
        }
    }

    /// <summary>
    /// Returns the buffer's aytp() value, lowered to at most 10 when the context's cwtr().ceyo()
    /// flag is set, e.g. 20 becomes 10, while 6 stays 6.
    /// </summary>
    protected static int ClampBlockSize(EncryptedInput context, IByteBuffer2 buffer)
    {
        int limit = buffer.aytp();
        if (context.cwtr().ceyo())
        {
            limit = Math.Min(limit, 10);
        }
        return limit;
    }
    
    public int MaxPayload() => MaxLength;
    
    /// <summary>
    /// Same as BuildPacket with no extra bytes.
    /// </summary>
    public byte[] EncodeFrame(long sequence, short kind, byte[] data, int offset, int count) =>
        BuildPacket(sequence, kind, null, data, offset, count);

    /// <summary>
    /// Picks one of three header layouts, writes it and the payload slice to the cursor, then
    /// returns the buffer's contents as read by ayto(), trimmed to MaxLength. FrameLength must
    /// report the same header sizes, or FinishStream pads by the wrong amount.
    /// </summary>
    public byte[] BuildPacket(long sequence, short kind, byte[] extra, byte[] data, int offset, int count)
    {
        byte[] doData;
        int originalByteCount;
        byte[] idField;

        CharacterClass characterClass = Context.cwtu();

        // Short layout of 11 bytes: sequence at offset 0, kind at 8, count at 9.
        if (characterClass.IsGrave())
        {
            idField = new byte[11];
            BigEndianWriter.eoqy(sequence, idField, 0);
            BigEndianWriter.eoqw(kind, idField, 8);
            BigEndianWriter.eoqx(count, idField, 9);
            ((IByteBuffer2)Cursor).aytp(idField, 0, idField.Length);
        }
        else if (!ByteUtil.bxfy(extra))
        {
            originalByteCount = extra.Length;
            // Layout: -1 at 0, the constant 25 at 8 and 10 in place of kind, the extra length at
            // 9, the character class at 11, the sequence at 13, the extra bytes from 21, and the
            // count right after them; e.g. 5 extra bytes give a 28-byte header with the count at
            // offset 26.
            doData = new byte[23 + originalByteCount];
            BigEndianWriter.eoqy(-1L, doData, 0);
            BigEndianWriter.eoqw((short)25, doData, 8);
            BigEndianWriter.eoqw(originalByteCount, doData, 9);
            BigEndianWriter.eoqw((short)25, doData, 10);
            BigEndianWriter.eoqw(characterClass, doData, 11);
            BigEndianWriter.eoqy(sequence, doData, 13);
            Array.Copy(extra, 0, doData, 21, originalByteCount);
            BigEndianWriter.eoqx(count, doData, 21 + originalByteCount);
            ((IByteBuffer2)Cursor).aytp(doData, 0, doData.Length);
        }
        else
        {
            // Default 13-byte layout: sequence at 0, kind at 8, character class at 9, count at 11.
            byte[] emField = new byte[13];
            BigEndianWriter.eoqy(sequence, emField, 0);
            BigEndianWriter.eoqw(kind, emField, 8);
            BigEndianWriter.eoqw(characterClass, emField, 9);
            BigEndianWriter.eoqx(count, emField, 11);
            ((IByteBuffer2)Cursor).aytp(emField, 0, emField.Length);
        }

        ((IByteBuffer2)Cursor).aytp(data, offset, count);
        // The payload slice is appended after whichever header was written, so the returned bytes
        // are header then data.
        return TrimToMax(((IByteBuffer2)Cursor).ayto());
    }
    
    /// <summary>
    /// Same as FinishStream with no extra bytes.
    /// </summary>
    public byte[] EncodeFrameWithPadding(long sequence, short kind, byte[] data, int offset, int count, int paddedCount, byte[] padding) =>
        FinishStream(sequence, kind, null, data, offset, count, paddedCount, padding);

    /// <summary>
    /// Builds the packet first, then writes enough whole padding blocks to fill the gap between the
    /// real and the padded size, one extra padding byte, and resets the cursor for the next frame.
    /// The returned packet was taken before the padding writes.
    /// </summary>
    public byte[] FinishStream(long sequence, short kind, byte[] extra, byte[] data, int offset, int count, int paddedCount, byte[] padding)
    {
        byte[] packet = BuildPacket(sequence, kind, extra, data, offset, count);
        int headerLength = FrameLength(extra);
        // Example with BlockSize 16, Overhead 2, a 13-byte header, count 10 and paddedCount 40:
        // BlockCount(53) is 3 and BlockCount(23) is 1, so 2 blocks are written.
        int remaining = BlockCount(headerLength + paddedCount) - BlockCount(headerLength + count);
        
        // Decrementing before the test runs the body exactly remaining times, and none when
        // remaining is zero or negative. Each pass writes BlockSize bytes of padding from index 0.
        while ((remaining = remaining - 1) >= 0)
        {
            ((IByteBuffer2)Cursor).aytp(padding, 0, BlockSize);
        }
        
        ((IByteBuffer2)Cursor).aytp(padding, 0, 1);
        // Clearing here keeps the header and padding of this frame out of the next one.
        Cursor.Reset();
        return packet;
    }

    /// <summary>
    /// Integer division after adding Overhead; with BlockSize 16 and Overhead 2, 30 maps to 2 and
    /// 29 to 1.
    /// </summary>
    protected int BlockCount(int value)
    {
        return (value + Overhead) / BlockSize;
    }
    /// <summary>
    /// Mirrors the three header sizes of BuildPacket and uses the same tests in the same order.
    /// </summary>
    protected int FrameLength(byte[] data)
    {
        if (Context.cwtu().IsGrave())
        {
            return 11;
        }
        if (!ByteUtil.bxfy(data))
        {
            return 23 + data.Length;
        }
        return 13;
    }

    /// <summary>
    /// Arrays within MaxLength come back as the same instance; longer ones are passed to
    /// ByteUtil.bxfu with the limit.
    /// </summary>
    protected byte[] TrimToMax(byte[] data)
    {
        if (data.Length <= MaxLength)
        {
            return data;
        }
        return ByteUtil.bxfu(data, MaxLength);
    }
}

internal sealed partial class LayoutProcessor : IConsumer<MessageBundle>
{
    public LayoutProcessor()
    {
    }

    /// <summary>
    /// Each entry may become zero, one or many entries, because every entry is replaced by the
    /// output of Split.
    /// </summary>
    public void Consume(MessageBundle value)
    {
        value.SetEntries(value.GetEntries().SelectMany(Split).ToArray());
    }
    
    /// <summary>
    /// Runs splitting rounds. Each round splits every pending list with bklm for the current round
    /// number, keeps the pieces that pass the filter delegate and queues the rest for the next
    /// round. Lists still queued when the loop stops never reach the result.
    /// </summary>
    private static IEnumerable<OrderedItemList> Split(OrderedItemList value)
    {
        var result = new List<OrderedItemList>();
        var toProcess = new List<OrderedItemList> { value };
        var iteration = 0;

        do
        {
            var next = new List<OrderedItemList>();

            foreach (var data in toProcess)
            {
                var inner = bklm(data, iteration).ToArray();
                // The delegate is created from the shared instance on first use and cached in a
                // static field for later calls.
                var allowed = inner.Where(DelegateCache.NonEmptyFilter ?? (DelegateCache.NonEmptyFilter = DelegateCache.Instance.bklv)).ToArray();
                result.AddRange(allowed);

                // Except compares with the lists' default equality and yields distinct elements,
                // so duplicate rejected pieces are queued once.
                next.AddRange(inner.Except(allowed));
            }

            iteration++;
            toProcess = next;
        } while (NeedsSplit(toProcess, iteration));

        return result;
    }

    /// <summary>
    /// False for null. Otherwise true when the number of distinct keys differs from the item count,
    /// e.g. keys a, a, b against 3 items.
    /// </summary>
    private static bool HasDuplicateKeys(OrderedItemList d)
    {
        return d != null &&
               d.GetDistinctKeys().Count() !=
               d.GetItems().Count;
    }

    /// <summary>
    /// Iteration is incremented before this test, so rounds run with numbers 0 to 4, at most five
    /// in all. The loop also stops early once no queued list passes the cached child check.
    /// </summary>
    private static bool NeedsSplit(IEnumerable<OrderedItemList> data, int it)
    {
        return data.Any(DelegateCache.HasChildren ?? (DelegateCache.HasChildren = DelegateCache.Instance.bklw)) &&
               it <= 4;
    }
    
    /// <summary>
    /// The X, Y, width and height tolerances start at 15, 10, 30 and 10 and halve each round; round
    /// 2 gives 3.75, 2.5, 7.5 and 2.5.
    /// </summary>
    private static LayoutMargins CreateTolerance(int it)
    {
        var result = new LayoutMargins();
        result.azjy(Scale(15.0, it));
        result.azjz(Scale(10.0, it));
        result.azka(Scale(30.0, it));
        result.azkb(Scale(10.0, it));
        return result;
    }

    /// <summary>
    /// Divides by 2 to the power degree; degree 0 returns the value unchanged.
    /// </summary>
    private static double Scale(double value, int degree)
    {
        return value / Math.Pow(2.0, degree);
    }

    /// <summary>
    /// Both frame sets match only if each of the four rectangle components from adxx() lies within
    /// its own tolerance.
    /// </summary>
    private static bool AreClose(FrameSet a, FrameSet b, LayoutMargins accuracy)
    {
        var aXY = a.adxx();
        var bXY = b.adxx();

        return FloatComparer.IsWithin(aXY.X, bXY.X, accuracy.azjy()) 
               && FloatComparer.IsWithin(aXY.Y, bXY.Y, accuracy.azjz())
               && FloatComparer.IsWithin(aXY.Width, bXY.Width, accuracy.azka())
               && FloatComparer.IsWithin(aXY.Height, bXY.Height, accuracy.azkb());
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        public static readonly DelegateCache Instance = new DelegateCache();
        public static Func<OrderedItemList, bool> NonEmptyFilter;
        public static Func<FormattedValue, float> SelectWidth;
        public static Func<FormattedValue, float> SelectHeight;
        public static Func<IEnumerable<FormattedValue>, bool> AnyOverlap;
        public static Func<IEnumerable<FormattedValue>, OrderedItemList> MergeGroup;
        public static Func<OrderedItemList, bool> HasChildren;
    }    

    private sealed class LayoutState
    {
        public LayoutMargins Tolerance;
    }
}

internal static class DocumentSanitizer
{
    /// <summary>
    /// Each flag is tested on its own and the actions run in this fixed order; a value with no
    /// flags set leaves the document untouched.
    /// </summary>
    internal static void Sanitize(Document d, RemoveDocumentInformationType e)
    {
        if ((e & RemoveDocumentInformationType.Comments) != 0)
        {
            RemoveComments(d);
        }

        if ((e & RemoveDocumentInformationType.Revisions) != 0)
        {
            AcceptRevisions(d);
        }

        if ((e & RemoveDocumentInformationType.DocumentProperties) != 0)
        {
            ClearDocumentProperties(d);
        }

        if ((e & RemoveDocumentInformationType.RemovePersonalInformation) != 0)
        {
            ClearPersonalInformation(d);
            // Besides clearing the fields, this raises the document's own
            // RemovePersonalInformation flag.
            d.RemovePersonalInformation = true;
        }

        if ((e & RemoveDocumentInformationType.CustomXmlData) != 0)
        {
            RemoveCustomXml(d);
        }

        if ((e & RemoveDocumentInformationType.HeadersFootersAndWatermarks) != 0)
        {
            RemoveHeadersFooters(d);
        }

        if ((e & RemoveDocumentInformationType.HiddenText) != 0)
        {
            RemoveHiddenText(d);
        }

        if ((e & RemoveDocumentInformationType.HiddenShapes) != 0)
        {
            RemoveHiddenShapes(d);
        }
    }

    /// <summary>
    /// Blanks four built-in identity fields and removes three named custom properties, leaving all
    /// other custom properties in place.
    /// </summary>
    internal static void ClearPersonalInformation(Document d)
    {
        var docProps = d.BuiltInDocumentProperties;
        docProps.Author = string.Empty;
        docProps.Company = string.Empty;
        docProps.LastSavedBy = string.Empty;
        docProps.Manager = string.Empty;

        var customDocProps = d.CustomDocumentProperties;
        customDocProps.Remove("_MarkAsFinal");
        customDocProps.Remove("DigitalSignature");
        customDocProps.Remove("DigitalSignature.Comments");
    }

    /// <summary>
    /// Every node list is copied with ToArray before removal, so removing nodes does not disturb
    /// the enumeration. Range starts and ends go first, then the comments themselves.
    /// </summary>
    private static void RemoveComments(Document d)
    {
        foreach (Node node in d.GetChildNodes(NodeType.CommentRangeStart, true).ToArray())
        {
            node.Remove();
        }

        foreach (Node node in d.GetChildNodes(NodeType.CommentRangeEnd, true).ToArray())
        {
            node.Remove();
        }

        foreach (Comment comment in d.GetChildNodes(NodeType.Comment, true).ToArray().Cast<Comment>())
        {
            // Only comments whose ParentId is -1 are removed explicitly; nodes that no longer have
            // a parent are skipped.
            if (comment.ParentId == -1 && comment.ParentNode != null)
            {
                comment.Remove();
            }
        }
    }

    /// <summary>
    /// After accepting all revisions, the cwit flag on fdfb() is cleared.
    /// </summary>
    private static void AcceptRevisions(Document d)
    {
        d.AcceptAllRevisions();
        d.fdfb().cwit = false;
    }

    /// <summary>
    /// Removes every custom property, blanks ten built-in text properties and resets LastPrinted to
    /// DateTime.MinValue.
    /// </summary>
    private static void ClearDocumentProperties(Document d)
    {
        d.CustomDocumentProperties.Clear();

        var docProps = d.BuiltInDocumentProperties;
        docProps.Author = string.Empty;
        docProps.Category = string.Empty;
        docProps.Comments = string.Empty;
        docProps.Company = string.Empty;
        docProps.ContentStatus = string.Empty;
        docProps.HyperlinkBase = string.Empty;
        docProps.Keywords = string.Empty;
        docProps.LastSavedBy = string.Empty;
        docProps.Manager = string.Empty;
        docProps.Title = string.Empty;
        docProps.LastPrinted = DateTime.MinValue;
    }

    private static void RemoveCustomXml(Document d)
    {
        d.CustomXmlParts.Clear();
    }

    /// <summary>
    /// Every header and footer of every section is removed; both lists are snapshotted first.
    /// </summary>
    private static void RemoveHeadersFooters(Document d)
    {
        foreach (Section section in d.Sections.ToArray())
        {
            foreach (HeaderFooter header in section.HeadersFooters.ToArray())
            {
                header.Remove();
            }
        }
    }

    /// <summary>
    /// Removes every run whose font is hidden, then clears the hidden flag on every paragraph mark;
    /// the paragraphs stay even if they end up empty.
    /// </summary>
    private static void RemoveHiddenText(Document d)
    {
        foreach (Run run in d.GetChildNodes(NodeType.Run, true).ToArray().Cast<Run>())
        {
            if (run.Font.Hidden && run.ParentNode != null)
            {
                run.Remove();
            }
        }

        foreach (Paragraph paragraph in d.GetChildNodes(NodeType.Paragraph, true).ToArray().Cast<Paragraph>())
        {
            paragraph.ParagraphBreakFont.Hidden = false;
        }
    }

    /// <summary>
    /// Plain shapes are removed first, then group shapes; a hidden group is removed together with
    /// whatever it contains.
    /// </summary>
    private static void RemoveHiddenShapes(Document d)
    {
        foreach (ShapeBase shape in d.GetChildNodes(NodeType.Shape, true).ToArray().Cast<ShapeBase>())
        {
            if (shape.Hidden && shape.ParentNode != null)
            {
                shape.Remove();
            }
        }

        foreach (GroupShape groupShape in d.GetChildNodes(NodeType.GroupShape, true).ToArray().Cast<GroupShape>())
        {
            if (groupShape.Hidden && groupShape.ParentNode != null)
            {
                groupShape.Remove();
            }
        }
    }
}

internal sealed class MathTextExtractor : TextExporterBase
{
    /// <summary>
    /// Collects the LaTeX text of the current math zone; it is flushed into the exporter's buffer
    /// and emptied when an OMath node ends.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StringBuilder mathBuffer = new StringBuilder();

    /// <summary>
    /// Count of open OfficeMath nodes; while it is non-zero, runs are written to mathBuffer instead
    /// of the normal buffer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int depth;

    /// <summary>
    /// Set between the start and end of a FunctionName; it decides whether Limit or LowerLimit
    /// writes the underscore.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inFunctionName;

    /// <summary>
    /// Set by a Limit start and cleared by its end; together with inUpperLimit it suppresses runs
    /// already written by the UpperLimit start.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inLimit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inUpperLimit;

    /// <summary>
    /// Set by a LowerLimit and cleared when the enclosing Function ends; while set, Function
    /// arguments get no braces.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasLowerLimit;

    internal MathTextExtractor()
    {
    }

    /// <summary>
    /// Writes the opening LaTeX text for each math node type and then lets the visitor walk into
    /// the children, whose runs fill in the content. Any type not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override VisitorAction VisitOfficeMathStart(OfficeMath math)
    {
        depth++;
        switch (math.MathObjectType)
        {
            case MathObjectType.OMath:
                // Only an OMath that is not nested in another math node gets an opening delimiter;
                // inside an OMathPara the paragraph has already written one.
                if (math.ParentNode.NodeType != NodeType.OfficeMath)
                {
                    var str = MathDelimiters.cduf(math.DisplayType, GetOptions());
                    GetCurrentBuffer().Append(str);
                }

                break;
            case MathObjectType.OMathPara:
                var str1 = MathDelimiters.cduf(math.DisplayType, GetOptions());
                GetCurrentBuffer().Append(str1);
                break;
            case MathObjectType.Accent:
                var accent = (AccentNode) math.fhfc();
                mathBuffer.Append(accent.dqit());
                break;
            case MathObjectType.Delimiter:
                mathBuffer.Append(@"\left");
                var delimiter = (AccentCharacter)math.fhfc();
                // The opening character comes from afrq(); the closing one is written from afrr()
                // at the node's end.
                mathBuffer.Append(MathDelimiters.cdug(delimiter.afrq()));
                break;
            case MathObjectType.Degree:
                // An empty degree writes nothing, so a plain root stays \sqrt{...} instead of
                // getting an empty [].
                if (math.HasChildNodes)
                {
                    mathBuffer.Append('[');
                }

                break;
            case MathObjectType.Argument:
                var parent = (OfficeMath)math.ParentNode;
                // These parents need their argument as a braced group; the closing brace is
                // written in VisitOfficeMathEnd.
                if (parent.MathObjectType == MathObjectType.Radical ||
                    parent.MathObjectType == MathObjectType.Accent ||
                    parent.MathObjectType == MathObjectType.GroupCharacter ||
                    parent.MathObjectType == MathObjectType.UpperLimit ||
                    parent.MathObjectType == MathObjectType.Function && !hasLowerLimit)
                {
                    mathBuffer.Append('{');
                }
                break;
            case MathObjectType.Fraction:
                var frac = (FractionNode) math.fhfc();
                // A fraction without a bar becomes \binom; the Numerator and Denominator cases
                // then add the two braced groups, as in \frac{a}{b}.
                mathBuffer.Append(frac.dfmd() == BarType.NoBar ? @"\binom" : @"\frac");
                break;
            case MathObjectType.Denominator:
                mathBuffer.Append('{');
                break;
            case MathObjectType.Numerator:
                mathBuffer.Append('{');
                break;
            case MathObjectType.FunctionName:
                inFunctionName = true;
                // The function name's runs follow the backslash, so a name run "sin" yields \sin.
                mathBuffer.Append('\\');
                break;
            case MathObjectType.GroupCharacter:
                var groupChar = (GroupCharacterNode)math.fhfc();
                mathBuffer.Append(groupChar.cobz());
                break;
            case MathObjectType.Limit:
                inLimit = true;
                // Inside a function name, the underscore waits until the Limit under a LowerLimit;
                // outside one, the LowerLimit writes it itself.
                if (inFunctionName && ((OfficeMath)math.ParentNode).MathObjectType == MathObjectType.LowerLimit)
                {
                    mathBuffer.Append('_');
                }
                break;
            case MathObjectType.LowerLimit:
                hasLowerLimit = true;
                if (!inFunctionName)
                {
                    mathBuffer.Append('_');
                }

                break;
            case MathObjectType.UpperLimit:
                inUpperLimit = true;
                mathBuffer.Append(@"\overset");
                // The limit's text is copied here from the child Limit's direct runs, so VisitRun
                // skips those runs when they are visited later.
                var str2 = GetChildText(math, MathObjectType.Limit);
                mathBuffer.Append('{');
                mathBuffer.Append(str2);
                mathBuffer.Append('}');
                break;
            case MathObjectType.Matrix:
                mathBuffer.Append(@"\begin{matrix}");
                break;
            case MathObjectType.NAry:
                var nAry = (MathNAry) math.fhfc();
                mathBuffer.Append(nAry.ajss());
                break;
            case MathObjectType.Radical:
                mathBuffer.Append(@"\sqrt");
                break;
            case MathObjectType.SubscriptPart:
                mathBuffer.Append("_{");
                break;
            case MathObjectType.SuperscriptPart:
                mathBuffer.Append("^{");
                break;
            case MathObjectType.Bar:
            case MathObjectType.BorderBox:
            case MathObjectType.Box:
            case MathObjectType.Array:
            case MathObjectType.Function:
            case MathObjectType.MatrixRow:
            case MathObjectType.Phantom:
            case MathObjectType.PreSubSuperscript:
            case MathObjectType.Subscript:
            case MathObjectType.SubSuperscript:
            case MathObjectType.Superscript:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Closes what the matching start wrote. Depth is decreased first, so when a top-level OMath
    /// ends its trailing runs have already gone to mathBuffer.
    /// </summary>
    public override VisitorAction VisitOfficeMathEnd(OfficeMath math)
    {
        depth--;
        switch (math.MathObjectType)
        {
            case MathObjectType.OMath:
                // The whole zone is flushed, passed through AddSpacing only when the options'
                // bang() flag is set, and the buffer is cleared so the next zone starts empty.
                var str = GetOptions().bang() ? AddSpacing(mathBuffer) : mathBuffer;
                GetCurrentBuffer().Append(str);
                mathBuffer.Length = 0;
                if (math.ParentNode.NodeType != NodeType.OfficeMath)
                {
                    var str1 = MathDelimiters.cdug(math.DisplayType, GetOptions());
                    GetCurrentBuffer().Append(str1);
                }

                break;
            case MathObjectType.OMathPara:
                var str2 = MathDelimiters.cdug(math.DisplayType, GetOptions());
                GetCurrentBuffer().Append(str2);
                break;
            case MathObjectType.Accent:
                var accent = (AccentNode) math.fhfc();
                // Only the accent whose dqit() value is 831 gets a closing brace here.
                if (accent.dqit() == 831)
                {
                    mathBuffer.Append('}');
                }
                break;
            case MathObjectType.Delimiter:
                mathBuffer.Append(@"\right");
                var delimiter = (AccentCharacter)math.fhfc();
                mathBuffer.Append(MathDelimiters.cdug(delimiter.afrr()));
                break;
            case MathObjectType.Degree:
                if (math.HasChildNodes)
                {
                    mathBuffer.Append(']');
                }

                break;
            case MathObjectType.Argument:
                var parent = (OfficeMath)math.ParentNode;
                if (parent.MathObjectType == MathObjectType.MatrixRow)
                {
                    // A cell of a matrix row is followed by " &" when fhgc() returns false for it.
                    if (math.fhgc() == false)
                    {
                        mathBuffer.Append(" &");
                    }
                }
                else if (parent.MathObjectType == MathObjectType.Radical ||
                         parent.MathObjectType == MathObjectType.Accent ||
                         parent.MathObjectType == MathObjectType.GroupCharacter ||
                         parent.MathObjectType == MathObjectType.Function && !hasLowerLimit)
                {
                    mathBuffer.Append('}');
                }

                break;
            case MathObjectType.Denominator:
                mathBuffer.Append('}');
                break;
            case MathObjectType.Numerator:
                mathBuffer.Append('}');
                break;
            case MathObjectType.Function:
                // Resetting here stops a lower limit in one function from suppressing argument
                // braces in the next.
                hasLowerLimit = false;
                break;
            case MathObjectType.FunctionName:
            {
                inFunctionName = false;
                break;
            }
            case MathObjectType.UpperLimit:
            {
                inUpperLimit = false;
                break;
            }
            case MathObjectType.Limit:
            {
                mathBuffer.Append('}');
                inLimit = false;
                break;
            }
            case MathObjectType.Matrix:
            {
                mathBuffer.Append(@"\end{matrix}");
                break;
            }
            case MathObjectType.MatrixRow:
            {
                // A row is followed by the \\ row break when fhgc() returns false for it.
                if (math.fhgc() == false)
                {
                    mathBuffer.Append(@"\\");
                }
                break;
            }
            case MathObjectType.SubscriptPart:
            case MathObjectType.SuperscriptPart:
                mathBuffer.Append('}');
                break;
            case MathObjectType.Bar:
            case MathObjectType.BorderBox:
            case MathObjectType.Box:
            case MathObjectType.Array:
            case MathObjectType.Fraction:
            case MathObjectType.GroupCharacter:
            case MathObjectType.LowerLimit:
            case MathObjectType.NAry:
            case MathObjectType.Phantom:
            case MathObjectType.Radical:
            case MathObjectType.PreSubSuperscript:
            case MathObjectType.Subscript:
            case MathObjectType.SubSuperscript:
            case MathObjectType.Superscript:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Runs inside the Limit of an UpperLimit are skipped because that text is already in the
    /// buffer.
    /// </summary>
    public override VisitorAction VisitRun(Run run)
    {
        if (inUpperLimit && inLimit)
        {
            return VisitorAction.Continue;
        }

        (IsInMath() ? mathBuffer : GetCurrentBuffer()).Append(run.Text);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Rebuilds the flushed math text with optional spaces. Each character is converted by
    /// MathDelimiters.cduf, and the result is checked for being a command. Non-command pieces
    /// accepted by StringHelper.dwlf are collected and emitted as a group. Null or empty input
    /// returns an empty builder.
    /// </summary>
    private StringBuilder AddSpacing(StringBuilder value)
    {
        var result = new StringBuilder();
        if (value == null || value.Length == 0)
        {
            return result;
        }

        var addSpace = GetOptions().band;
        var pending = new List<string>();
        // The conversion is computed one step ahead, so inside the loop prevStr and prevIsCommand
        // describe the current character ch.
        var current = MathDelimiters.cduf(value[0]);
        var currentIsCommand = MathDelimiters.cduf(current);
        
        for (var i = 0; i < value.Length; i++)
        {
            var ch = value[i];
            var next = i < value.Length - 1 ? value[i + 1] : '\0';
            var prevStr = current;
            current = next == '\0' ? null : MathDelimiters.cduf(next);
            var prevIsCommand = currentIsCommand;
            currentIsCommand = MathDelimiters.cduf(current);

            // This character code is always replaced by a single space.
            if (ch == 8289)
            {
                result.Append(' ');
            }
            else if (StringHelper.dwlf(prevStr) && !prevIsCommand)
            {
                pending.Add(prevStr);
            }
            else
            {
                if (pending.Count > 0)
                {
                    // The leading space is skipped when the group began at index 0; e.g. two
                    // pending pieces at i = 2 give 2 - 2 = 0, so no space.
                    if (addSpace && i - pending.Count != 0)
                    {
                        result.Append(' ');
                    }

                    AppendPending(pending, result);
                    if (addSpace && next != '\0')
                    {
                        result.Append(' ');
                    }
                }

                if (prevIsCommand)
                {
                    if (addSpace && result.Length > 0)
                    {
                        result.Append(' ');
                    }

                    result.Append(prevStr);
                    
                    // A command gets a space after it unless it is the last character or
                    // MathDelimiters.cdug accepts its text.
                    if (addSpace && next != '\0' && !MathDelimiters.cdug(prevStr))
                    {
                        result.Append(' ');
                    }
                }
                else
                {
                    result.Append(ch);
                }
            }
        }

        // Pieces still pending at the end are flushed, preceded by a space unless they make up the
        // whole input.
        if (addSpace && pending.Count > 0 && value.Length - pending.Count != 0)
        {
            result.Append(' ');
        }

        AppendPending(pending, result);
        return result;
    }

    /// <summary>
    /// Joins the pieces with single spaces when band is set, without spaces otherwise, and clears
    /// the list, which AddSpacing relies on to start a new group.
    /// </summary>
    private void AppendPending(List<string> value, StringBuilder builder)
    {
        if (value.Count == 0)
            return;

        var addSpace = GetOptions().band;
        builder.Append(value[0]);
        
        for (var i = 1; i < value.Count; i++)
        {
            if (addSpace)
                builder.Append(' ');
            builder.Append(value[i]);
        }

        value.Clear();
    }

    /// <summary>
    /// Concatenates only runs that are direct children of direct OfficeMath children of the given
    /// type; more deeply nested runs are not included.
    /// </summary>
    private static string GetChildText(OfficeMath value, MathObjectType type)
    {
        var result = new StringBuilder();
        foreach (Node row in value)
        {
            if (row is OfficeMath inMath && inMath.MathObjectType == type)
            {
                foreach (Node cell in inMath)
                {
                    if (cell.NodeType == NodeType.Run)
                    {
                        result.Append(cell.GetText());
                    }
                }
            }
        }

        return result.ToString();
    }

    private LatexMathOptions GetOptions()
    {
        // The save options must be LatexMathOptions, or the cast throws InvalidCastException.
        return (LatexMathOptions) GetSaveOptions();
    }

    private bool IsInMath()
    {
        return depth != 0;
    }
}

internal static class DataPacker
{
    /// <summary>
    /// Builds an index from the source, then reads records at the index's offsets and encodes each
    /// into three memory streams. The arrays copied from those streams, in order 1, 2, 3, fill the
    /// returned entry.
    /// </summary>
    internal static PackEntry PackData(FontSource source, bool loadTheme)
    {
        source.aosz(StringTable.cgza(1247148081));

        var index = SectionIndex2.ebkb(source.aotb(), source.aote()[StringTable.cgza(1247148081)].doif, loadTheme);

        PackEntry entry = new PackEntry();
        using (MemoryStream memoryStream1 = new MemoryStream())
        using (MemoryStream memoryStream2 = new MemoryStream())
        using (MemoryStream memoryStream3 = new MemoryStream())
        {
            var pkgWriter = new StreamPartSet(memoryStream1, memoryStream2, memoryStream3);

            source.aosz(StringTable.cgza(1247148078));
            // The start is held as an int, so record positions are computed in 32-bit arithmetic
            // before being widened to long.
            int startPosition = (int)source.aotc().Position;
            BinaryInput readResource = source.aotb();

            IndexList offsets = index.ebkd();

            // The offsets act as boundaries, so n + 1 entries describe n records. For {0, 10, 10,
            // 25}, records are read at start + 0 and start + 10, and the middle one, being empty,
            // is written as a single 0.
            for (int i = 0; i < offsets.djhx() - 1; ++i)
            {
                if ((i + 1 < offsets.djhx()) && (offsets[i] == offsets[i + 1]))
                {
                    pkgWriter.GetPrimary().aono(0);
                    continue;
                }

                // The reader is moved to each record's absolute position, so records can be read
                // regardless of where the previous one stopped.
                readResource.fkqg.Position = (long)(startPosition + index.ebkd()[i]);

                WriteNode(BorderSpec3.Read(readResource), pkgWriter);
            }

            entry.aoed(memoryStream1.ToArray());
            entry.aoee(memoryStream2.ToArray());
            entry.aoef(memoryStream3.ToArray());

            return entry;
        }
    }
    
    /// <summary>
    /// A non-negative Top() marks a leaf and a negative one a container; the cast throws if the
    /// object is not of that type.
    /// </summary>
    internal static void WriteNode(BorderSpec3 content, StreamPartSet pkgWriter)
    {
        if (content.Top() >= 0)
        {
            WriteLeaf((LeafNode2)content, pkgWriter);
        }
        else
        {
            WriteContainer((ContainerNode6)content, pkgWriter);
        }
    }

    internal static void WriteContainer(ContainerNode6 para, StreamPartSet pkgWriter)
    {
        // The container's own fields go first, then each child record, and its byte block only
        // when eryx() is true; all three use the primary stream.
        para.Write2(pkgWriter.GetPrimary());

        foreach (ChildRecord rtpText in para.eryy())
        {
            rtpText.ayll(pkgWriter.GetPrimary());
        }

        if (para.eryx())
        {
            WriteBytes(para.eryw(), pkgWriter);
        }
    }

    /// <summary>
    /// Writes Top, then for non-empty leaves the closed-descriptor gaps, one flag byte per
    /// descriptor, bit-packed descriptor data and finally the byte block.
    /// </summary>
    internal static void WriteLeaf(LeafNode2 table, StreamPartSet pkgWriter)
    {
        pkgWriter.GetPrimary().aono((int)table.Top());

        if (table.IsEmpty())
        {
            return;
        }

        // Writes, for each closed descriptor, its distance from the previous closed one, with the
        // first measured as its index; closed flags F, T, F, F, T write 1 and then 3.
        int y = -1;
        foreach (RangeDescriptor col in table.eqou())
        {
            ++y;
            if (col.IsClosed())
            {
                VarIntWriter.ejrl((UInt16)y, pkgWriter.GetPrimary());
                y = 0;
            }
        }

        byte[] rgabst = new byte[table.eqou().Length];

        for (int i = 0; i < rgabst.Length; i++)
        {
            RangeDescriptor col = table.eqou()[i];
            // The low bits come from BitHelper.bmif over start and end; 0x80 is added for
            // descriptors that are not open.
            rgabst[i] = BitHelper.bmif((int)col.Start(), (int)col.End());
            if (!col.IsOpen())
            {
                rgabst[i] |= 0x80;
            }
            pkgWriter.GetPrimary().aonn(rgabst[i]);
        }

        // The bit writer reuses the flag bytes computed above, so both loops must cover the
        // descriptors in the same order.
        BitStreamWriter3 bitWriter = new BitStreamWriter3(pkgWriter.GetPrimary().aonn(), true);

        for (int i = 0; i < table.eqou().Length; i++)
        {
            BitHelper.bmif(bitWriter, rgabst[i], table.eqou()[i]);
        }

        bitWriter.Flush();

        WriteBytes(table.eqot(), pkgWriter);
    }

    /// <summary>
    /// Splits the block into a run list decoded from its start and the raw bytes that follow. Both
    /// counts go to the primary stream as UInt16, the runs to the secondary stream and the raw
    /// bytes to the tertiary.
    /// </summary>
    internal static void WriteBytes(byte[] grpprl, StreamPartSet pkgWriter)
    {
        using (MemoryStream ms = new MemoryStream(grpprl))
        {
            var pageMemoryStream = new BinaryInput(ms);
            IndexList rgbxc = RunLengthCodec.DecodeRuns(pageMemoryStream);
            VarIntWriter.ejrl((UInt16)rgbxc.djhx(), pkgWriter.GetPrimary());
            // Measured after DecodeRuns, so only the bytes left past the run data are counted; a
            // remainder above 65535 wraps in the UInt16 cast.
            UInt16 remainder = (UInt16)(ms.Length - ms.Position);
            VarIntWriter.ejrl(remainder, pkgWriter.GetPrimary());
            WriteRuns(rgbxc, pkgWriter.GetSecondary());
            byte[] rgchGraphx = pageMemoryStream.emra(remainder);
            pkgWriter.GetTertiary().aonn(rgchGraphx, 0, rgchGraphx.Length);
        }
    }

    /// <summary>
    /// Writes the values as Int16 and shortens repeats where every second value is the same. Marker
    /// 251 stands for one more pair with the repeated value, and 252 for two. For [7, 1, 7, 2, 7,
    /// 3] the output is 7, 1, 251, 2, 3.
    /// </summary>
    internal static void WriteRuns(IndexList chpxs, ByteWriter parastyles)
    {
        int i = 0;
        while (i < chpxs.djhx())
        {
            int ib = chpxs[i];
            // Continuing case: the value at i - 2 and i + 2 equals ib, so ib itself is omitted and
            // only the values between the repeats are written.
            if ((i - 2) >= 0 && (i + 2) < chpxs.djhx() && chpxs[i - 2] == ib && chpxs[i + 2] == ib)
            {
                byte crun = (((i + 4) < chpxs.djhx()) && (chpxs[i + 4] == ib)) ? (byte)252 : (byte)251;
                parastyles.aonn(crun);
                ShortWriter.cwum((Int16)(chpxs[i + 1]), parastyles);

                i += 3;
                if (crun == 252)
                {
                    ShortWriter.cwum((Int16)chpxs[i], parastyles);
                    i += 2;
                }
            }
            else if ((i + 4) < chpxs.djhx() && chpxs[i + 2] == ib && chpxs[i + 4] == ib)
            {
                ShortWriter.cwum((Int16)ib, parastyles);
                ShortWriter.cwum((Int16)(chpxs[i + 1]), parastyles);

                byte crun = (((i + 6) < chpxs.djhx()) && (chpxs[i + 6] == ib)) ? (byte)252 : (byte)251;
                parastyles.aonn(crun);
                ShortWriter.cwum((Int16)(chpxs[i + 3]), parastyles);

                i += 5;
                if (crun == 252)
                {
                    ShortWriter.cwum((Int16)chpxs[i], parastyles);
                    i += 2;
                }
            }
            else
            {
                ShortWriter.cwum((Int16)chpxs[i++], parastyles);
            }
        }
    }
}
