/*
 * Gathers small independent helpers for a document-processing library. Font lookups try one
 * resolver and fall back to another. A reader parses a binary signature record and checks it
 * against an MD5 hash of the signed data. A CBC-based MAC adds a two-step final transform, and an
 * encryptor picks a key depending on the protocol. Layout pieces measure group nesting, cut free
 * rectangles, centre lines and resolve frame edges, and a glossary writer emits building-block
 * properties. The types keep no shared state with one another.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.IO;
using global::ZenbeMex;
using global::ZenbeMex.BuildingBlocks;
using global::ZenbeMex.DigitalSignatures;
using global::ZenbeMex.XAttr;
internal abstract class ValueSource
{
    protected ValueSource() { }
    public abstract string Text();
    public abstract DetectionResult2 ResolveTo(CodeInput input);
    /// <summary>
    /// Subclasses that do not override this inherit a null name, so callers must cope with null.
    /// </summary>
    public virtual string DefaultName()
    {
        return null;
    }
}
/// <summary>
/// Each lookup asks xre first and falls back to FormatResolver2 only when that returns null; if
/// both return null, null reaches the caller.
/// </summary>
internal static class FontLookup
{
    internal static ContentWrapper FindFont(string name)
    {
        return xre.fcca(name) ?? FormatResolver2.ResolveReader(name);
    }
    internal static LayoutProvider FindFontInfo(string name)
    {
        return xre.fccb(name) ?? FormatResolver2.ResolveWriter(name);
    }
    internal static ContentWrapper FindFont(ItemKey2 key)
    {
        return xre.fcca(key) ?? FormatResolver2.ResolveReaderByType(key);
    }
    internal static LayoutProvider FindFontInfo(ItemKey2 key)
    {
        return xre.fccb(key) ?? FormatResolver2.ResolveWriterByType(key);
    }
    internal static ItemKey2 FindFontFamily(string name)
    {
        return xre.fccc(name) ?? FormatResolver2.ResolveTypeOf(name);
    }
}
internal sealed class LiteralText : FieldCodeNode
{
    internal LiteralText(string text) : base(text) { }
    internal LiteralText(List<FieldToken> tokens) : base(tokens) {}
    /// <summary>
    /// Copying constructor used by CloneNode so a clone keeps the node's contents through the base
    /// copy.
    /// </summary>
    private LiteralText(FieldCodeNode source) : base(source) {}
    internal override FieldCodeNode CloneNode()
    {
        return new LiteralText(this);
    }
    protected override string Tag
    {
        [xyy]
        get
        {
            return StringTable.cgza(1247172793);
        }
    }
}
internal static class SignatureReader
{
    /// <summary>
    /// Reads the header fields in a fixed order, loads the certificate blob as a CMS envelope, and
    /// uses its public key on the byte-reversed signature. It then compares the last 16 bytes with
    /// an MD5 over data plus the timestamp words. Any exception during parsing or checking is
    /// swallowed and the signature is marked invalid.
    /// </summary>
    internal static DigitalSignature ReadSignature(BinaryReader reader, byte[] data)
    {
        DigitalSignature signature = new DigitalSignature(DigitalSignatureType.CryptoApi);
        bool isValid;
        try
        {
            int signerNameLength = reader.ReadInt32();
            int issuerNameLength = reader.ReadInt32();
            // These eight bytes are consumed and their value discarded; the stored timestamp comes
            // from the next two words.
            ReadFileTime(reader);
            uint highTime = reader.ReadUInt32();
            uint lowTime = reader.ReadUInt32();
            // The high word fills the upper 32 bits: high 1 and low 5 give 4294967301.
            long fileTime = ((long)highTime << 32) | lowTime;
            signature.fcyc(DateTime.FromFileTimeUtc(fileTime));
            reader.ReadInt32();
            int signatureSize = reader.ReadInt32();
            int certificateSize = reader.ReadInt32();
            reader.ReadInt32();
            int firstExtraSize = reader.ReadInt32();
            int secondExtraSize = reader.ReadInt32();
            reader.ReadInt32();
            // Name lengths are passed as (length + 1) * 2 bytes, one extra unit doubled for
            // two-byte characters: a length of 10 gives 22.
            NameReader.cqfm(reader, (signerNameLength + 1) * 2);
            NameReader.cqfm(reader, (issuerNameLength + 1) * 2);
            byte[] signatureBytes = reader.ReadBytes(signatureSize);
            byte[] certificateBytes = reader.ReadBytes(certificateSize);
            // The two extra blocks are read only to move the stream past them.
            reader.ReadBytes(firstExtraSize);
            reader.ReadBytes(secondExtraSize);
            // The check comes after every read, and the throw is caught below, so an empty
            // certificate just yields an invalid signature.
            if (certificateSize == 0)
            {
                throw new InvalidOperationException(StringTable.cgza(1247572567));
            }
            CmsEnvelope envelope = CryptoBridge.LoadEnvelope(certificateBytes);
            signature.fcyc(envelope);
            PayloadCipher cipher = CryptoBridge.GetRsaPublicKey(envelope);
            // Reverses the signature bytes in place before the public-key step.
            Array.Reverse(signatureBytes);
            byte[] encrypted = bnn.akiz(signatureBytes);
            // The key size from the encrypt transform is shifted right by three, bits to bytes, so
            // 2048 becomes 256.
            byte[] decrypted = bnn.akiz(bnn.akiz(cipher, encrypted), cipher.GetEncryptTransform().aqyu() >> 3);
            signature.fcyc(new byte[16]);
            // Only the trailing 16 bytes are kept, the length of an MD5 hash.
            Array.Copy(decrypted, decrypted.Length - 16, signature.SignatureValue, 0, 16);
            DigestAlgorithm2 digest = CryptoBridge.CreateDigest(AlgorithmKind.Md5);
            digest.Write(data, 0, data.Length);
            // Hashed low word then high word, the reverse of the order read, each in
            // BitConverter's platform byte order.
            digest.Write(BitConverter.GetBytes(lowTime), 0, 4);
            digest.Write(BitConverter.GetBytes(highTime), 0, 4);
            byte[] hash = new byte[digest.Size()];
            digest.Read(hash, 0);
            isValid = ArrayHelper.craj(signature.SignatureValue, hash);
        }
        catch
        {
            isValid = false;
        }
        signature.fcyc(isValid);
        return signature;
    }
    /// <summary>
    /// Reads two 32-bit words, the first as the high half, and combines them into a UTC file time.
    /// </summary>
    private static DateTime ReadFileTime(BinaryReader reader)
    {
        return DateTime.FromFileTimeUtc((long)reader.ReadUInt32() << 32 | (long)reader.ReadUInt32());
    }
}
/// <summary>
/// Visitor tracking how deeply GroupShape4 nodes nest: depth rises on entry and falls on exit, and
/// maxDepth keeps the peak.
/// </summary>
internal sealed class DepthCounter : NodeVisitor2
{
    private int depth;
    private int maxDepth;
    private DepthCounter() {}
    /// <summary>
    /// A fresh counter per call keeps depth from carrying over; no groups return 0, and a group
    /// inside a group returns 2.
    /// </summary>
    public static int MeasureDepth(LayoutNode2 node)
    {
        DepthCounter counter = new DepthCounter();
        node.zwb(counter);
        return counter.maxDepth;
    }
    public override void EnterNode(GroupShape4 group)
    {
        depth++;
        if (depth > maxDepth)
        {
            maxDepth = depth;
        }
    }
    public override void LeaveNode(GroupShape4 group)
    {
        depth--;
    }
}
internal sealed class FormulaExpression
{
    private readonly string text;
    internal FormulaExpression(double value)
    {
        // The number is turned into text at once; parsing happens only on evaluation.
        text = FormatHelper.FormatDoubleNinePlaces(value);
    }
    internal FormulaExpression(string value)
    {
        // A string failing the dwlf check is replaced by a fixed table string.
        if (!StringHelper.dwlf(value))
        {
            text = StringTable.cgza(1247081335);
            return;
        }
        text = value;
    }
    /// <summary>
    /// The text is parsed on every call, so the measurer passed now, not at construction, affects
    /// the value.
    /// </summary>
    internal double Evaluate(IMeasurer measurer)
    {
        return NumberParser.ParseOrFallback(text, measurer);
    }
    internal double EvaluateRounded(IMeasurer measurer)
    {
        // Same value as Evaluate, passed through UnitConverter4.doss.
        return UnitConverter4.doss(Evaluate(measurer));
    }
    internal string Text()
    {
        return text;
    }
}
internal class Encryptor : KeyExchange, CipherSuiteResult
{
    protected readonly EncryptedInput Source;
    protected readonly EncryptionSource Parameters;
    protected readonly BlockHeader KeySource;
    protected readonly IBlockCodec2 Codec;
    /// <summary>
    /// Rejects a null parameter set, one for which cuwl is true, and a null codec; source and
    /// keySource are not checked and may be null.
    /// </summary>
    public Encryptor(EncryptedInput source, IBlockCodec2 codec, EncryptionSource parameters, BlockHeader keySource)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246219432));
        }
        if (parameters.cuwl())
        {
            throw new ArgumentException(StringTable.cgza(1245989744), StringTable.cgza(1246219429));
        }
        if (codec == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246219410));
        }
        Source = source;
        Parameters = parameters;
        KeySource = keySource;
        Codec = codec;
    }
    public virtual EncryptionSource Options
    {
        get { return Parameters; }
    }
    /// <summary>
    /// Encrypt and CreateTransform resolve the key on each call, so a missing required key fails at
    /// use, not at construction.
    /// </summary>
    public virtual byte[] Encrypt(byte[] data)
    {
        return Codec.Transform(ResolveKey(), data);
    }
    public virtual BlockHeader Key
    {
        get { return KeySource; }
    }
    public virtual IStreamSource2 CreateTransform()
    {
        return Codec.Describe(ResolveKey());
    }
    /// <summary>
    /// A key is demanded only when ProtocolVersion.dnrw accepts the source; otherwise null goes to
    /// the codec. Reading through the virtual Key property lets subclasses supply their own key.
    /// </summary>
    protected virtual BlockHeader ResolveKey()
    {
        BlockHeader key = null;
        if (ProtocolVersion.dnrw(Source))
        {
            key = Key;
            if (key == null)
            {
                throw new InvalidOperationException(StringTable.cgza(1246219407));
            }
        }
        return key;
    }
}
/// <summary>
/// Layout stores size, style and bounds in fields, derives margin and edge values, then calls
/// BuildRuns, which reads them through the protected accessors.
/// </summary>
internal abstract class FrameLayout2 : UpdateContext
{
    private float width;
    private float height;
    private PropertyBag3 style;
    private RectangleF bounds;
    private float? margin;
    private float? left;
    private float? right;
    private float? spacing;
    private readonly IFragmentSource document;
    private readonly ILayoutCalculator context;
    protected abstract IEnumerable<LayoutNode> BuildRuns(Inline2 inline);
    internal FrameLayout2(IFragmentSource document, ILayoutCalculator context)
    {
        this.document = document;
        this.context = context;
    }
    protected float Width()
    {
        return width;
    }
    protected void Width(float value)
    {
        width = value;
    }
    protected float Height()
    {
        return height;
    }
    private void SetHeight(float value)
    {
        height = value;
    }
    protected PropertyBag3 Style()
    {
        return style;
    }
    private void SetStyle(PropertyBag3 value)
    {
        style = value;
    }
    protected RectangleF Bounds()
    {
        return bounds;
    }
    private void SetBounds(RectangleF value)
    {
        bounds = value;
    }
    protected float? Margin()
    {
        return margin;
    }
    private void SetMargin(float? value)
    {
        margin = value;
    }
    protected float? Left()
    {
        return left;
    }
    private void SetLeft(float? value)
    {
        left = value;
    }
    protected float? Right()
    {
        return right;
    }
    private void SetRight(float? value)
    {
        right = value;
    }
    protected float? Spacing()
    {
        return spacing;
    }
    private void SetSpacing(float? value)
    {
        spacing = value;
    }
    protected IFragmentSource Document()
    {
        return document;
    }
    protected ILayoutCalculator Context()
    {
        return context;
    }
    /// <summary>
    /// Each call overwrites the stored values before BuildRuns, so the accessors reflect the latest
    /// call's inputs.
    /// </summary>
    public IEnumerable<LayoutNode> Layout(Inline2 inline, float width, float height, PropertyBag3 style, RectangleF bounds)
    {
        Width(width);
        SetHeight(height);
        SetStyle(style);
        SetBounds(bounds);
        // Margin stays null when style is null or has no Margin entry.
        SetMargin(style != null && style.Contains(CacheKey4.Margin) ? (float)style[CacheKey4.Margin] : (float?)null);
        // Non-empty bounds win over style: left and right are its edges and spacing its width.
        if (!bounds.IsEmpty)
        {
            SetLeft(bounds.Left);
            SetRight(bounds.Right);
            SetSpacing(bounds.Width);
        }
        else if (style != null)
        {
            SetLeft(style.Contains(CacheKey4.Left) ? (float)style[CacheKey4.Left] : (float?)null);
            SetSpacing(style.Contains(CacheKey4.Width) ? (float)style[CacheKey4.Width] : (float?)null);
            // Right is the Width entry minus the Right entry, set only when both exist: width 200
            // and right 30 give 170.
            SetRight(style.Contains(CacheKey4.Right) && style.Contains(CacheKey4.Width)
                ? (float)style[CacheKey4.Width] - (float)style[CacheKey4.Right]
                : (float?)null);
        }
        return BuildRuns(inline);
    }
}
internal sealed class EmptyMarker {}
internal sealed class RectangleSet
{
    private readonly string name;
    private readonly List<RectangleF> regions;
    internal RectangleSet(string name, RectangleF region)
    {
        this.name = name;
        regions = new List<RectangleF>();
        regions.Add(region);
    }
    /// <summary>
    /// Changes are gathered in side lists because regions can't be modified while enumerated. A
    /// null result leaves a region unchanged, while an empty array drops it with no replacement.
    /// </summary>
    internal void Subtract(RectangleF area)
    {
        RectangleF[] pieces;
        List<RectangleF> removed = new List<RectangleF>();
        List<RectangleF> added = new List<RectangleF>();
        foreach (RectangleF region in regions)
        {
            pieces = RectangleGeometry.Subtract(region, area);
            if (pieces != null)
            {
                removed.Add(region);
                if (pieces.Length != 0)
                {
                    added.AddRange(pieces);
                }
            }
        }
        foreach (RectangleF region in removed)
        {
            regions.Remove(region);
        }
        regions.AddRange(added);
    }
    /// <summary>
    /// Returns the live list, so callers see later subtractions and their own edits affect this
    /// set.
    /// </summary>
    internal IList<RectangleF> Regions()
    {
        return regions;
    }
    internal string GetName()
    {
        return name;
    }
}
/// <summary>
/// Adapts ByteWriter3 to the digest interface, forwarding writes and reading a block from it; Size
/// reports its Offset.
/// </summary>
internal sealed class TransformStream : DigestAlgorithm2
{
    private readonly ByteWriter3 inner;
    internal TransformStream(ByteWriter3 inner)
    {
        this.inner = inner;
    }
    public void Write(byte[] buffer, int offset, int count)
        => inner.Write(buffer, offset, count);
    public int Read(byte[] output, int offset)
    {
        return inner.ReadBlock(output, offset);
    }
    public int Size()
    {
        return inner.Offset();
    }
    public void Reset()
        => inner.Close();
}
/// <summary>
/// Chains blocks through CBC with the first key. On Read it decrypts the final block with the
/// second key, encrypts it with the third, and outputs the leading macSize bytes.
/// </summary>
internal sealed class CbcMac : IStreamWriter
{
    private byte[] macBlock;
    private byte[] buffer;
    private int bufferOffset;
    private IStreamDecoder cipher;
    private IBufferChannel padding;
    private int macSize;
    private KeyMaterial6 secondKey;
    private KeyMaterial6 thirdKey;
    private ICipherParameters2 cipherParameters;
    public CbcMac(IStreamDecoder cipher) : this(cipher, cipher.Size() * 8, (IBufferChannel)null) {}
    public CbcMac(IStreamDecoder cipher, IBufferChannel padding) : this(cipher, cipher.Size() * 8, padding) {}
    public CbcMac(IStreamDecoder cipher, int macSizeInBits) : this(cipher, macSizeInBits, (IBufferChannel)null) {}
    /// <summary>
    /// The size must be whole bytes (64 bits gives 8), and the cipher must be a BlockCipherBase2;
    /// buffer and macBlock are one cipher block each.
    /// </summary>
    public CbcMac(IStreamDecoder cipher, int macSizeInBits, IBufferChannel padding)
    {
        if (macSizeInBits % 8 != 0)
        {
            throw new ArgumentException(StringTable.cgza(1246157560));
        }
        if (!(cipher is BlockCipherBase2))
        {
            throw new ArgumentException(StringTable.cgza(1246157096));
        }
        this.cipher = new CbcBlockMode(cipher);
        this.padding = padding;
        macSize = macSizeInBits / 8;
        macBlock = new byte[cipher.Size()];
        buffer = new byte[cipher.Size()];
        bufferOffset = 0;
    }
    public string ReadText
    {
        get { return StringTable.cgza(1246157061); }
    }
    public void SetSink(ICipherParameters2 parameters)
    {
        // Flushing first discards any partial input and re-keys with the previous parameters, if
        // any, before they are replaced.
        Flush();
        if (!(parameters is KeyMaterial6) && !(parameters is AesKey))
        {
            throw new ArgumentException(StringTable.cgza(1246157035));
        }
        KeyMaterial6 keyMaterial;
        if (parameters is KeyMaterial6)
        {
            keyMaterial = (KeyMaterial6)parameters;
        }
        else
        {
            keyMaterial = (KeyMaterial6)((AesKey)parameters).aznb();
        }
        byte[] keyBytes = keyMaterial.eiav();
        KeyMaterial6 firstKey;
        // A 16-byte key yields two 8-byte keys, and the first is reused as the third; a 24-byte
        // key yields three; other lengths throw.
        if (keyBytes.Length == 16)
        {
            firstKey = new KeyMaterial6(keyBytes, 0, 8);
            secondKey = new KeyMaterial6(keyBytes, 8, 8);
            thirdKey = firstKey;
        }
        else if (keyBytes.Length == 24)
        {
            firstKey = new KeyMaterial6(keyBytes, 0, 8);
            secondKey = new KeyMaterial6(keyBytes, 8, 8);
            thirdKey = new KeyMaterial6(keyBytes, 16, 8);
        }
        else
        {
            throw new ArgumentException(StringTable.cgza(1246156962));
        }
        if (parameters is AesKey)
        {
            // For an AesKey, its azmz part is kept and paired with the first 8-byte key.
            cipherParameters = new AesKey(firstKey, ((AesKey)parameters).azmz());
            cipher.Initialize(true, cipherParameters);
            return;
        }
        // cipherParameters is stored so Flush can restart the CBC chain with the same key after
        // each MAC.
        cipherParameters = firstKey;
        cipher.Initialize(true, firstKey);
    }
    public int GetPosition()
    {
        return macSize;
    }
    public void WriteByte(byte value)
    {
        // A full buffer is processed only when another byte arrives, so the last block always
        // stays buffered for Read to pad.
        if (bufferOffset == buffer.Length)
        {
            cipher.ProcessBlock(buffer, 0, macBlock, 0);
            bufferOffset = 0;
        }
        buffer[bufferOffset++] = value;
    }
    public void Write(byte[] data, int offset, int count)
    {
        if (count < 0)
        {
            throw new ArgumentException(StringTable.cgza(1247080686));
        }
        int blockSize = cipher.Size();
        // gap is the free room in the buffer. With block 8, bufferOffset 3 and count 20, 5 bytes
        // fill and flush the buffer. One full block of 8 is processed directly, and the last 7 are
        // buffered.
        int gap = blockSize - bufferOffset;
        if (count > gap)
        {
            Array.Copy(data, offset, buffer, bufferOffset, gap);
            cipher.ProcessBlock(buffer, 0, macBlock, 0);
            bufferOffset = 0;
            count -= gap;
            offset += gap;
            // Strict greater-than keeps an exactly full final block in the buffer rather than
            // processing it.
            while (count > blockSize)
            {
                cipher.ProcessBlock(data, offset, macBlock, 0);
                count -= blockSize;
                offset += blockSize;
            }
        }
        Array.Copy(data, offset, buffer, bufferOffset, count);
        bufferOffset += count;
    }
    public int Read(byte[] output, int offset)
    {
        int blockSize = cipher.Size();
        if (padding == null)
        {
            // Without a padding object, the block is zero-filled to its end.
            while (bufferOffset < blockSize)
            {
                buffer[bufferOffset++] = 0;
            }
        }
        else
        {
            // With padding, a full buffer is processed first so the padding gets a fresh block.
            if (bufferOffset == blockSize)
            {
                cipher.ProcessBlock(buffer, 0, macBlock, 0);
                bufferOffset = 0;
            }
            padding.Read(buffer, bufferOffset);
        }
        cipher.ProcessBlock(buffer, 0, macBlock, 0);
        // A separate cipher instance does the final decrypt-then-encrypt, leaving the CBC chain's
        // state alone.
        BlockCipherBase2 finalCipher = new BlockCipherBase2();
        finalCipher.Initialize(false, secondKey);
        finalCipher.ProcessBlock(macBlock, 0, macBlock, 0);
        finalCipher.Initialize(true, thirdKey);
        finalCipher.ProcessBlock(macBlock, 0, macBlock, 0);
        Array.Copy(macBlock, 0, output, offset, macSize);
        // State is cleared after output, so the instance can compute the next MAC with the same
        // key.
        Flush();
        return macSize;
    }
    public void Flush()
    {
        Array.Clear(buffer, 0, buffer.Length);
        bufferOffset = 0;
        Array.Clear(macBlock, 0, macBlock.Length);
        if (cipherParameters != null)
        {
            cipher.Initialize(true, cipherParameters);
        }
    }
}
/// <summary>
/// Line kept centred on x = 0: when eksp is true an element can widen the span, and the box is
/// placed from -width/2.
/// </summary>
internal sealed class CenteredBox : LayoutLine
{
    public CenteredBox(PointF origin) : base(origin) {}
    public override RectangleF MeasureBounds(LayoutElement3 element)
    {
        RectangleF bounds = fcfm();
        float height = Math.Max(bounds.Height, element.eksk());
        float left = bounds.Left;
        float right = bounds.Right;
        if (element.eksp())
        {
            left = Math.Min(left, fcfn());
            right = Math.Max(right, fcfn() + element.eksj());
        }
        float width = right - left;
        // A span 40 wide gives a box from -20 to 20.
        return new RectangleF(-width / 2f, bounds.Y, width, height);
    }
    public override void Arrange(LayoutElement3 element)
    {
        RectangleF bounds = fcfm();
        float height = Math.Max(bounds.Height, element.eksk());
        float left = bounds.Left;
        float right = bounds.Right;
        if (element.eksp())
        {
            left = Math.Min(left, fcfn());
            right = Math.Max(right, fcfn() + element.eksj());
        }
        float width = right - left;
        // The centre of the widened span; left -10 and right 30 give 10, so fcfl receives -10.
        float center = (left + right) / 2f;
        element.eksg(new PointF(fcfn(), bounds.Y));
        fcfl().Add(element);
        fcfm(fcfn() + element.eksm());
        fcfl(-center);
        bounds = fcfm();
        fcfl(new RectangleF(-width / 2f, bounds.Y, width, height));
    }
    /// <summary>
    /// isSpecial picks an oua line instead of another centred one; both start at x 0, spacing below
    /// the current bottom.
    /// </summary>
    public override LayoutLine CreateNext(bool isSpecial, float spacing)
    {
        if (isSpecial)
        {
            return new oua(new PointF(0f, fcfm().Bottom + spacing));
        }
        return new CenteredBox(new PointF(0f, fcfm().Bottom + spacing));
    }
}
/// <summary>
/// Writes the context's glossary document: WriteBody opens a section and an element, lets the
/// glossary accept this visitor, then closes both. Each building block is written as its properties
/// followed by fazh.
/// </summary>
internal sealed class GlossaryWriter : WriteContext
{
    internal GlossaryWriter(dsw context) : base(context, context.auou().GlossaryDocument, context.auox()) {}
    protected override DocumentSource3 CreateRoot()
    {
        DocumentSource3 root = fbaa().duvv((DocumentSource3)null, fbac().crcl());
        return fbaa().duvu(root, StringTable.cgza(1247636874), StringTable.cgza(1247636854), fbac().crdf());
    }
    protected override void WriteBody()
    {
        DocumentWriter writer = fazw();
        writer.WriteSection(StringTable.cgza(1247636755));
        writer.brdo(StringTable.cgza(1247636730));
        blue().Accept(this);
        writer.brdo();
        writer.brdm();
    }
    public override VisitorAction VisitBuildingBlockStart(BuildingBlock block)
    {
        fazw().brdo(StringTable.cgza(1247636713));
        WriteBuildingBlockProperties(block);
        fazw().brdo(StringTable.cgza(1247636697));
        this.fazh(block);
        fazw().brdo();
        fazw().brdo();
        // SkipThisNode keeps the visitor from descending into the block after fazh has handled it.
        return VisitorAction.SkipThisNode;
    }
    /// <summary>
    /// Each named brdo call is matched by a later argument-less brdo, nesting like elements, so
    /// additions must keep the pairs balanced and ordered.
    /// </summary>
    private void WriteBuildingBlockProperties(BuildingBlock block)
    {
        DocumentWriter writer = fazw();
        writer.brdo(StringTable.cgza(1247636685));
        writer.brdo(StringTable.cgza(1247640607));
        writer.WriteFlagIfSet(StringTable.cgza(1247636659), block.fcrt());
        writer.eycp(StringTable.cgza(1247635672), block.Name);
        writer.brdo();
        writer.eycm(StringTable.cgza(1247636641), block.fcrs());
        writer.brdo(StringTable.cgza(1247636627));
        writer.eycm(StringTable.cgza(1247640607), block.Category);
        writer.eycm(StringTable.cgza(1247636610), EnumTextMaps.FormatBuildingBlockGallery(block.Gallery));
        writer.brdo();
        // None writes no type element; All writes a flag instead of a formatted type.
        if (block.Type != BuildingBlockType.None)
        {
            writer.brdo(StringTable.cgza(1247636594));
            if (block.Type == BuildingBlockType.All)
            {
                writer.WriteFlag(StringTable.cgza(1247103659), true);
            }
            else
            {
                writer.eycm(StringTable.cgza(1247638805), EnumTextMaps.FormatBuildingBlockType(block.Type));
            }
            writer.brdo();
        }
        writer.brdo(StringTable.cgza(1247636588));
        writer.eycm(StringTable.cgza(1247636562), EnumTextMaps.FormatBuildingBlockBehavior(block.Behavior));
        writer.brdo();
        writer.eycm(StringTable.cgza(1247636545), block.Description);
        // An empty Guid is skipped; others use a table-supplied format string and are upper-cased.
        if (!block.Guid.Equals(Guid.Empty))
        {
            writer.eycm(StringTable.cgza(1247636533), block.Guid.ToString(StringTable.cgza(1247024545)).ToUpper());
        }
        writer.brdo();
    }
}
