/*
 * Groups several internal types: a binary table record that reads and writes fixed-size elements
 * behind an offset list, a bit-flag border value with rounded position and extent accessors, a
 * saving step that streams blocks to a XAML writer, two nodes with read-only fields that are built
 * from values or parsed argument lists and turned back into containers, a node context that picks
 * a property bag by mode, and static helpers that choose an algorithm name and a buffer size.
 * ItemRecord2 is filled through its IBinaryReadable callback while ReadEntries runs and is emptied
 * to a stream by WriteEntries. XamlSaver needs BeginSave to run before WriteNode and FinishSave,
 * because BeginSave creates the writer they use.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Abstract with only a protected constructor, so it can serve only as a base for derived
/// attributes.
/// </summary>
internal abstract class BaseMarkerAttribute : Attribute
{
    protected BaseMarkerAttribute() { }
}

/// <summary>
/// Holds a list of offsets and a list of elements of one fixed byte size, both kept by
/// IndexedStack; the element size is set once and drives reading, writing and size computation.
/// </summary>
internal class ItemRecord2 : IndexedStack, IBinaryReadable
{
    internal ItemRecord2(int elementSize)
    {
        this.elementSize = elementSize;
    }
    /// <summary>
    /// Return total size of serialized data, in bytes.
    /// </summary>
    internal int ComputeByteSize()
    {
        // Each offset takes four bytes and each element elementSize bytes; one offset and three
        // elements of size 4 give 4 + 12 = 16.
        return GetOffsetCount() * 4 + GetItemCount() * elementSize;
    }
    /// <summary>
    /// Size of a single element, in bytes.
    /// </summary>
    internal int GetElementSize()
    {
        return elementSize;
    }
    internal int GetSizeWithHeader()
    {
        // Adds 8 to the element size while no items are held and 4 otherwise, so elementSize 4
        // gives 12 when empty and 8 when not.
        return elementSize + (GetItemCount() == 0 ? 8 : 4);
    }
    internal void ReadEntries(BinaryReader reader, FramesetRange range)
    {
        // Seeks the stream to the range start before the loader reads; the loader is given this
        // record as the IBinaryReadable target, so each entry it reads arrives through
        // Deserialize.
        reader.BaseStream.Position = (long)range.djsk;
        BinaryTableLoader.ReadTableSlice(reader, range.djsl, elementSize, this, GetType().Name);
    }
    /// <summary>
    /// Create a single element from array that we just deserialized.
    /// </summary>
    protected virtual IBinarySerializable ReadValue(BinaryReader reader)
    {
        // Subclasses override this for other sizes; here size 0 yields a null element without
        // reading any bytes, size 4 reads one 32-bit integer, and any other size throws.
        switch (elementSize)
        {
        case 0: return null;
        case 4: return new Int32Value(reader.ReadInt32());
        default: throw new InvalidOperationException(StringTable2.Lookup(-2076343024));
        }
    }
    void IBinaryReadable.Deserialize(BinaryReader reader, int offset, int index)
    {
        // Only the first entry's offset is recorded, so later entries add items without adding
        // offsets.
        if (GetOffsetCount() == 0)
            PushOffset(offset);
        AddItem(index, ReadValue(reader));
    }
    internal virtual int WriteEntries(BinaryWriter writer)
    {
        // An empty record writes nothing, not even its offsets, and reports zero bytes.
        if (GetItemCount() == 0)
            return 0;
        for (int i = 0; i < GetOffsetCount(); i++)
            writer.Write((int)GetOffset(i));
        // table of elements
        for (int j = 0; j < GetItemCount(); j++)
        {
            // Null items, such as those produced for element size 0, write no bytes; a non-null
            // item that does not implement IBinarySerializable makes the write throw.
            object item = GetItem(j);
            if (item == null)
                continue;
            IBinarySerializable serializable = item as IBinarySerializable;
            if (serializable == null)
                throw new InvalidOperationException(StringTable2.Lookup(-2076342946));
            serializable.WriteTo(writer);
        }
        // The return value comes from ComputeByteSize, not from counting the bytes actually
        // written.
        return ComputeByteSize();
    }
    internal void ShiftOffsets(int delta)
    {
        // Each offset becomes delta plus twice its current value; an offset of 10 with delta 4
        // becomes 24.
        for (int i = 0; i < GetOffsetCount(); i++)
            SetOffset(i, delta + GetOffset(i) * 2);
    }
    private readonly int elementSize;
}

/// <summary>
/// A border value holding up to 16 flag bits indexed by BorderEdge, an offset pair, an extent and a
/// marked flag. Equality and hashing use the flags, the rounded edges and the extent but not the
/// marked flag, so two values that differ only in marking compare equal.
/// </summary>
internal struct CellBorders2 : IEquatable<CellBorders2>
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector2 offsets;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FloatPoint extent;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ushort flags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool marked;

    /// <summary>
    /// Reading tests the edge's bit; the internal setter sets or clears it, and an edge value
    /// outside 0 to 15 throws through ValidateBit.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerNameAttribute("Item")]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool this[BorderEdge edge]
    { get {
            return HasFlag(edge);
        }
      internal set {
            if (value) SetBit((int)edge);
            else ClearBit((int)edge);
        } }
    /// <summary>
    /// Returns True if this element has specified characteristic.
    /// </summary>
    public bool HasFlag(BorderEdge edge)
    {
        return TestBit((int)edge);
    }
    /// <summary>
    /// Returns False if this element has specified characteristic.
    /// </summary>
    public bool IsFlagClear(BorderEdge edge)
    {
        return !TestBit((int)edge);
    }
    public int RoundedExtent()
    {
        // Rounds the vertical extent half away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
        return (Int32)Math.Round((Double)extent.Vertical(), MidpointRounding.AwayFromZero);
    }
    public float Extent()
    {
        return extent.Vertical();
    }
    public FloatPoint GetExtent()
    {
        return extent;
    }
    public int LeftEdge()
    {
        // Uses Math.Round's default round-to-even, unlike RoundedExtent, so an X of 2.5 gives 2
        // and 3.5 gives 4.
        return (Int32)Math.Round((Double)offsets.X);
    }
    internal void SetLeftEdge(Int32 value)
    {
        // Stores a whole number, so any fraction previously held in X is dropped.
        offsets.X = value;
    }
    public int TopEdge()
    {
        return (Int32)Math.Round((Double)offsets.Y);
    }
    internal void SetTopEdge(Int32 value)
    {
        offsets.Y = value;
    }
    public BorderState GetFlagBit0()
    {
        // Each GetFlagBit method reports its one edge only as Single or None.
        return HasFlag(BorderEdge.Top) ? BorderState.Single : BorderState.None;
    }
    public BorderState GetFlagBit1()
    {
        return HasFlag(BorderEdge.Left) ? BorderState.Single : BorderState.None;
    }
    public BorderState GetFlagBit2()
    {
        return HasFlag(BorderEdge.Bottom) ? BorderState.Single : BorderState.None;
    }
    public BorderState GetFlagBit3()
    {
        return HasFlag(BorderEdge.Right) ? BorderState.Single : BorderState.None;
    }
    public BorderState GetFlagBit4()
    {
        return HasFlag(BorderEdge.Between) ? BorderState.Single : BorderState.None;
    }
    public bool HasAnyFlag()
    {
        // True when any of the 16 bits is set, whether or not that bit matches a named edge.
        return flags != 0;
    }
    public int ExtentAsInt()
    {
        return RoundedExtent();
    }
    public bool IsMarked()
    {
        return marked;
    }
    internal void SetMarked(bool value)
    {
        marked = value;
    }
    public static bool operator ==(CellBorders2 left, CellBorders2 right)
    {
        // Both operators delegate to Equals(CellBorders2), so they also ignore the marked flag.
        return (left.Equals(right));
    }
    public static bool operator !=(CellBorders2 left, CellBorders2 right)
    {
        return (!left.Equals(right));
    }
    public override bool Equals(object obj)
    {
        // Null and arguments of any other type are unequal; otherwise the == operator does the
        // comparison.
        if (!(obj is CellBorders2))
            return false;
        else
            return this == (CellBorders2)obj;
    }
    public override int GetHashCode()
    {
        // Hashes the same members that Equals compares, using the rounded edges, so values equal
        // under Equals get equal hashes.
        return flags.GetHashCode() ^ (LeftEdge().GetHashCode()) ^ (TopEdge().GetHashCode()) ^ extent.GetHashCode();
    }
    public override string ToString()
    {
        // Renders the flags in binary padded to at least 10 digits; flags 5 gives 0000000101,
        // while a value using bits above 9 yields more digits.
        string bits = System.Convert.ToString(((System.Int32)(flags)), 2).PadLeft(10, '0');
        return string.Format(StringTable2.Lookup(-2077893781), LeftEdge(), TopEdge(), GetExtent(), bits, IsMarked());
    }
    internal Vector2 GetOffsets()
    {
        return offsets;
    }
    internal void SetOffsets(Vector2 value)
    {
        offsets = value;
    }
    internal bool TestBit(int bit)
    {
        ValidateBit(bit);
        // Bit n maps to the mask 1 << n; BorderEdge values are used directly as bit numbers.
        return (flags & (1 << bit)) != 0;
    }
    internal void SetBit(int bit)
    {
        ValidateBit(bit);
        flags |= (ushort)(1 << bit);
    }
    internal void ClearBit(int bit)
    {
        ValidateBit(bit);
        // The mask is inverted and cast to ushort so only the chosen bit is cleared and the other
        // 15 are kept.
        flags &= (ushort)~(1 << bit);
    }
    internal void MergeWith(CellBorders2 other)
    {
        // Combines two values: flags and marked are ORed and extents are added per axis, while
        // edges are added after rounding each side, so X offsets 1.4 and 2.4 give 1 + 2 = 3 rather
        // than 4.
        flags |= other.flags;
        OffsetExtent(other.extent.Horizontal(), other.extent.Vertical());
        SetLeftEdge(LeftEdge() + other.LeftEdge());
        SetTopEdge(TopEdge() + other.TopEdge());
        SetMarked(IsMarked() | other.IsMarked());
    }
    internal void SetMarkedState(bool value)
    {
        SetMarked(value);
    }
    internal void SetExtent(float horizontal, float vertical)
    {
        extent.SetHorizontal(horizontal);
        extent.SetVertical(vertical);
    }
    internal void OffsetExtent(float dx, float dy)
    {
        extent.SetHorizontal(extent.Horizontal() + dx);
        extent.SetVertical(extent.Vertical() + dy);
    }
    private static void ValidateBit(int bit)
    {
        // Accepts bit numbers 0 to 15, matching the width of the ushort flags field.
        if (bit < 0 || bit >= 16)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077893708));
    }
    public bool Equals(CellBorders2 other)
    {
        // Edges are compared after rounding, so X offsets of 2.4 and 2.2 count as equal.
        return flags == other.flags &&
            LeftEdge() == other.LeftEdge() &&
            TopEdge() == other.TopEdge() &&
            GetExtent() == other.GetExtent();
    }
}

/// <summary>
/// Saves XAML fixed document.
/// </summary>
internal sealed class XamlSaver : SaveOperation
{
    private XamlOutputWriter writer;
    public XamlSaver()
    { }
    /// <summary>
    /// Casts the save options to the XAML fixed options, which throws for any other options type,
    /// derives the writer settings from the source document and arguments, passes them with the
    /// output file name to devk, then opens the writer on the output stream.
    /// </summary>
    protected override void BeginSave(SaveContext context, SaveArgs args)
    {
        var options = ((ZenbeMex.Saving.XamlFixedSaveOptions)context.saveOptions);
        SaveOptions2 _php_output = options.fifd(context.SourceDocument, args);
        devk((INamedPair)_php_output, context.GetFileName());
        writer = new XamlOutputWriter(context.outputStream, _php_output);
    }
    protected override void WriteNode(BlockData block)
    {
        // Each block is cast to Drawable before it reaches the writer, so a block of any other
        // type throws InvalidCastException.
        writer.baxt((Drawable)block);
    }
    protected override ZenbeMex.Saving.SaveOutputParameters FinishSave()
    {
        // The parameterless baxt call runs after all nodes have been written and before the result
        // parameters are built.
        writer.baxt();
        return new ZenbeMex.Saving.SaveOutputParameters(StringTable2.Lookup(-2076875341));
    }
}

internal sealed partial class EncryptionInfo3 : NodeBase2
{
    /// <summary>
    /// Chains to the four-argument constructor with no SignerInfo, so encryptedVerifierHash stays
    /// null and BuildContainer passes null to eivt.
    /// </summary>
    public EncryptionInfo3(
        int versionNumber,
        byte[] salt,
        byte[] encryptedVerifier)
        : this(versionNumber, salt, encryptedVerifier, null)
    {
    }
    public EncryptionInfo3(
        int versionNumber,
        byte[] salt,
        byte[] encryptedVerifier,
        SignerInfo encryptedVerifierHash)
    {
        // Wraps the version number in a HeaderBlock and both byte arrays in ByteSequence values;
        // GetHeaderSize reads the number back through ewhn.
        this.versionNumber = new HeaderBlock(
            versionNumber);
        this.salt = ByteSequence.FromBytes(salt);
        this.encryptedVerifier = ByteSequence.FromBytes(encryptedVerifier);
        this.encryptedVerifierHash = encryptedVerifierHash;
    }
    public static EncryptionInfo3 FromObject(
        object obj)
    {
        // Null gives null and an existing instance is returned unchanged; any other object is
        // converted with ArgumentList.amml and parsed by the constructor that takes an
        // ArgumentList.
        if (obj == null)
            return null;
        EncryptionInfo3 encryptionMethod = obj as EncryptionInfo3;
        if (encryptionMethod != null)
            return encryptionMethod;
        return new EncryptionInfo3(ArgumentList.amml(obj));
    }
    public static EncryptionInfo3 FromSource(
        SourceStream taggedObj,
        bool declaredExplicit)
    {
        // FromSource and FromStream differ only in using amml or ammm to read the tagged source.
        return new EncryptionInfo3(ArgumentList.amml(taggedObj, declaredExplicit));
    }
    public static EncryptionInfo3 FromStream(
        SourceStream taggedObj,
        bool declaredExplicit)
    {
        return new EncryptionInfo3(ArgumentList.ammm(taggedObj, declaredExplicit));
    }

    public byte[] GetSecondaryKey()
    {
        return ByteArrayHelper.achy(this.encryptedVerifier.cqyw());
    }

    public byte[] GetPrimaryKey()
    {
        return ByteArrayHelper.achy(this.salt.cqyw());
    }

    public SignerInfo GetSigner()
    {
        return this.encryptedVerifierHash;
    }

    public int GetHeaderSize()
    {
        return this.versionNumber.ewhn();
    }
    public override AsnObject BuildContainer()
    {
        // Creates the list with capacity 4; the version, salt and encryptedVerifier go in through
        // eivr, then the SignerInfo through eivt.
        ItemList5 t = new ItemList5(4);
        t.eivr(this.versionNumber, this.salt, this.encryptedVerifier);
        t.eivt(this.encryptedVerifierHash);
        return new ValueCollection2(t);
    }
    private readonly HeaderBlock versionNumber;
    private readonly ByteSource2 salt;
    private readonly ByteSource2 encryptedVerifier;
    private readonly SignerInfo encryptedVerifierHash;
}

internal sealed class CloneableNode : ChartAxisBase
{
    internal CloneableNode(IShapeProps props) : base(props)
    { }
    internal override ChartAxisBase CloneNode()
    {
        // MemberwiseClone copies the fields shallowly, so reference fields are shared with the
        // original when bxnv is called on the clone.
        CloneableNode clone = (CloneableNode)MemberwiseClone();
        bxnv(clone);
        return clone;
    }
}

/// <summary>
/// Holds per-node state linked to a parent context and supplies property bags by BitMode: the base
/// bag is fixed at construction, while the secondary and tertiary bags come from subclasses.
/// </summary>
internal abstract class NodeContext2
{
    internal IStyledNode2 source;
    internal NodeContext2 parent;
    internal bool isHidden;
    internal Boundary startBound;
    internal Boundary endBound;
    internal StyleRef styleRef;
    internal ColorRef2 colorRef;
    internal bool isDirty;
    internal Dimensions3 formatRef;
    private readonly PropertyBag5 baseValue;
    internal abstract BitMode CreateTypeKey();
    internal abstract Decoder CreateFormatInfo();
    internal abstract PropertyBag5 GetSecondaryValue();
    internal abstract PropertyBag5 GetTertiaryValue();
    protected NodeContext2(IStyledNode2 source, PropertyBag5 baseValue)
    {
        this.source = source;
        this.baseValue = baseValue;
    }
    internal PropertyBag5 GetBaseValue()
    {
        return GetValueFor(BitMode.Base);
    }
    internal PropertyBag5 GetValueFor(BitMode mode)
    {
        // Base returns the stored bag, Secondary and Tertiary call the abstract getters on every
        // request, and any other mode falls back to PropertyBag5.Default2.
        switch (mode)
        {
        case BitMode.Base: return baseValue;
        case BitMode.Secondary: return GetSecondaryValue();
        case BitMode.Tertiary: return GetTertiaryValue();
        default:
            return PropertyBag5.Default2;
        }
    }
}

/// <summary>
/// Pairs a ContextRef2 with a HeaderBlock, both required and read-only, built from values or from a
/// two-element ArgumentList and written back as a two-item ValueCollection2.
/// </summary>
internal sealed class TwoPartData : NodeBase2
{
    public TwoPartData(ContextRef2 first, HeaderBlock second)
    {
        if (first == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077957079));
        if (second == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077957082));
        this.first = first;
        this.second = second;
    }
    public static TwoPartData FromObject(
        object obj)
    {
        // Unlike FromGeneric, a null argument returns null here instead of throwing.
        if (obj == null)
            return null;
        TwoPartData algorithmIdentifier = obj as TwoPartData;
        if (algorithmIdentifier != null)
            return algorithmIdentifier;
        return new TwoPartData(ArgumentList.amml(obj));
    }
    public static TwoPartData FromSource(
        SourceStream taggedObj,
        bool declaredExplicit)
    {
        return new TwoPartData(ArgumentList.amml(taggedObj, declaredExplicit));
    }
    public static TwoPartData FromGeneric(
        NodeBase2 obj)
    {
        // Null throws and an existing TwoPartData is returned as is; otherwise the result is null
        // when amml yields no list.
        if (obj == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077957037));
        if (obj is TwoPartData)
            return (TwoPartData)obj;
        ArgumentList seq = ArgumentList.amml(obj);
        if (seq != null)
            return new TwoPartData(seq);
        return null;
    }
    public static TwoPartData FromStream(
        SourceStream taggedObj,
        bool declaredExplicit)
    {
        return new TwoPartData(ArgumentList.ammm(taggedObj, declaredExplicit));
    }
    public ContextRef2 GetFirst()
    {
        return first;
    }
    public HeaderBlock GetSecond()
    {
        return second;
    }
    public override AsnObject BuildContainer()
    {
        return new ValueCollection2(first, second);
    }
    private TwoPartData(ArgumentList seq)
    {
        // Exactly two elements are required; a list of three throws ArgumentException with 3
        // appended to the message. The first element is parsed by ContextRef2.ccls and the second
        // by HeaderBlock.ewhj.
        int count = seq.Count;
        if (count != 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077957060));
        first = ContextRef2.ccls(seq[0]);
        second = HeaderBlock.ewhj(seq[1]);
    }
    private readonly ContextRef2 first;
    private readonly HeaderBlock second;
}

/// <summary>
/// Static helpers that turn a CertificateInfo2 and a FontCategory into a FontRecord, an algorithm
/// name or a buffer size.
/// </summary>
internal static class FontSelector
{
    public static FontRecord BuildFontEntry(
        CertificateInfo2 messageDigestAndAlgorithm,
        FontCategory padding)
    {
        FontRecord alg = new FontRecord();
        // A non-null explicit name selects the six-argument ajmd overload, and null selects the
        // five-argument one; both take the second name from ResolveName.
        string digestCryptoAlgorithm = GetExplicitAlgorithm(messageDigestAndAlgorithm);
        if (digestCryptoAlgorithm != null)
        {
            alg.ajmd(messageDigestAndAlgorithm.eivf(), messageDigestAndAlgorithm.eive(),
                digestCryptoAlgorithm, ResolveName(padding, messageDigestAndAlgorithm), (IMetadataReader)null, (IMetadataReader)null);
        }
        else
        {
            alg.ajmd(messageDigestAndAlgorithm.eivf(), messageDigestAndAlgorithm.eive(),
                ResolveName(padding, messageDigestAndAlgorithm), (IMetadataReader)null, (IMetadataReader)null);
        }
        // After the record is set up, a one-element list holding eive is passed with it to cfpm.
        List<ContentItem2> extNames = new List<ContentItem2>();
        extNames.Add(messageDigestAndAlgorithm.eive());
        DocumentHelpers2.cfpm(alg, extNames);
        return alg;
    }
    private static string GetExplicitAlgorithm(
        CertificateInfo2 messageDigestAndAlgorithm)
    {
        // Only the three kinds tested here yield a name, taken from eive's type name; every other
        // kind returns null.
        if (DocumentHelpers2.IsWordEntry(messageDigestAndAlgorithm.eivf())
            || DocumentHelpers2.IsLayoutEntry(messageDigestAndAlgorithm.eivf())
            || DocumentHelpers2.IsCbiKind(messageDigestAndAlgorithm.eivf()))
        {
            return DocumentHelpers2.GetTypeName(messageDigestAndAlgorithm.eive());
        }
        return null;
    }
    public static FontApplier2 ApplyFont(
        FontApplier2 signer,
        SignatureVerifier cipher)
    {
        // Wraps the cipher source's bckx value as an Asn1Collection under Algorithms.agjb, puts it
        // in a single-item list inside a Context2, and lets dlsc combine that with the signer.
        FontSetting eae = new FontSetting(Algorithms.agjb,
            (Asn1Collection)new ValueWrapper3(cipher.GetSource().bckx()));
        Context2 attr = new Context2(new ItemList5(eae));
        return FontApplier2.dlsc(signer, attr);
    }
    private static string ResolveName(
        FontCategory padding,
        CertificateInfo2 messageDigestAndAlgorithm)
    {
        // A category other than Auto maps to a fixed name and ignores the certificate info; Auto
        // derives the name from it.
        if (padding != FontCategory.Auto)
        {
            return GetFontNameByCategory(padding);
        }
        else
        {
            return GetDigestName(messageDigestAndAlgorithm);
        }
    }
    internal static string GetFontNameByCategory(
        FontCategory padding)
    {
        // Four categories map to names; any other value, Auto included, throws ArgumentException,
        // so Auto has to be handled before this call, as ResolveName does.
        switch (padding)
        {
        case FontCategory.Sha256: return CipherSuites.dwoq.eock();
        case FontCategory.Sha384: return CipherSuites.dwor.eock();
        case FontCategory.Sha512: return CipherSuites.dwos.eock();
        case FontCategory.Sha1: return ArrayTypes.aeog.eock();
        default:
            throw new ArgumentException(StringTable2.Lookup(-2076715864));
        }
    }
    private static string GetDigestName(
        CertificateInfo2 messageDigestAndAlgorithm)
    {
        // A name found from eive wins; only when it is null does the choice fall back to the type
        // of eivf.
        string explicitHashFromMsDigAlgURI =
            DocumentHelpers2.GetAlgorithmName(
                messageDigestAndAlgorithm.eive());
        if (explicitHashFromMsDigAlgURI != null)
        {
            return explicitHashFromMsDigAlgURI;
        }
        return GetDefaultName(messageDigestAndAlgorithm.eivf());
    }
    private static string GetDefaultName(
        CipherBase4 msDigestAlgorithm)
    {
        // Checks run in order and the first match wins; KeyedReference, KeyParameters2 and
        // unmatched types all give the same dwoq name.
        string defaultAlgorithm = CipherSuites.dwoq.eock();
        if (msDigestAlgorithm is KeyedReference)
        {
            return CipherSuites.dwoq.eock();
        }
        else if (msDigestAlgorithm is KeyParameters2)
        {
            return defaultAlgorithm;
        }
        else if (msDigestAlgorithm is ValueKey)
        {
            // Sizes up to 256 give dwoq, sizes above 384 give dwos, and 257 to 384 give dwor; so
            // 384 gives dwor and 521 gives dwos.
            var bigDigest = ((ValueKey)msDigestAlgorithm).ciwo().etrd().axjc();
            if (bigDigest <= 256)
            {
                return CipherSuites.dwoq.eock();
            }
            else if (bigDigest > 384)
            {
                return CipherSuites.dwos.eock();
            }
            else
            {
                return CipherSuites.dwor.eock();
            }
        }
        else if (DocumentHelpers2.IsCbiKind(msDigestAlgorithm))
        {
            return CipherSuites.dwos.eock();
        }
        else if (DocumentHelpers2.IsWordEntry(msDigestAlgorithm))
        {
            return CipherSuites.dwos.eock();
        }
        else if (DocumentHelpers2.IsLayoutEntry(msDigestAlgorithm))
        {
            // When GetPrefixKind returns null, control falls through to the default name.
            var curExplicitHash = DocumentHelpers2.GetPrefixKind(msDigestAlgorithm);
            if (curExplicitHash != null)
            {
                return curExplicitHash;
            }
        }
        return defaultAlgorithm;
    }
    public static int GetBufferSize(
        CertificateInfo2 messageDigestAndAlgorithm, bool is128)
    {
        // Only layout entries can exceed 16000: the minimum is the eive data length plus
        // GetExtensionCode plus 2048, plus 8192 when is128 is set, and it replaces 16000 only when
        // larger. With 100 and 64 and is128 true that is 10404, so 16000 is returned.
        if (DocumentHelpers2.IsLayoutEntry(messageDigestAndAlgorithm.eivf()))
        {
            var msDigestId = 16000;
            var addonLength = messageDigestAndAlgorithm.eive().dwgg().Length;
            var hashSize = DocumentHelpers2.GetExtensionCode(messageDigestAndAlgorithm.eivf());
            var saltSize = is128 ? 8 * 1024 : 0;
            var minSize = addonLength + hashSize + (2 * 1024) + saltSize;
            if (msDigestId < minSize)
            {
                return minSize;
            }
        }

        return 16000;
    }
}
