/*
 * Holds independent internal types that share no state: a float tensor resolver, a shade colour
 * adjuster, an id comparison value, a content wrapper, a member binding, a float serializer, an
 * inline run writer, a depth-first issuer search, a chart axis format context, a two-part record,
 * a metadata dictionary writer, a note separator layout node and a row-wise sample accumulation
 * filter. InlineRenderer opens one run element, splits its text with a single regex and emits one
 * child element per match. DependencyResolver2 walks issuers depth-first from each matched item's
 * candidates and stops at the first trusted item, returning the whole path as the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.XAttr;

internal sealed class FloatResolver : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
    /// <summary>
    /// This may be null, in which case CalculateSingle returns the input tensor itself.
    /// </summary>
    private readonly IVectorTransform transform;
    internal FloatResolver(IVectorTransform result)
    {
        transform = result;
    }
    /// <summary>
    /// Accepts only a Tensor&lt;float&gt;. Any other source, including null (the as-cast yields
    /// null), throws ArgumentException. When a transform is set, the result is its output, produced
    /// with SignalSourceFactory.Default.
    /// </summary>
    internal override Tensor<float> CalculateSingle(IDimensionSource source)
    {
        Tensor<float> tensor;
        if ((tensor = source as Tensor<float>) != null)
        {
            if (transform == null)
            {
                return tensor;
            }
            return transform.Transform(tensor, SignalSourceFactory.Default);
        }
        throw new ArgumentException(StringTable2.Lookup(-2076931444));
    }
}

internal sealed class WordSpec : BorderedLayoutBase
{
    internal WordSpec() : base(677, 11, 32, 32, 32)
    {
    }
}

internal sealed class ShadeBrush : AdjusterBase
{
    public ShadeBrush()
    {
    }
    /// <summary>
    /// Shifts the level by the amount scaled to the 0–255 range and rounded by MathUtil.RoundToInt.
    /// For example, an amount of 0.5 adds the rounded value of 127.5 to point's level. No clamping
    /// is done here, and the new ColorValue2 is built from that level together with point.
    /// </summary>
    public override ColorValue2 AdjustColor(ColorValue2 point)
    {
        return new ColorValue2(point.GetLevel() + MathUtil.RoundToInt(255d * GetAmount()), point);
    }
    public override BlendMode Kind()
    {
        return BlendMode.Shade;
    }
    protected override AdjusterBase CloneBrush()
    {
        return new ShadeBrush();
    }

    public override void WriteTo(string value, IDocumentContext2 document)
    {
        AdjusterBase.WriteAdjustment(StringTable2.Lookup(-2076800846), value, GetAmount(), document);
    }
}

internal sealed class NumericRange : ComparisonValue
{
    private readonly int id;
    /// <summary>
    /// The value -1 means there is no secondary part. HasSecondary treats any non-negative value as
    /// present.
    /// </summary>
    private readonly int subId;
    internal NumericRange(int id)
    {
        this.id = id;
        subId = -1;
    }

    internal NumericRange(int id, int subId)
    {
        this.id = id;
        this.subId = subId;
    }
    [DisplayName]
    internal bool HasSecondary()
    {
        return subId >= 0;
    }
    /// <summary>
    /// Any other ComparisonValue type, and null, gives false rather than throwing. An operation
    /// outside the five handled cases throws InvalidOperationException.
    /// </summary>
    internal override bool Satisfies(ComparisonValue other, ComparisonKind operation)
    {
        NumericRange otherId = other as NumericRange;
        if (otherId == null)
        {
            return false;
        }
        int result = CompareIds(otherId);
        switch (operation)
        {
            case ComparisonKind.Equal:
                return result == 0;
            case ComparisonKind.Greater:
                return result > 0;
            case ComparisonKind.GreaterOrEqual:
                return result >= 0;
            case ComparisonKind.Less:
                return result < 0;
            case ComparisonKind.LessOrEqual:
                return result <= 0;
            default:
                throw new InvalidOperationException();
        }
    }
    /// <summary>
    /// Formats the id alone, or the id, a separator string and the sub id when a secondary part is
    /// present. So id 3 with subId 2 gives 3, the separator, then 2.
    /// </summary>
    public override string ToString()
    {
        string format = NumberFormatter3.FormatInt(id);
        if (HasSecondary())
        {
            format = format + StringTable2.Lookup(-2076844885) + NumberFormatter3.FormatInt(subId);
        }
        return format;
    }
    /// <summary>
    /// Sub ids only break ties, and only when both sides have one. For example, 3/1 against 3/2
    /// compares as less. But 3 against 3/2 compares as equal, because one side has no secondary
    /// part.
    /// </summary>
    private int CompareIds(NumericRange otherId)
    {
        int value = id;
        int result = value.CompareTo(otherId.id);
        if (result == 0 && HasSecondary() && otherId.HasSecondary())
        {
            value = subId;
            result = value.CompareTo(otherId.subId);
        }
        return result;
    }
}

internal sealed class DocumentWrapper2
{
    private readonly ContentPart content;
    private readonly ContentSpec model;
    private readonly CipherCollection cipherData;
    /// <summary>
    /// The byte-array and stream constructors load a ContentPart and pass it to the ContentPart
    /// constructor, so all three build the same state.
    /// </summary>
    public DocumentWrapper2(byte[] data) : this(DocumentConversionHelpers.LoadFromBytes(data))
    {
    }
    public DocumentWrapper2(Stream data) : this(DocumentConversionHelpers.LoadFromStream(data))
    {
    }
    /// <summary>
    /// Parses the part's content into a ContentSpec, then builds the cipher collection from its
    /// items. The callback passed along holds a reference back to this wrapper.
    /// </summary>
    public DocumentWrapper2(ContentPart data)
    {
        content = data;
        model = ContentSpec.FromObject(data.GetContent());
        Asn1Collection items = model.GetItems();
        IDocumentPart callback = new DocumentCallback(this);
        cipherData = CipherSettings.BuildCollection(items, callback);
    }
    public ContentSpec GetModel()
    {
        return model;
    }
    public CertificateChain GetStyles()
    {
        return GetModel().GetTarget().GetChain();
    }
    /// <summary>
    /// Returns null when the model has no optional items. Otherwise each call builds a new Context2
    /// from them.
    /// </summary>
    public Context2 GetPrimaryTree()
    {
        Asn1Collection items = GetModel().GetOptionalItems();
        if (items == null)
        {
            return null;
        }
        return ContextFactory.Create(items);
    }
    /// <summary>
    /// Works like GetPrimaryTree but reads the model's extra items, again returning null when there
    /// are none.
    /// </summary>
    public Context2 GetSecondaryTree()
    {
        Asn1Collection items = GetModel().GetExtra();
        if (items == null)
        {
            return null;
        }
        return ContextFactory.Create(items);
    }
    /// <summary>
    /// Declares nothing beyond the reference to its owning wrapper.
    /// </summary>
    private sealed class DocumentCallback : IDocumentPart
    {
        private readonly DocumentWrapper2 owner;
        internal DocumentCallback(DocumentWrapper2 owner)
        {
            this.owner = owner;
        }
    }
}

internal sealed class PropertyBinding
{
    private readonly IDataNode owner;
    private readonly MemberInvoker member;
    private readonly IDataNode valueNode;
    private PropertyBinding(IDataNode owner, MemberInvoker member, IDataNode valueNode)
    {
        this.owner = owner;
        this.member = member;
        this.valueNode = valueNode;
    }
    internal static readonly PropertyBinding[] Empty = new PropertyBinding[0];
    /// <summary>
    /// Resolves the named member on owner through TypeConverters, then checks that valueNode may be
    /// bound to that member. An unknown member or an unbindable value throws CryptoException, with
    /// the names formatted into the message. So every returned binding has a resolved and checked
    /// member.
    /// </summary>
    internal static PropertyBinding Bind(IDataNode owner, string name, ISettingsSource settings, IDataNode valueNode)
    {
        MemberInvoker invoker = TypeConverters.FindMember(owner, name, valueNode, settings);
        if (invoker == null)
        {
            throw new CryptoException(string.Format(StringTable2.Lookup(-2076732535), name, owner.GetName()));
        }
        if (!TypeConversionRules.IsBindable(valueNode, invoker.GetMemberInfo()))
        {
            throw new CryptoException(string.Format(StringTable2.Lookup(-2076732458), valueNode.GetName(), owner.GetName(), name));
        }
        return new PropertyBinding(owner, invoker, valueNode);
    }
    /// <summary>
    /// Casting both sides to object forces a reference comparison and bypasses any overloaded
    /// equality on the node type.
    /// </summary>
    internal bool IsOwnedBy(IDataNode node)
    {
        return (object)owner == (object)node;
    }
    /// <summary>
    /// Asks valueNode for a value on every call, typed by the bound member's info, and assigns it
    /// to that member on source.
    /// </summary>
    internal void SetValue(object source)
    {
        object value = valueNode.CreateValue(member.GetMemberInfo());
        member.Assign(source, value);
    }
}

internal sealed class SingleHandler : SerializerBase<float>
{
    public SingleHandler()
    {
        Configure(true);
    }
    public override float ReadValue8(ref Reader2 reader, Type objectType, SerializationContext context)
    {
        return reader.ReadSingle();
    }

    public override void WriteValue(ValueWriter writer, float value, SerializationContext context)
    {
        writer.WriteSingle(value);
    }
    internal override float ReadAttribute(ref Reader2 reader, Type objectType, SerializationContext context)
    {
        return reader.ReadSingleString();
    }
    internal override void WriteAttribute(ValueWriter writer, float value, SerializationContext context, bool forTransmit)
    {
        writer.WriteSingleAttribute(value);
    }
    /// <summary>
    /// A string token is read as a string form when flag bit 1 is set, or as hex when bit 4 is set;
    /// bit 1 wins if both are set. A string token with neither bit set, and any non-string token,
    /// is read as a plain single.
    /// </summary>
    internal override float ReadFlagged(ref Reader2 reader, SchemaContext type, SerializationContext context)
    {
        if (reader.GetTokenType() == ValueKind2.String)
        {
            if ((1 & (int)type) != 0)
            {
                return reader.ReadSingleString();
            }
            if ((4 & (int)type) != 0)
            {
                return reader.ReadSingleHex();
            }
        }
        return reader.ReadSingle();
    }
    /// <summary>
    /// The write side tests bit 2 for the string form, while ReadFlagged tests bit 1. Bit 2 takes
    /// precedence over bit 4, and with neither bit the value is written as a plain single.
    /// </summary>
    internal override void WriteFlagged(ValueWriter writer, float value, SchemaContext type)
    {
        if ((2 & (int)type) != 0)
        {
            writer.WriteSingleString(value);
        }
        else if ((4 & (int)type) != 0)
        {
            writer.WriteSingleHex(value);
        }
        else
        {
            writer.WriteSingle(value);
        }
    }

    internal override ConfigNode CreateTypeInfo(SchemaContext type)
    {
        return SerializerBase<float>.BuildNode(SchemaType.Number, type, true);
    }
}

internal sealed class InlineRenderer : InlineWriterBase
{
    private bool inlineTextOpen;
    /// <summary>
    /// WriteRun sets this from the run's font properties and EndInline clears it. WriteText reads
    /// it to choose the text element name.
    /// </summary>
    private bool inlineImageOpen;
    /// <summary>
    /// Selects which of two element names WriteNoteReference emits. It is changed only through
    /// SetNoteType.
    /// </summary>
    private FootnoteType noteType;
    [Link]
    private readonly WordMlWriter writer;
    private readonly WordMlWriter2 output;
    /// <summary>
    /// The second writer is this writer's loader cast to WordMlWriter2. A loader of any other type
    /// makes the constructor throw InvalidCastException.
    /// </summary>
    internal InlineRenderer(WordMlWriter htmlFontData)
    {
        writer = htmlFontData;
        output = (WordMlWriter2)writer.GetLoader();
    }
    /// <summary>
    /// A single compiled pattern whose groups 1 to 10 each capture one kind of token. ProcessInline
    /// tests the groups in a fixed order for every match.
    /// </summary>
    private static readonly Regex SplitPattern = new Regex(StringTable2.Lookup(-2076662969), RegexOptions.Compiled | RegexOptions.Singleline);
    internal void Visit(Run run)
    {
        ProcessInline(run);
    }
    internal void Visit(SpecialChar specialChar)
    {
        ProcessInline(specialChar);
    }
    /// <summary>
    /// Three early exits come first. A run with font attribute 885 is handed to
    /// WriteUnsupportedInline. Empty text, or text whose first char has code 1, writes nothing.
    /// </summary>
    internal override void ProcessInline(Inline inline)
    {
        string value;
        string text = inline.GetText();
        if (inline.GetFontProperties().HasAttribute(885))
        {
            WriteUnsupportedInline(writer, inline);
            return;
        }
        if (!StringHelper.IsValid(text))
        {
            return;
        }
        if (text[0] == 1)
        {
            return;
        }
        // With attribute 230 set and a valid first char, every char gets its own complete run
        // element. That run holds one element carrying the font name and the char code formatted
        // by FormatHex. So two chars produce two separate runs.
        bool firstValid = StringHelper.IsValid(text[0]);
        int index;
        bool isSymbol = inline.GetFontProperties().HasAttribute(230);
        if (firstValid & isSymbol)
        {
            for (index = 0; index < text.Length; index++)
            {
                WriteInline(inline);
                output.WriteElementWithAttributes(StringTable2.Lookup(-2076419028), new object[] { StringTable2.Lookup(-2076418984), inline.GetFontProperties().GetFontName(), StringTable2.Lookup(-2076418997), NumberFormatter3.FormatHex((int)text[index]) });
                EndInline(inline.GetFontProperties());
            }
            return;
        }
        // Otherwise one run element stays open across all matches. For each match, only the first
        // non-empty group is used, checked in the order 10, 1 to 7, 9, then 8. Group 10 is written
        // as text, group 7 as a break using the run's border sides, and the others as fixed empty
        // elements.
        WriteInline(inline);
        foreach (Match m in SplitPattern.Matches(text))
        {
            value = m.Groups[10].Value;
            if (StringHelper.IsValid(value))
            {
                WriteText(value);
                continue;
            }
            value = m.Groups[1].Value;
            if (StringHelper.IsValid(value))
            {
                WriteNoteReference();
                continue;
            }
            value = m.Groups[2].Value;
            if (StringHelper.IsValid(value))
            {
                output.WriteEmptyElement(StringTable2.Lookup(-2076424770));
                continue;
            }
            value = m.Groups[3].Value;
            if (StringHelper.IsValid(value))
            {
                output.WriteEmptyElement(StringTable2.Lookup(-2076424788));
                continue;
            }
            value = m.Groups[4].Value;
            if (StringHelper.IsValid(value))
            {
                output.WriteEmptyElement(StringTable2.Lookup(-2076424754));
                continue;
            }
            value = m.Groups[5].Value;
            if (StringHelper.IsValid(value))
            {
                WriteEmptyMarker();
                continue;
            }
            value = m.Groups[6].Value;
            if (StringHelper.IsValid(value))
            {
                output.WriteEmptyElement(StringTable2.Lookup(-2076424720));
                continue;
            }
            value = m.Groups[7].Value;
            if (StringHelper.IsValid(value))
            {
                WriteBreak(value[0], inline.GetFontProperties().GetBorderSides());
                continue;
            }
            value = m.Groups[9].Value;
            if (StringHelper.IsValid(value))
            {
                // When the text does not start with the page break string, the open run is closed
                // and a new one opened. The break element then begins a fresh run. The
                // column-break group below follows the same rule with the column break string.
                if (!text.StartsWith(ControlChar.PageBreakString, StringComparison.Ordinal))
                {
                    EndInline(inline.GetFontProperties());
                    WriteInline(inline);
                }
                output.WriteEmptyElement(StringTable2.Lookup(-2076425193));
                continue;
            }
            value = m.Groups[8].Value;
            if (StringHelper.IsValid(value))
            {
                if (!text.StartsWith(ControlChar.ColumnBreakString, StringComparison.Ordinal))
                {
                    EndInline(inline.GetFontProperties());
                    WriteInline(inline);
                }
                output.WriteEmptyElement(StringTable2.Lookup(-2076424723));
                continue;
            }
        }
        EndInline(inline.GetFontProperties());
    }
    /// <summary>
    /// The cell-specific font properties replace the run's own only when the writer is in a cell
    /// context and the run's paragraph exists and is in a cell.
    /// </summary>
    internal override void WriteInline(Inline inline)
    {
        FontProperties currentNode = inline.GetFontProperties();
        if (writer.IsInCellContext() && inline.ParentParagraph != null && inline.ParentParagraph.IsInCell)
        {
            currentNode = inline.GetFontPropertiesFor(FontSlot.Cell);
        }
        WriteRun(currentNode, (IPropertyStore)inline, false);
    }

    /// <summary>
    /// Records the text and image flags before opening the run element. The element name depends on
    /// strict mode and must match the name EndInline closes. The return value is whatever
    /// RunPropertyWriter reports.
    /// </summary>
    internal bool WriteRun(FontProperties node, IPropertyStore inline, bool readedMultiRun)
    {
        inlineTextOpen = node.IsInlineText() || node.IsInlineDrawing();
        inlineImageOpen = node.IsInlineImage() || node.IsInlineSymbol();
        output.WriteStartElement(output.IsStrict() ? StringTable2.Lookup(-2076425212) : StringTable2.Lookup(-2076419540));
        return RunPropertyWriter.GetInstance().Write(node, inline, readedMultiRun, writer);
    }
    /// <summary>
    /// Closes the element under the same strict-dependent name that WriteRun opened, then resets
    /// both run flags.
    /// </summary>
    internal override void EndInline(FontProperties node)
    {
        output.WriteEndElement(output.IsStrict() ? StringTable2.Lookup(-2076425212) : StringTable2.Lookup(-2076419540));
        if (inlineTextOpen)
        {
            inlineTextOpen = false;
        }
        if (inlineImageOpen)
        {
            inlineImageOpen = false;
        }
    }
    private void WriteNoteReference()
    {
        string value = noteType == FootnoteType.Footnote ? StringTable2.Lookup(-2076425177) : StringTable2.Lookup(-2076425166);
        output.WriteEmptyElement(value);
    }
    /// <summary>
    /// The element name depends on two states: whether the writer has an active field, and whether
    /// WriteRun marked the run as an image or symbol. Strict mode affects only the plain case, with
    /// no field and no image. Empty content writes nothing.
    /// </summary>
    private void WriteText(string content)
    {
        if (!StringHelper.IsValid(content))
        {
            return;
        }
        string elementName;
        if (writer.IsFieldActive())
        {
            if (inlineImageOpen)
            {
                elementName = StringTable2.Lookup(-2076425141);
            }
            else
            {
                elementName = StringTable2.Lookup(-2076418964);
            }
        }
        else if (inlineImageOpen)
        {
            elementName = StringTable2.Lookup(-2076418948);
        }
        else
        {
            elementName = output.IsStrict() ? StringTable2.Lookup(-2076425090) : StringTable2.Lookup(-2076419002);
        }
        output.WriteElementString(elementName, content);
    }
    private void WriteEmptyMarker()
    {
        output.WriteEmptyElement(StringTable2.Lookup(-2076419024));
    }
    /// <summary>
    /// Char 11 with no border sides writes a bare element. Every other case writes the element with
    /// a type attribute from FormatBreakChar and a sides attribute. That sides value stays null
    /// unless the char is 11 and sides are set.
    /// </summary>
    private void WriteBreak(char specialChar, BorderSides sides)
    {
        string sidesText = null;
        if (specialChar == 11 && sides != BorderSides.None)
        {
            sidesText = EnumTextMapper.FormatBorderSides(sides);
        }
        if (specialChar == 11 && sides == BorderSides.None)
        {
            output.WriteEmptyElement(StringTable2.Lookup(-2076419013));
            return;
        }
        output.WriteElementWithAttributes(StringTable2.Lookup(-2076419013), new object[] { StringTable2.Lookup(-2076421191), EnumTextMapper.FormatBreakChar(specialChar, false), StringTable2.Lookup(-2076425100), sidesText });
    }
    internal FootnoteType GetNoteType()
    {
        return noteType;
    }
    internal void SetNoteType(FootnoteType footnoteType)
    {
        noteType = footnoteType;
    }
}

internal sealed class ProcessingException7 : ApplicationException
{
    public ProcessingException7(Exception exception) : base(StringTable2.Lookup(-2076916358), exception)
    {
    }
    /// <summary>
    /// Formats the fixed prefix message together with the caller's text into a single message.
    /// </summary>
    public ProcessingException7(string message) : base(string.Format(StringTable2.Lookup(-2076916258), StringTable2.Lookup(-2076916358), message))
    {
    }
}

internal sealed class DependencyResolver2
{
    /// <summary>
    /// Holds the most recent failure that TryBuild caught. Resolve reads it only to choose which
    /// exception to throw when no result is found, and never clears it.
    /// </summary>
    private Exception lastError;
    public DependencyResolver2()
    {
    }
    /// <summary>
    /// Requires the options' template to be a SignatureFilter. It then collects every matching
    /// DocumentSecurity and tries each candidate until TryBuild returns a result. The first success
    /// ends both loops. Zero matches, or zero candidates for a match, throw immediately.
    /// </summary>
    public SigningResult Resolve(ExtractionOptions options)
    {
        SigningResult result;
        int index;
        HashSet<ContentItem2> candidates;
        SignatureFilter filter = options.GetPdeTemplate() as SignatureFilter;
        if (filter == null)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800180) + typeof(SignatureFilter).FullName + StringTable2.Lookup(-2077800100) + typeof(DependencyResolver2).FullName + StringTable2.Lookup(-2077800120));
        }
        HashSet<DocumentSecurity> matches;
        SignerCollection signers;
        CertificateChain2[] chains;
        try
        {
            matches = CollectMatches((IAcceptor2<DocumentSecurity>)filter, options.GetPdeEntries());
        }
        catch (Exception ex)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800070), ex);
        }
        if (matches.Count == 0)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800056));
        }
        result = null;
        List<ContentItem2> path;
        foreach (DocumentSecurity security in matches)
        {
            signers = new SignerCollection();
            chains = security.GetSignerInfo().GetCertificates();
            // The signer collection gains one certificate per iteration, and matching entries are
            // added after each addition. So candidates accumulate across all chains, with the
            // HashSet dropping duplicates.
            candidates = new HashSet<ContentItem2>();
            for (index = 0; index < chains.Length; index++)
            {
                try
                {
                    signers.Add(chains[index]);
                    EnumerableHelpers2.AddAllMatches<ContentItem2>(candidates, signers, options.GetSagEntries());
                }
                catch (Exception ex)
                {
                    throw new VerificationException(StringTable2.Lookup(-2077799985), ex);
                }
            }
            if (candidates.Count < 1)
            {
                throw new VerificationException(StringTable2.Lookup(-2077800444));
            }
            // One path list is shared by all candidates of this match. TryBuild removes whatever
            // it added when it fails, so the list is empty again before the next candidate starts.
            path = new List<ContentItem2>();
            foreach (ContentItem2 candidate in candidates)
            {
                result = this.TryBuild(security, candidate, options, path);
                if (result != null)
                {
                    break;
                }
            }
            if (result != null)
            {
                break;
            }
        }
        // When there is no result, a recorded error becomes the inner exception. Without one, a
        // different message is thrown.
        if (result == null && lastError != null)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800324), lastError);
        }
        if (result == null && lastError == null)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800261));
        }
        return result;
    }
    /// <summary>
    /// Performs a depth-first search. It returns null for an item already on the path, an excluded
    /// item, or an item past the depth limit. Otherwise it adds the item. A trusted item builds the
    /// result from the whole path. Any other item is checked, its issuers are found, and the search
    /// recurses into each issuer that is not self-signed.
    /// </summary>
    private SigningResult TryBuild(DocumentSecurity security, ContentItem2 item, ExtractionOptions options, IList<ContentItem2> path)
    {
        if (path.Contains(item))
        {
            return null;
        }
        if (options.GetExcludedNodes().Contains(item))
        {
            return null;
        }
        // The limit is tested before the item is added, and -1 disables it. For example, with a
        // maximum of 2, a path of 4 items gives 3 > 2 and stops, while a path of 3 gives 2 > 2,
        // which is false, so the search continues.
        if (options.GetMaxDepth() != -1 && path.Count - 1 > options.GetMaxDepth())
        {
            return null;
        }
        path.Add(item);
        SigningResult result = null;
        ExecutionPlan plan;
        SignatureSet signatures;
        HashSet<ContentItem2> issuers;
        PathBuilder builder = new PathBuilder();
        try
        {
            if (SignatureHelper.IsTrusted(item, options.GetTargets()))
            {
                signatures = new SignatureSet(path);
                try
                {
                    plan = builder.Build(signatures, options);
                }
                catch (Exception ex)
                {
                    throw new Exception(StringTable2.Lookup(-2077800237), ex);
                }
                return new SigningResult(signatures, plan.GetTrustAnchor(), plan.GetPolicyTree(), plan.GetPublicKey());
            }
            try
            {
                SignatureHelper.CheckCertificate(item, options);
            }
            catch (ProcessingException2 ex)
            {
                throw new Exception(StringTable2.Lookup(-2077800222), ex);
            }
            try
            {
                issuers = SignatureHelper.FindIssuers(item, options);
            }
            catch (Exception ex)
            {
                throw new Exception(StringTable2.Lookup(-2077799592), ex);
            }
            if (issuers.Count < 1)
            {
                throw new Exception(StringTable2.Lookup(-2077799532));
            }
            foreach (ContentItem2 issuer in issuers)
            {
                if (!SignatureHelper.IsSelfSigned(issuer))
                {
                    result = this.TryBuild(security, issuer, options, path);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure in this item's branch is recorded here instead of propagating, so the
            // caller moves on to the next candidate or issuer. Because result is still null, the
            // item is then taken off the path.
            lastError = new Exception(StringTable2.Lookup(-2077799485), ex);
        }
        if (result == null)
        {
            path.Remove(item);
        }
        return result;
    }
    /// <summary>
    /// Unions the matches from every selector into one set. A failing selector aborts the whole
    /// collection with a wrapped exception.
    /// </summary>
    internal static HashSet<DocumentSecurity> CollectMatches(IAcceptor2<DocumentSecurity> acceptor, IList<IMatchEnumerator<DocumentSecurity>> selectors)
    {
        HashSet<DocumentSecurity> matches = new HashSet<DocumentSecurity>();
        foreach (IMatchEnumerator<DocumentSecurity> selector in selectors)
        {
            try
            {
                matches.UnionWith(selector.EnumerateMatches(acceptor));
            }
            catch (Exception ex)
            {
                throw new Exception(StringTable2.Lookup(-2077799919), ex);
            }
        }
        return matches;
    }
}

internal sealed class ItemCollectionWrapper : ContextBase6
{
    private readonly ChartAxis3 axis;
    internal ItemCollectionWrapper(ChartAxis3 field, ChartPartBuilder builder) : base(builder)
    {
        axis = field;
    }
    /// <summary>
    /// In theme mode this reads the axis's own text format; otherwise it reads the layout info's
    /// text format. When the chosen format lacks the property it returns null, with no fallback to
    /// the other format.
    /// </summary>
    protected override object GetRawValue(int type)
    {
        if (IsThemeEnabled())
        {
            if (StylePropertyMapper.HasProperty(axis.GetTextFormat(), type))
            {
                return this.GetStoredValue(type, axis.GetTextFormat());
            }
        }
        else if (StylePropertyMapper.HasProperty(this.GetLayoutInfo().GetTextFormat(), type))
        {
            return this.GetStoredValue(type, this.GetLayoutInfo().GetTextFormat());
        }
        return null;
    }
    protected override IEnumerable<TextFormat> GetEntries()
    {
        return new VisibleChildren(axis.GetRevisionNodes(), IsThemeEnabled());
    }
    protected override IEnumerable<NodeReference2> GetRevisionEntries()
    {
        return axis.GetRevisionNodes();
    }
    protected override void SetDirty(bool isElementNotEmpty)
    {
        axis.Invalidate();
    }
    /// <summary>
    /// The root entry depends on theme mode: the axis's own text format without it, and the parent
    /// axis's effective format with it.
    /// </summary>
    internal override TextFormat GetRootEntry()
    {
        if (!IsThemeEnabled())
        {
            return axis.GetTextFormat();
        }
        return axis.GetParentAxis().GetEffectiveFormat();
    }
}

internal sealed class ElementWriter5 : RuleBase
{
    public ElementWriter5()
    {
    }
    protected override void WriteContent(IStyledNode2 node, RuleSink sink)
    {
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Keyword));
    }
}

internal sealed class PairRecord : NodeBase2
{
    private readonly CertificateChain first;
    private readonly ContextRef2 second;
    public PairRecord(CertificateChain chain, ContextRef2 reference)
    {
        first = chain;
        second = reference;
    }

    public PairRecord(CertificateChain chain, NodeBase2 reference)
    {
        first = chain;
        second = new ContextRef2(reference);
    }
    public PairRecord(CertificateChain chain, byte[] reference)
    {
        first = chain;
        second = new ContextRef2(reference);
    }
    /// <summary>
    /// Accepts exactly two elements: element 0 is wrapped as the CertificateChain and element 1 is
    /// converted to the ContextRef2. Any other count throws ArgumentException with the count
    /// appended to the message.
    /// </summary>
    private PairRecord(ArgumentList list)
    {
        int count = list.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077952080));
        }
        first = CertificateChain.Wrap(list[0]);
        second = ContextRef2.From(list[1]);
    }
    /// <summary>
    /// Null passes through as null, and an existing PairRecord is returned as it is. Anything else
    /// goes through ArgumentList.From and the two-element check.
    /// </summary>
    public static PairRecord From(object value)
    {
        if (value == null)
        {
            return null;
        }
        PairRecord record = value as PairRecord;
        if (record != null)
        {
            return record;
        }
        return new PairRecord(ArgumentList.From(value));
    }
    public static PairRecord CreateFromRecord(SourceStream source, bool isExplicit)
    {
        return new PairRecord(ArgumentList.From(source, isExplicit));
    }
    /// <summary>
    /// Unlike From, a null node throws ArgumentNullException. A node that ArgumentList.From cannot
    /// turn into a list yields null instead of throwing.
    /// </summary>
    public static PairRecord FromOther(NodeBase2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077952083));
        }
        PairRecord record = node as PairRecord;
        if (record != null)
        {
            return record;
        }
        ArgumentList list = ArgumentList.From(node);
        if (list != null)
        {
            return new PairRecord(list);
        }
        return null;
    }
    public static PairRecord CreateFromRecordTagged(SourceStream source, bool isExplicit)
    {
        return new PairRecord(ArgumentList.FromTagged(source, isExplicit));
    }
    public CertificateChain GetFirst()
    {
        return first;
    }
    public CertificateChain GetFirstValue()
    {
        return first;
    }
    /// <summary>
    /// Parses the second part's octets into a new AsnObject on every call.
    /// </summary>
    public AsnObject GetSecondKey()
    {
        return AsnObject.FromBytes(second.GetOctets());
    }
    public ContextRef2 GetSecond()
    {
        return second;
    }
    public ContextRef2 GetSecondValue()
    {
        return second;
    }
    /// <summary>
    /// Packs both parts into one ValueCollection2, first part before second.
    /// </summary>
    public override AsnObject Zip()
    {
        return new ValueCollection2((NodeBase2)first, (NodeBase2)second);
    }
}

internal sealed class SettingsSerializer : BlockWriter
{
    /// <summary>
    /// WriteCustomProperties compares custom property names against these entries and skips any
    /// that match.
    /// </summary>
    private readonly string[] reservedNames = new string[] {
        StringTable2.Lookup(-2076958678),
        StringTable2.Lookup(-2076958682),
        StringTable2.Lookup(-2076958639),
        StringTable2.Lookup(-2076958653),
        StringTable2.Lookup(-2076958596),
        StringTable2.Lookup(-2076958610),
        StringTable2.Lookup(-2076958561),
        StringTable2.Lookup(-2076958580),
        StringTable2.Lookup(-2076958530)
    };
    public SettingsSerializer(ElementContext writer) : base(writer)
    {
    }
    /// <summary>
    /// Writes a single dictionary: six text entries and two date entries from the theme set, then
    /// the custom properties, but only when the host's export setting is Include. EndDictionary
    /// comes after every entry.
    /// </summary>
    protected override void EmitContent(IBinaryWriter htmlWriter)
    {
        htmlWriter.BeginDictionary();
        SaveArgs settings = GetSource().GetThemeSet();
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958552), settings.GetTitle());
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958501), settings.GetAuthor());
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958507), settings.GetSubject());
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958522), settings.GetCreator());
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958474), settings.GetKeywords());
        htmlWriter.WriteUnicodeEntry(StringTable2.Lookup(-2076958489), settings.GetProducer());
        htmlWriter.WriteDateEntry(StringTable2.Lookup(-2076957929), settings.GetCreationDate());
        htmlWriter.WriteDateEntry(StringTable2.Lookup(-2076955640), settings.GetModificationDate());
        if (GetSource().GetHost().GetCustomPropertyExport() == CustomPropertyExport.Include)
        {
            WriteCustomProperties(htmlWriter);
        }
        htmlWriter.EndDictionary();
    }

    /// <summary>
    /// Each reserved name logs a warning and is omitted. Every other entry is written as its name
    /// followed by the ToString of its value.
    /// </summary>
    private void WriteCustomProperties(IBinaryWriter htmlWriter)
    {
        foreach (KeyValuePair<string, object> entry in GetSource().GetThemeSet().GetCustomProperties())
        {
            string name = entry.Key;
            if (ArrayUtil2.Contains(reservedNames, name))
            {
                GetSource().SetProperty(LogLevel.Warning, StringTable2.Lookup(-2076957893) + name + StringTable2.Lookup(-2076957916));
                continue;
            }
            htmlWriter.WriteName(name);
            htmlWriter.WriteUnicodeString(entry.Value.ToString());
        }
    }
}

internal sealed class NoteSeparatorStory : LayoutNode
{
    public NoteSeparatorStory()
    {
    }
    internal override LayoutElementKinds GetKind()
    {
        return LayoutElementKinds.NoteSeparator;
    }
    internal override bool IsEmpty()
    {
        return false;
    }

    /// <summary>
    /// Computes the start number on first use. Any stored value of zero or less counts as unset and
    /// is replaced by CalculateStartNumber, so a computed result of zero is recalculated on every
    /// call.
    /// </summary>
    internal override int GetStartNumber()
    {
        if (!(base.GetStartNumber() > 0))
        {
            base.SetStartNumber(CalculateStartNumber());
        }
        return base.GetStartNumber();
    }

    internal override int GetCurrentNumber()
    {
        return GetStartNumber();
    }

    /// <summary>
    /// This setter, and the setters for length, index and owner below, ignore their value. The
    /// index is stored only through StoreIndex, which calls the base setter directly.
    /// </summary>
    internal override void SetStart(int value)
    {
    }

    internal override int GetLength()
    {
        return 0;
    }

    internal override void SetLength(int value)
    {
    }

    /// <summary>
    /// Separators are placed at index 0. Continuation notices are placed after the page's notes, so
    /// a page with 3 notes gives index 3. Any other story type throws InvalidOperationException.
    /// </summary>
    internal override int GetPosition()
    {
        switch (GetStory().GetStoryType())
        {
            case StoryType.FootnoteSeparator:
            case StoryType.FootnoteContinuationSeparator:
            case StoryType.EndnoteSeparator:
            case StoryType.EndnoteContinuationSeparator:
                return StoreIndex(0);
            case StoryType.FootnoteContinuationNotice:
            case StoryType.EndnoteContinuationNotice:
                return StoreIndex(GetParentNode().GetPage().GetNoteCount());
            default:
                throw new InvalidOperationException();
        }
    }

    internal override void SetIndex(int value)
    {
    }
    private int StoreIndex(int value)
    {
        base.SetIndex(value);

        return value;
    }
    internal override int GetOwner()
    {
        return GetParentNode().GetOwner();
    }

    internal override void SetOwner(int value)
    {
    }

    /// <summary>
    /// Never renders on a main-text line or on a line with no previous line. With continuous
    /// endnotes it renders only where the column ends a group. An endnote block renders unless
    /// endnotes go at the end of each section and the previous line's column has a different
    /// marker. Any other line renders only when its page and its first child's page belong to the
    /// same section.
    /// </summary>
    internal bool ShouldRender()
    {
        LayoutLine line = (LayoutLine)GetParentNode();
        if (line.IsMainTextStory() || line.GetPreviousLine() == null)
        {
            return false;
        }
        if (line.GetDocumentLayout().HasContinuousEndnotes() && !line.GetColumn().IsGroupEnd())
        {
            return false;
        }
        if (line is EndnoteBlock)
        {
            LayoutColumn column = (LayoutColumn)line.GetParentNode();
            if (column.GetMarker().GetPageSetup().GetEndnotePosition() == EndnotePosition.EndOfSection && (object)column.GetMarker() != (object)((LayoutColumn)line.GetPreviousLine().GetParentNode()).GetMarker())
            {
                return false;
            }
            return true;
        }
        return (object)line.GetPage().GetSectionLayout().GetSection() == (object)line.GetFirstChild().GetContainingPage().GetSectionLayout().GetSection();
    }
}

[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
internal sealed class ParameterTagAttribute : Attribute
{
    public ParameterTagAttribute()
    {
    }
}

internal sealed class DeltaEncodingFilter : FilterBase4
{
    /// <summary>
    /// Holds 2 for 16-bit data and 1 for every other depth. WriteSample emits that many bytes per
    /// value.
    /// </summary>
    private int bytesPerSample;
    private bool keyed;
    private NamedItemCollection keyInfo;
    internal DeltaEncodingFilter(NamedItemCollection parameters, DocumentLoader loader) : base(parameters, loader)
    {
        Initialize();
    }

    internal override bool IsKeyed()
    {
        return keyed;
    }
    /// <summary>
    /// Key info exists only for depths other than 8 and 16, set up in Initialize. Asking for it
    /// otherwise throws InvalidOperationException.
    /// </summary>
    internal override NamedItemCollection GetKeyInfo()
    {
        if (keyed)
        {
            return keyInfo;
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
    }

    /// <summary>
    /// Each output value is the input value plus the same channel's previous output. The running
    /// sums reset to zero at the start of every row of GetColumns samples. For example, with one
    /// colour and 3 columns, inputs 5, 2, 1, 4 give 5, 7, 8, then 4, because a new row starts.
    /// </summary>
    internal override Stream Transform(Stream input)
    {
        byte component;
        int sampleIndex;
        byte channel;
        BitReader reader;
        int[] previous;
        // The buffer capacity is the input length times the bytes written per sample.
        MemoryStream result = new MemoryStream((int)input.Length * bytesPerSample);
        reader = null;
        // Data that is not 8-bit is read through a BitReader. 8-bit data is read byte by byte from
        // the stream after rewinding it to the start.
        if (GetBitsPerComponent() != 8)
        {
            reader = new BitReader(input, (byte)GetBitsPerComponent());
        }
        else
        {
            input.Position = 0L;
        }
        previous = new int[GetColors()];
        int[] current = new int[GetColors()];
        sampleIndex = 0;
        while (GetBitsPerComponent() == 8 ? input.Position < input.Length : !reader.IsEndOfStream())
        {
            for (channel = 0; channel < GetColors(); channel++)
            {
                if (sampleIndex == 0)
                {
                    previous[channel] = 0;
                }

                current[channel] = GetBitsPerComponent() == 8 ? input.ReadByte() : reader.ReadValue();
            }

            sampleIndex++;
            for (component = 0; component < GetColors(); component++)
            {
                int value = current[component] + previous[component];
                WriteSample(result, value);
                previous[component] = value;
            }

            if (sampleIndex == GetColumns())
            {
                sampleIndex = 0;
            }
        }

        return result;
    }

    /// <summary>
    /// A two-byte sample is written high byte first, then low byte.
    /// </summary>
    private void WriteSample(Stream result, int value)
    {
        if (bytesPerSample == 1)
        {
            result.WriteByte(ByteUtil.LowByte(value));
            return;
        }

        result.WriteByte(ByteUtil.HighByte(value));
        result.WriteByte(ByteUtil.LowByte(value));
    }

    /// <summary>
    /// 8-bit and 16-bit depths only set the sample width. Any other depth uses one-byte samples,
    /// marks the filter as keyed, and builds key info with one entry under the filter's name.
    /// </summary>
    private void Initialize()
    {
        if (GetBitsPerComponent() == 8)
        {
            bytesPerSample = 1;
            return;
        }

        if (GetBitsPerComponent() == 16)
        {
            bytesPerSample = 2;
            return;
        }

        bytesPerSample = 1;
        keyed = true;
        Dictionary<string, BitmapSourceBase> entries = new Dictionary<string, BitmapSourceBase>
        {
            { StringTable2.Lookup(-2077002320), new FrameMarker(8L) }
        };

        keyInfo = new NamedItemCollection(GetFilterName(), entries);
    }
}
