/*
 * Holds several small internal helpers that share only this source file. A block-chaining
 * authenticator XORs each input block into a running chain block, transforms it, and emits a
 * truncated final block. A field visitor writes hyperlinks, form fields, embedded field data and
 * field results as elements of a document writer. An abstract writer buffers XML in memory and
 * pairs link start and end elements through a stack. Smaller types swap width and height, hold a
 * process-wide settings object, evaluate a two-argument AND, map short codes to names and
 * categories, and wrap an inner exception as an operand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

/// <summary>
/// Chains blocks CBC-style: each full block is XORed into chainBlock and then transformed by
/// cipher.yxy. The last block written is always kept in buffer so that Read can XOR subkey into it
/// before the final transform.
/// </summary>
internal sealed class CbcMac2 : IStreamWriter
{
    /// <summary>
    /// Number of bytes Read copies out of the final chain block, taken as macBits / 8; for example,
    /// 64 bits gives 8 bytes.
    /// </summary>
    private int macSize;

    private hli cipher;

    private int blockSize;

    /// <summary>
    /// Running chain value; it starts as zeros and holds the transform output of the most recent
    /// processed block.
    /// </summary>
    private byte[] chainBlock;

    private byte[] workBlock;

    /// <summary>
    /// The zero block transformed under the current key; SetSink and Flush both rebuild it this
    /// way.
    /// </summary>
    private byte[] subkey;

    private byte[] buffer;

    /// <summary>
    /// Count of bytes held in buffer, from 0 up to the block length; a full buffer is only
    /// processed once more input arrives.
    /// </summary>
    private int bufferOffset;

    /// <summary>
    /// Both sizes are given in bits. For example, (128, 64) gives 16-byte blocks and an 8-byte
    /// result.
    /// </summary>
    public CbcMac2(int cipherBits, int macBits)
    {
        cipher = new hli(cipherBits);
        blockSize = cipherBits / 8;
        macSize = macBits / 8;
        chainBlock = new byte[blockSize];
        workBlock = new byte[blockSize];
        subkey = new byte[blockSize];
        buffer = new byte[blockSize];
    }

    /// <summary>
    /// Only KeyMaterial6 parameters are accepted, and any other type raises ArgumentException
    /// naming that type. After yxy(true, parameters) runs, subkey is cleared and transformed in
    /// place, so it becomes the transform of an all-zero block.
    /// </summary>
    public void SetSink(ICipherParameters2 parameters)
    {
        if (parameters is KeyMaterial6)
        {
            cipher.yxy(true, parameters);
            Array.Clear(subkey, 0, subkey.Length);
            cipher.yxy(subkey, 0, subkey, 0);
            return;
        }

        throw new ArgumentException(StringTable.cgza(1246157343) + StringUtil.GetTypeName(parameters));
    }

    public string ReadText()
    {
        return StringTable.cgza(1246157281);
    }

    /// <summary>
    /// Reports macSize, the number of bytes Read writes.
    /// </summary>
    public int GetPosition()
    {
        return macSize;
    }

    /// <summary>
    /// The buffer is flushed lazily, only when a new byte arrives and it is already full, so the
    /// final block stays available for Read.
    /// </summary>
    public void WriteByte(byte value)
    {
        if (bufferOffset == buffer.Length)
        {
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }

        buffer[bufferOffset++] = value;
    }

    /// <summary>
    /// A length of 0 changes nothing, and a negative length throws. The block length comes from
    /// cipher.yxz() and is used as the capacity of buffer, so it has to match blockSize. Trace with
    /// 16-byte blocks, an empty buffer and 40 input bytes: 16 bytes fill the buffer and are
    /// processed, one more block comes straight from input, and the last 8 bytes stay buffered with
    /// bufferOffset at 8.
    /// </summary>
    public void Write(byte[] input, int offset, int length)
    {
        if (length < 0)
        {
            throw new ArgumentException(StringTable.cgza(1247080686));
        }

        int blockLength = cipher.yxz();
        int room = blockLength - bufferOffset;
        if (length > room)
        {
            Array.Copy(input, offset, buffer, bufferOffset, room);
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
            length -= room;
            offset += room;
            // The test is strict, so an input ending on a block boundary leaves its last block for
            // the copy below. With exactly 32 bytes in, that block ends in buffer and bufferOffset
            // is 16.
            while (length > blockLength)
            {
                ProcessBlock(input, offset);
                length -= blockLength;
                offset += blockLength;
            }
        }

        Array.Copy(input, offset, buffer, bufferOffset, length);
        bufferOffset += length;
    }

    /// <summary>
    /// Reads blockSize bytes from input starting at offset, so the caller must supply a whole block
    /// there.
    /// </summary>
    private void ProcessBlock(byte[] input, int offset)
    {
        XorBlocks(chainBlock, 0, input, offset, workBlock);
        cipher.yxy(workBlock, 0, chainBlock, 0);
    }

    private void XorBlocks(byte[] left, int leftOffset, byte[] right, int rightOffset, byte[] output)
    {
        for (int i = 0; i < blockSize; i++)
        {
            output[i] = (byte)(left[i + leftOffset] ^ right[i + rightOffset]);
        }
    }

    /// <summary>
    /// Accepts only a bufferOffset of 0 or a full block; any partial block throws CipherException.
    /// The buffered block is XORed with the chain and with subkey and then transformed, and the
    /// first macSize bytes go to output. The chain state is not reset here.
    /// </summary>
    public int Read(byte[] output, int offset)
    {
        if (bufferOffset % buffer.Length != 0)
        {
            throw new CipherException(StringTable.cgza(1246157271));
        }

        // Checks that output has room for macSize bytes starting at offset before anything is
        // written.
        ArgumentChecker.efmf(output, offset, macSize, StringTable.cgza(1247080644));
        XorBlocks(chainBlock, 0, buffer, 0, workBlock);
        XorBlocks(workBlock, 0, subkey, 0, chainBlock);
        cipher.yxy(chainBlock, 0, chainBlock, 0);
        Array.Copy(chainBlock, 0, output, offset, macSize);
        return macSize;
    }

    /// <summary>
    /// Zeroes the chain, work, subkey and data buffers, then transforms the zeroed subkey again
    /// under the key already loaded. The instance can then start a new message without another
    /// SetSink call.
    /// </summary>
    public void Flush()
    {
        ByteUtil.bxfv(chainBlock, (byte)0);
        ByteUtil.bxfv(workBlock, (byte)0);
        ByteUtil.bxfv(subkey, (byte)0);
        ByteUtil.bxfv(buffer, (byte)0);
        cipher.yxy(subkey, 0, subkey, 0);
        bufferOffset = 0;
    }
}
/// <summary>
/// Exchanges the horizontal and vertical axes. Because a swap undoes itself, TransposeSize and
/// TransposeSizeBack share the same code.
/// </summary>
internal sealed class DimensionSwapper : jkl
{
    public DimensionSwapper()
    {
    }

    public override SizeF TransposeSize(SizeF size)
    {
        return Swap(size);
    }

    public override SizeF TransposeSizeBack(SizeF size)
    {
        return Swap(size);
    }

    /// <summary>
    /// Both the location and the size are swapped; for example, (x 1, y 2, w 3, h 4) becomes (x 2,
    /// y 1, w 4, h 3).
    /// </summary>
    public override RectangleF TransposeRectangle(RectangleF rectangle)
    {
        return new RectangleF(Swap(rectangle.Location), Swap(rectangle.Size));
    }

    private static SizeF Swap(SizeF size)
    {
        return new SizeF(size.Height, size.Width);
    }

    private static PointF Swap(PointF point)
    {
        return new PointF(point.Y, point.X);
    }

    /// <summary>
    /// Returns a new handler for each of the three supported alignments; any other value throws
    /// InvalidOperationException.
    /// </summary>
    public override BoundsTransform CreateHandler(HorizontalAlignment2 alignment, AlignmentContext context)
    {
        switch (alignment)
        {
            case HorizontalAlignment2.Thumbnail:
                return new thq();
            case HorizontalAlignment2.Images:
                return new VerticalCenterLayout();
            case HorizontalAlignment2.Metafile:
                return new RectangleAligner();
        }

        throw new InvalidOperationException(StringTable.cgza(1247160692));
    }
}
/// <summary>
/// Visits field characters and writes their markup through the writer obtained from context.
/// </summary>
internal sealed class FieldSerializer : FieldVisitor
{
    [ZenbeMex.XAttr.xzi]
    private readonly WriteContext context;

    private readonly imu tracker;

    internal FieldSerializer(WriteContext context, imu tracker)
    {
        this.context = context;
        this.tracker = tracker;
    }

    /// <summary>
    /// Opens an element that EndField closes with the same name. The relationship target is
    /// converted through context.dndd and written only when dwlf accepts it. The other values go
    /// straight to eycp, and history is written as a flag only when it is set.
    /// </summary>
    protected override void OnHyperlink(string relationshipTarget, string anchor, string screenTip, string targetFrame, string docLocation, bool history)
    {
        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247636244));
        if (StringHelper.dwlf(relationshipTarget))
        {
            GetDocumentWriter().eycp(StringTable.cgza(1247590912), context.dndd(relationshipTarget));
        }

        GetDocumentWriter().eycp(StringTable.cgza(1247636218), anchor);
        GetDocumentWriter().eycp(StringTable.cgza(1247636203), screenTip);
        GetDocumentWriter().eycp(StringTable.cgza(1247636186), targetFrame);
        GetDocumentWriter().eycp(StringTable.cgza(1247636170), docLocation);
        GetDocumentWriter().WriteFlagIfSet(StringTable.cgza(1247636158), history);
    }

    internal override void EndField()
    {
        context.bluf().WriteEndElement(StringTable.cgza(1247636244));
    }

    /// <summary>
    /// Works on a deep clone, so the given shape is left unchanged. The current field's code is
    /// parsed as a hyperlink, and the combined address and sub-address are always set. Target and
    /// screen tip are added only when dwlf accepts them.
    /// </summary>
    internal Shape CloneWithFieldProperties(Shape shape)
    {
        Shape clone = (Shape)shape.Clone(true);
        HyperlinkField hyperlink = HyperlinkField.ParseFieldCode(cglg().GetField().GetFieldCode());
        clone.feri(898, UrlHelper.dnhz(hyperlink.GetAddress(), hyperlink.GetSubAddress()));
        if (StringHelper.dwlf(hyperlink.GetTarget()))
        {
            clone.feri(4120, hyperlink.GetTarget());
        }

        if (StringHelper.dwlf(hyperlink.GetScreenTip()))
        {
            clone.feri(909, hyperlink.GetScreenTip());
        }

        return clone;
    }

    /// <summary>
    /// The tracker calls cano and canp bracket all the output for this character. The result counts
    /// as visible unless the field type is an entry field. The three helpers after the flags each
    /// return early unless the node type suits them, so form and data markup appear only on starts
    /// and the result appears only on ends.
    /// </summary>
    protected override void OnFieldChar(FieldChar fieldChar, string fieldCode)
    {
        bool isResultVisible = true & !FieldRules.IsEntryField(fieldChar.FieldType);
        tracker.cano(fieldChar.fgfg(), fieldChar, isResultVisible);
        GetDocumentWriter().eyco(StringTable.cgza(1247636142), StringTable.cgza(1247636126), fieldCode);
        if (fieldChar.NodeType == NodeType.FieldStart)
        {
            GetDocumentWriter().WriteFlagIfSet(StringTable.cgza(1247636098), fieldChar.IsDirty);
            GetDocumentWriter().WriteFlagIfSet(StringTable.cgza(1247636092), fieldChar.IsLocked);
        }

        WriteFormField(fieldChar);
        WriteFieldData(fieldChar);
        WriteFieldEnd(fieldChar);
        GetDocumentWriter().WriteEndElement(StringTable.cgza(1247636142));
        tracker.canp(fieldChar.fgfg());
    }

    /// <summary>
    /// For a field inside a Document, the base decision is overridden to false when the paragraph
    /// before the field start's paragraph passes NodeFilter2.ehsh.
    /// </summary>
    protected override bool IsProcessableField(FieldChar fieldChar)
    {
        bool isProcessable = base.IsProcessableField(fieldChar);
        if (fieldChar.Document is Document && isProcessable)
        {
            Node previous = fieldChar.GetField().Start.ParentParagraph.PreviousSibling;
            if (previous != null && NodeFilter2.ehsh(previous))
            {
                return false;
            }
        }

        return isProcessable;
    }

    /// <summary>
    /// Writes nothing unless this is a start of a form input field with a form field and non-null
    /// fful data. All three branches read the same ffup data and write it in different shapes, and
    /// any other accepted type throws.
    /// </summary>
    private void WriteFormField(FieldChar fieldChar)
    {
        if (fieldChar.NodeType != NodeType.FieldStart)
        {
            return;
        }

        if (!FieldRules.IsFormInputField(fieldChar.FieldType))
        {
            return;
        }

        FormField formField = ((FieldStart)fieldChar).ffqv();
        if (formField == null)
        {
            return;
        }

        if (formField.fful() == null)
        {
            return;
        }

        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247636076));
        GetDocumentWriter().eycn(StringTable.cgza(1247640607), formField.Name);
        GetDocumentWriter().WriteToggle(StringTable.cgza(1247636061), formField.Enabled);
        GetDocumentWriter().WriteToggle(StringTable.cgza(1247636045), formField.CalculateOnExit);
        GetDocumentWriter().eycm(StringTable.cgza(1247636018), formField.EntryMacro);
        GetDocumentWriter().eycm(StringTable.cgza(1247636007), formField.ExitMacro);
        // The first argument flag is the inverse of OwnHelp or OwnStatus, which selects the type
        // attribute chosen in WriteHelpText.
        WriteHelpText(StringTable.cgza(1247635989), !formField.OwnHelp, formField.HelpText);
        WriteHelpText(StringTable.cgza(1247635972), !formField.OwnStatus, formField.StatusText);
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldFormTextInput:
                WriteTextInput(formField.ffup());
                break;
            case FieldType.FieldFormCheckBox:
                WriteCheckBox(formField.ffup());
                break;
            case FieldType.FieldFormDropDown:
                WriteDropDown(formField.ffup());
                break;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247280952));
        }

        GetDocumentWriter().WriteEndElement(StringTable.cgza(1247636076));
    }

    private void WriteTextInput(TextFormFieldData data)
    {
        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247635945));
        GetDocumentWriter().eycm(StringTable.cgza(1247638805), EnumTextMaps.FormatTextFormFieldType(data.Type()));
        GetDocumentWriter().eycm(StringTable.cgza(1247635935), data.StatusText());
        int maxLength = Convert.ToInt32(data.MaxLength());
        // The length is clamped to 32767, so a stored 100000 is written as 32767.
        maxLength = maxLength > 32767 ? 32767 : maxLength;
        GetDocumentWriter().eycn(StringTable.cgza(1247635919), maxLength);
        GetDocumentWriter().eycm(StringTable.cgza(1247635901), data.FormatString());
        GetDocumentWriter().WriteEndElement(StringTable.cgza(1247635945));
    }

    private void WriteCheckBox(TextFormFieldData data)
    {
        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247635886));
        // Writes either the Open element when fill-in is enabled or the formatted maximum width,
        // never both.
        if (data.FillInEnabled())
        {
            GetDocumentWriter().Open(StringTable.cgza(1247635869));
        }
        else
        {
            GetDocumentWriter().eycm(StringTable.cgza(1247635852), FormatHelper.FormatInt(data.MaxWidth()));
        }

        GetDocumentWriter().WriteBooleanValue(StringTable.cgza(1247635935), data.Readonly());
        // Locked is written only when it was explicitly set, so an unset value leaves no markup.
        if (data.IsLockedSet())
        {
            GetDocumentWriter().WriteBooleanValue(StringTable.cgza(1247635839), data.Locked());
        }

        GetDocumentWriter().WriteEndElement(StringTable.cgza(1247635886));
    }

    private void WriteDropDown(TextFormFieldData data)
    {
        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247635823));
        // A zero width is left out, and spacing appears only when it was explicitly set.
        if (data.Width() != 0)
        {
            GetDocumentWriter().eycm(StringTable.cgza(1247635935), data.Width());
        }

        if (data.IsSpacingSet())
        {
            GetDocumentWriter().eycm(StringTable.cgza(1247635800), data.Spacing());
        }

        foreach (string item in data.DropDownItems())
        {
            // Items that dwlf rejects are still written, but each one adds a MinorFormattingLoss
            // warning first.
            if (!StringHelper.dwlf(item))
            {
                context.blui(WarningType.MinorFormattingLoss, StringTable.cgza(1247635785));
            }
            GetDocumentWriter().eycm(StringTable.cgza(1247635705), item);
        }

        GetDocumentWriter().WriteEndElement(StringTable.cgza(1247635823));
    }

    /// <summary>
    /// Nothing is emitted when dwlf rejects the text. Otherwise the type attribute picks between
    /// two fixed strings according to isAutoText.
    /// </summary>
    private void WriteHelpText(string elementName, bool isAutoText, string text)
    {
        if (StringHelper.dwlf(text))
        {
            GetDocumentWriter().WriteStartElement(elementName);
            GetDocumentWriter().WriteAttribute(StringTable.cgza(1247638805), isAutoText ? StringTable.cgza(1247635695) : StringTable.cgza(1247207609));
            GetDocumentWriter().WriteAttribute(StringTable.cgza(1247635672), text);
            GetDocumentWriter().WriteEndElement(elementName);
        }
    }

    private DocumentWriter GetDocumentWriter()
    {
        return context.fazw();
    }

    /// <summary>
    /// Applies only to field starts that carry a data byte array. In Rtf export mode the data is
    /// dropped with a DataLoss warning; otherwise it is written as a base64 element.
    /// </summary>
    private void WriteFieldData(FieldChar fieldChar)
    {
        if (fieldChar.NodeType != NodeType.FieldStart)
        {
            return;
        }

        byte[] fieldData = ((FieldStart)fieldChar).FieldData;
        if (fieldData == null)
        {
            return;
        }

        if (context.bluh() == ExportMode3.Rtf)
        {
            context.blui(WarningType.DataLoss, string.Format(StringTable.cgza(1247635668), StringTable.cgza(1247651986)));
            return;
        }

        GetDocumentWriter().WriteStartElement(StringTable.cgza(1247635580));
        GetDocumentWriter().WriteAttribute(StringTable.cgza(1247190620), StringTable.cgza(1247190604));
        GetDocumentWriter().WriteBase64(fieldData, 0, fieldData.Length);
        GetDocumentWriter().EndElement();
    }

    /// <summary>
    /// Applies only to field ends whose ffis result is non-null, which is passed along with
    /// context.blui().
    /// </summary>
    private void WriteFieldEnd(FieldChar fieldChar)
    {
        if (fieldChar.NodeType != NodeType.FieldEnd)
        {
            return;
        }

        FieldEnd fieldEnd = (FieldEnd)fieldChar;
        if (fieldEnd.ffis() == null)
        {
            return;
        }

        GetDocumentWriter().WriteFieldResult(fieldEnd.ffis(), context.blui());
    }

    /// <summary>
    /// Is true only while the current field is a hyperlink and the given node sits directly before
    /// that field's end.
    /// </summary>
    internal bool IsHyperlinkEnd(Node node)
    {
        FieldChar current = cglg();
        if (current.FieldType != FieldType.FieldHyperlink)
        {
            return false;
        }

        FieldChar end = current.GetField().End;
        return node.NextSibling == end;
    }
}
/// <summary>
/// Holds one lazily set settings object and an enabled flag. The static constructor creates the
/// shared instance and enables it, leaving settings null until SetSettings is called.
/// </summary>
internal sealed class SharedState
{
    private nqs settings;

    private bool enabled;

    private static SharedState instance;

    static SharedState()
    {
        SetInstance(new SharedState());
        GetInstance().SetEnabled(true);
    }

    /// <summary>
    /// The public constructor allows separate instances besides the shared one, and each new one
    /// starts disabled.
    /// </summary>
    public SharedState()
    {
    }

    public nqs GetSettings()
    {
        return settings;
    }

    public void SetSettings(nqs value)
    {
        settings = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public static SharedState GetInstance()
    {
        return instance;
    }

    private static void SetInstance(SharedState value)
    {
        instance = value;
    }
}
/// <summary>
/// XML written through GetWriter goes into an in-memory stream, and FlushToOutput later copies it
/// to the output writer. Link starts and ends are paired through linkStack.
/// </summary>
internal abstract class ElementWriterBase : jdn, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MemoryStream buffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly XmlDocumentWriter writer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<LabeledShape> linkStack = new Stack<LabeledShape>();

    protected ElementWriterBase(vhl options) : base(options)
    {
        buffer = new MemoryStream();
        writer = new XmlDocumentWriter(buffer, options.enlx().dqwc());
    }

    public void Dispose()
    {
        Dispose4(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Rewinds the buffer and copies it raw to the output writer, then closes it, so further writes
    /// through GetWriter target a closed stream.
    /// </summary>
    internal void FlushToOutput()
    {
        buffer.Position = 0L;
        cevn().WriteRawStream(buffer, true);
        buffer.Close();
    }

    /// <summary>
    /// Only the managed buffer is released; setting it to null makes a second Dispose call do
    /// nothing.
    /// </summary>
    protected virtual void Dispose4(bool disposing)
    {
        if (disposing && buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
    }

    internal abstract void Enter(LayoutItem2 item);

    internal abstract void Leave();

    internal abstract void Enter(GroupShape4 group);

    internal abstract void Leave(GroupShape4 group);

    internal abstract void Enter(DrawingShape shape);

    internal abstract void Enter(ImageNode2 image);

    internal abstract void Enter(ClusterRun run);

    internal abstract void Enter(ObjectRecord record);

    internal abstract void Enter(ChartOptions chart);

    internal abstract void Enter(ikl item);

    /// <summary>
    /// Only LabeledShape nodes produce a link start. External paths get a fixed lead string plus
    /// the optional prefix, and the path may then pass through UrlHelper.dniz. isTarget chooses the
    /// attribute name. The shape is pushed so that WriteNodeEnd can close the same element.
    /// </summary>
    protected void WriteNodeStart(ParentElement node, bool isTarget)
    {
        if (!(node is LabeledShape shape))
        {
            return;
        }

        writer.WriteStartElement(StringTable.cgza(1247024265));
        string path = shape.GetIsExternal() ? StringTable.cgza(1247086518) + ApplyPrefix(shape.GetPath()) : shape.GetPath();
        if (cevm().enlx().dqwk())
        {
            path = UrlHelper.dniz(path);
        }

        string attributeName = isTarget ? StringTable.cgza(1247210880) : StringTable.cgza(1247103682);
        writer.WriteAttribute(attributeName, path);
        // The source is lowercased, so the comparison with the three excluded values ignores case.
        // A null or empty source never adds the extra attribute.
        string source = shape.GetSource() != null ? shape.GetSource().ToLowerInvariant() : string.Empty;
        if (source != string.Empty && source != StringTable.cgza(1247209091) && source != StringTable.cgza(1247209087) && source != StringTable.cgza(1247209065))
        {
            writer.WriteAttribute(StringTable.cgza(1247108533), StringTable.cgza(1247209062));
        }

        linkStack.Push(shape);
    }

    protected string ApplyPrefix(string path)
    {
        if (cevm().enlx().dqwj() != null)
        {
            return cevm().enlx().dqwj() + path;
        }

        return path;
    }

    /// <summary>
    /// A container with no children counts as empty. A child counts as empty when it is a
    /// ClusterRun with aifp set or whitespace-only text. Any other child must be a CompositeNode4
    /// that is empty in turn, found by recursion.
    /// </summary>
    protected static bool IsEmptyContainer(CompositeNode4 container)
    {
        for (int i = 0; i < container.ChildCount(); i++)
        {
            LayoutNode2 child = container[i];
            if (!(child is ClusterRun run) || !run.aifp() && !string.IsNullOrEmpty(run.aiey().Trim()))
            {
                if (!(child is CompositeNode4))
                {
                    return false;
                }

                if (!IsEmptyContainer((CompositeNode4)child))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false when the group or its etjh value is null, or when agyb is anything other than
    /// oss.None.
    /// </summary>
    protected static bool HasText(GroupShape4 group)
    {
        if (group != null && group.etjh() != null && group.etjh().agyb() == oss.None)
        {
            return !group.etjh().eyss().IsEmpty;
        }

        return false;
    }

    /// <summary>
    /// Closes an element only when this shape is on top of the stack, so shapes that never got a
    /// start element are ignored.
    /// </summary>
    protected void WriteNodeEnd(ParentElement node)
    {
        if (!(node is LabeledShape shape))
        {
            return;
        }

        if (linkStack.Count > 0 && linkStack.Peek() == shape)
        {
            writer.EndElement();
            linkStack.Pop();
        }
    }

    protected XmlDocumentWriter GetWriter()
    {
        return writer;
    }
}
/// <summary>
/// Needs exactly two arguments of the FunctionalText kind. Because &amp;&amp; short-circuits, the
/// second argument is not read when the first is false.
/// </summary>
internal sealed class LogicalAndRule : FunctionBase
{
    public LogicalAndRule()
    {
    }

    protected override FieldValueBase CreateResult(NodeList3 arguments)
    {
        return new BoolResult(arguments[0].GetBoolean() && arguments[1].GetBoolean());
    }

    protected override int MinArity()
    {
        return 2;
    }

    protected override int MaxArity()
    {
        return 2;
    }

    protected override bool IsMatchingKind(ArgKind kind)
    {
        return kind == ArgKind.FunctionalText;
    }
}
internal sealed class ShortCodeTable
{
    public ShortCodeTable()
    {
    }

    /// <summary>
    /// Groups codes into categories: 1, 4-6 and 9-11 map to 1, 2 maps to 2, 3, 7 and 8 map to 64,
    /// 64 maps to 67 and 65 maps to 68. Every other code, including 0 and 26-28, gives -1.
    /// </summary>
    public static short MapCategory(short code)
    {
        switch (code)
        {
            case 1:
            case 4:
            case 5:
            case 6:
            case 9:
            case 10:
            case 11:
                return 1;
            case 2:
                return 2;
            case 3:
            case 7:
            case 8:
                return 64;
            case 64:
                return 67;
            case 65:
                return 68;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Unknown codes fall back to one shared default name instead of throwing.
    /// </summary>
    public static string GetCodeName(short code)
    {
        switch (code)
        {
            case 0:
                return StringTable.cgza(1246212123);
            case 1:
                return StringTable.cgza(1246212107);
            case 2:
                return StringTable.cgza(1246212097);
            case 3:
                return StringTable.cgza(1246138947);
            case 4:
                return StringTable.cgza(1246214143);
            case 5:
                return StringTable.cgza(1246214117);
            case 6:
                return StringTable.cgza(1246214083);
            case 7:
                return StringTable.cgza(1246214057);
            case 8:
                return StringTable.cgza(1246214043);
            case 9:
                return StringTable.cgza(1246214039);
            case 10:
                return StringTable.cgza(1246214014);
            case 11:
                return StringTable.cgza(1246213989);
            case 26:
                return StringTable.cgza(1246213964);
            case 27:
                return StringTable.cgza(1246213924);
            case 28:
                return StringTable.cgza(1246213884);
            case 64:
                return StringTable.cgza(1246213844);
            case 65:
                return StringTable.cgza(1246213820);
            default:
                return StringTable.cgza(1247414067);
        }
    }

    /// <summary>
    /// Joins the name and the numeric code between two fixed strings, so code 7 yields its name
    /// followed by 7 in that wrapper.
    /// </summary>
    public static string GetCodeLabel(short code)
    {
        return GetCodeName(code) + StringTable.cgza(1247083904) + code.ToString() + StringTable.cgza(1247083896);
    }

    /// <summary>
    /// The unsigned casts turn each range into one comparison: negative values wrap to large
    /// numbers and fail. The accepted codes are 0-11, 26-28 and 64-65, the same set that
    /// GetCodeName names. For example, -1 becomes 4294967295, which is above 11.
    /// </summary>
    public static bool IsKnownCode(short code)
    {
        if ((uint)code <= 11u || (uint)(code - 26) <= 2u || (uint)(code - 64) <= 1u)
        {
            return true;
        }

        return false;
    }
}
internal sealed class DiagnosticException : NamedOperandBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Exception innerException;

    private DiagnosticException()
    {
    }

    /// <summary>
    /// Instances come only from this factory. It sets the Api kind, the message and the archive
    /// entry through the ahjy overloads and keeps the inner exception.
    /// </summary>
    internal static DiagnosticException Create(string message, ArchiveEntry entry, Exception innerException)
    {
        DiagnosticException result = new DiagnosticException();
        result.ahjy(OperandKind.Api);
        result.ahjy(message);
        result.ahjy(entry);
        result.innerException = innerException;
        return result;
    }

    public Exception GetInnerException()
    {
        return innerException;
    }

    /// <summary>
    /// Reads the text back through ahjz().cgrc(), not from the innerException field.
    /// </summary>
    public string GetMessageText()
    {
        return ahjz().cgrc();
    }
}
