/*
 * Collects unrelated internal helpers that share no state with one another. BlockTableBuilder is
 * the one with a data path: AddBlock fills tables from CreateTable until a table refuses a block,
 * and Serialize finishes the last table and writes every finished pool to a stream, recording
 * where each pool starts in 512-byte sectors. Alongside it are a shadow-effect value object, two
 * transforms built on big-number and stream-buffer objects, a two-mode word-sequence matcher, a
 * tag-numbered wrapper for document handles, an image-region snapshot, a run-format collector and
 * small constant holders. Most of these are value holders or overrides that rely on the call order
 * of their base classes.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Packs blocks into a series of tables supplied by the subclass through CreateTable, starting a
/// new table whenever the current one rejects a block. AddBlock may be called any number of times
/// before Serialize. Serialize then turns every finished pool into bytes and references.
/// </summary>
internal abstract class BlockTableBuilder
{
    /// <summary>
    /// Called every time a new table builder is needed.
    /// </summary>
    protected abstract IndexedPoolBuilder CreateTable();
    /// <summary>
    /// Holds the table being filled. CompleteCurrent sets it to null, so it is null between
    /// finishing one table and creating the next.
    /// </summary>
    private IndexedPoolBuilder currentBuilder;
    /// <summary>
    /// Only true until the first AddBlock. After that, new tables come from the overflow path in
    /// AddBlock or from Serialize, not from this flag.
    /// </summary>
    private bool needsBuilder;
    /// <summary>
    /// Creates a new instance of the <see cref="T:BlockTableBuilder"/> class
    /// </summary>
    protected BlockTableBuilder()
    {
        this.needsBuilder = true;
    }
    /// <summary>
    /// Adds a new block that should be part of the current set.
    /// </summary>
    internal void AddBlock(int id, int size, IFlagCodec codec)
    {
        // Creates the first table lazily, so a builder that never receives a block creates no
        // table until Serialize.
        if (this.needsBuilder)
        {
            this.currentBuilder = this.CreateTable();
            this.needsBuilder = false;
        }

        // Try to add the block to the current builder
        if (!this.currentBuilder.TryAddItem(id, size, codec))
        {
            // If that fails, finish the current builder
            this.CompleteCurrent();

            // Start a new builder. If the data fails to add this time, throw an exception.
            this.currentBuilder = this.CreateTable();
            // The block has just been offered to an empty table. If even that fails, the block can
            // never be stored, so an exception is raised instead of leaving it unplaced.
            if (!this.currentBuilder.TryAddItem(id, size, codec))
            {
                throw new InvalidOperationException(StringTable.cgza(1247573055));
            }
        }
    }
    /// <summary>
    /// Writes all the entries to the specified stream. This also finishes the current builder.
    /// </summary>
    internal BaseOptions Serialize(System.IO.Stream stream)
    {
        // Finish the last builder
        if (this.currentBuilder == null)
        {
            // Covers both "no block was ever added" and "current table already finished", so
            // CompleteCurrent always has a builder and at least one pool, possibly empty, is
            // produced.
            this.currentBuilder = this.CreateTable();
        }
        this.CompleteCurrent();

        // Write the data to the underlying stream.
        BaseOptions references = new BaseOptions(4);
        // Pools are written in the order they were finished, and each reference uses the stream
        // position taken before that pool's bytes are written. For example, if the stream is at
        // position 1536 when a pool starts, that pool is recorded at sector 1536 / 512 = 3.
        for (int i = 0; i < this.pools.Count; i++)
        {
            PoolResult pool = this.pools[i];

            // This is the start offset, in sectors, of the current pool
            int sector = (int)stream.Position / 512;

            // Write the data
            stream.Write(pool.dbrt(), 0, pool.dbrt().Length);

            // Add a reference to the sector
            references.enon(pool.dbrs().caaz(), pool.dbrs().caba(), new xao(sector));
        }

        return references;
    }
    /// <summary>
    /// Accumulates every finished pool for the builder's lifetime. Serialize reads the list without
    /// clearing it, so each Serialize writes all pools finished so far.
    /// </summary>
    private readonly List<PoolResult> pools = new List<PoolResult>();
    /// <summary>
    /// Builds a pool from the current data and adds it to the internal list.
    /// </summary>
    private void CompleteCurrent()
    {
        // Finish turns the table's accumulated entries into the pool that Serialize later writes.
        PoolResult result = this.currentBuilder.Finish();

        // Add the pool to the list
        this.pools.Add(result);

        // After this, currentBuilder stays null until a new one is created. AddBlock and Serialize
        // do that themselves.
        this.currentBuilder = null;
    }
}

/// <summary>
/// Value object for an outer-shadow effect. It holds twelve numeric or angle settings plus a style
/// and a visibility flag, each exposed through a paired getter and setter method.
/// </summary>
internal sealed class ShadowFormat : ItemBase2
{
    private double offset;

    private AngleValue center = new AngleValue();

    private double spread;

    private AlignmentCode style = AlignmentCode.Bottom;

    private AngleValue origin = new AngleValue();

    private AngleValue anchor = new AngleValue();

    /// <summary>
    /// ScaleX, ScaleY, SkewY and Opacity start at 1.0, while the other doubles start at 0. IsEmpty
    /// checks the current values, so a fresh instance is judged against these defaults.
    /// </summary>
    private double scaleX = 1.0;

    private double scaleY = 1.0;

    private bool isVisible = true;

    private double skewX;

    private double skewY = 1.0;

    private double opacity = 1.0;

    private double blur;

    private AngleValue extent = new AngleValue(5400000.0);

    /// <summary>
    /// Initializes a new instance of the <see cref="T:ShadowFormat" /> class.
    /// </summary>
    public ShadowFormat()
    {
    }

    /// <summary>
    /// Field comparison runs only after base.Equals passes. The doubles are compared through
    /// MathUtil.adye, and the AngleValue members through object.Equals, which defers to
    /// AngleValue's own Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (base.Equals(obj))
        {
            ShadowFormat other = (ShadowFormat)obj;
            return other.IsVisible() == this.IsVisible() && other.Style() == this.Style() &&
                   MathUtil.adye(other.Offset(), this.Offset()) && MathUtil.adye(other.Spread(), this.Spread()) &&
                   MathUtil.adye(other.ScaleX(), this.ScaleX()) && MathUtil.adye(other.ScaleY(), this.ScaleY()) &&
                   MathUtil.adye(other.SkewX(), this.SkewX()) && MathUtil.adye(other.SkewY(), this.SkewY()) &&
                   MathUtil.adye(other.Opacity(), this.Opacity()) && MathUtil.adye(other.Blur(), this.Blur()) &&
                   object.Equals(other.Center(), this.Center()) && object.Equals(other.Extent(), this.Extent()) &&
                   object.Equals(other.Origin(), this.Origin()) && object.Equals(other.Anchor(), this.Anchor());
        }
        return false;
    }

    /// <summary>
    /// Combines the hashes with XOR. The angle members contribute through their bpaa() values, and
    /// IsVisible and Style are left out. Leaving fields out only makes more objects share a hash;
    /// two objects that are equal on every compared field still hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode() ^ this.Offset().GetHashCode() ^ this.Center().bpaa().GetHashCode() ^
               this.Spread().GetHashCode() ^ this.Origin().bpaa().GetHashCode() ^ this.Anchor().bpaa().GetHashCode() ^
               this.ScaleX().GetHashCode() ^ this.ScaleY().GetHashCode() ^ this.SkewX().GetHashCode() ^
               this.SkewY().GetHashCode() ^ this.Opacity().GetHashCode() ^ this.Blur().GetHashCode() ^
               this.Extent().bpaa().GetHashCode();
    }

    internal override ItemBase2 Clone()
    {
        // Shallow copy. The cast always succeeds because MemberwiseClone returns an object of this
        // instance's runtime type.
        return (ShadowFormat)base.MemberwiseClone();
    }

    internal override EffectKindEnum Kind()
    {
        return EffectKindEnum.OuterShadow;
    }

    internal override bool IsEmpty()
    {
        // Passes the ten doubles and the angles' bpac() values to MathUtil.adye as a single array.
        // Style and IsVisible play no part in whether the effect counts as empty.
        return MathUtil.adye(new double[] { this.offset, this.center.bpac(), this.spread, this.origin.bpac(), this.anchor.bpac(), this.scaleX,
            this.scaleY, this.skewX, this.skewY, this.opacity, this.blur, this.extent.bpac() });
    }

    internal AlignmentCode Style()
    {
        return this.style;
    }

    internal void Style(AlignmentCode value)
    {
        this.style = value;
    }

    internal double Offset()
    {
        return this.offset;
    }

    internal void Offset(double value)
    {
        this.offset = value;
    }

    internal AngleValue Center()
    {
        return this.center;
    }

    internal void Center(AngleValue value)
    {
        this.center = value;
    }

    internal double Spread()
    {
        return this.spread;
    }

    internal void Spread(double value)
    {
        this.spread = value;
    }

    internal AngleValue Origin()
    {
        return this.origin;
    }

    internal void Origin(AngleValue value)
    {
        this.origin = value;
    }

    internal AngleValue Anchor()
    {
        return this.anchor;
    }

    internal void Anchor(AngleValue value)
    {
        this.anchor = value;
    }

    internal double ScaleX()
    {
        return this.scaleX;
    }

    internal void ScaleX(double value)
    {
        this.scaleX = value;
    }

    internal double ScaleY()
    {
        return this.scaleY;
    }

    internal void ScaleY(double value)
    {
        this.scaleY = value;
    }

    internal bool IsVisible()
    {
        return this.isVisible;
    }

    internal void IsVisible(bool value)
    {
        this.isVisible = value;
    }

    internal double SkewX()
    {
        return this.skewX;
    }

    internal void SkewX(double value)
    {
        this.skewX = value;
    }

    internal double SkewY()
    {
        return this.skewY;
    }

    internal void SkewY(double value)
    {
        this.skewY = value;
    }

    internal double Opacity()
    {
        return this.opacity;
    }

    internal void Opacity(double value)
    {
        this.opacity = value;
    }

    internal double Blur()
    {
        return this.blur;
    }

    internal void Blur(double value)
    {
        this.blur = value;
    }

    internal AngleValue Extent()
    {
        return this.extent;
    }

    internal void Extent(AngleValue value)
    {
        this.extent = value;
    }
}

/// <summary>
/// Transforms data blocks of one fixed size, set at construction, through a stream object that is
/// fed all input and then drained.
/// </summary>
internal sealed class AesEncryptor : TransformBase2
{
    private readonly int blockSize;

    public AesEncryptor(CipherSettings cipherSettings, CurveParams curveParams, int blockSize) : base(cipherSettings, curveParams)
    {
        // Rejects a block size that fails FormatHelper2.ekux at construction, so Transform can
        // rely on a valid size.
        if (!FormatHelper2.ekux(blockSize))
        {
            throw new System.ArgumentException(StringTable.cgza(1246218410));
        }
        this.blockSize = blockSize;
    }

    public override byte[] Transform(BlockHeader header, byte[] data)
    {
        // The header must exist and must map through FormatHelper2.ekup to exactly the configured
        // block size. Otherwise the exception text is the table message followed by the header's
        // ToString(). A null header appends nothing, because concatenating null yields the message
        // alone.
        if ((header == null) || (FormatHelper2.ekup(header) != this.blockSize))
        {
            string message = StringTable.cgza(1246218482);
            BlockHeader current = header;
            string description;
            if (header == null)
            {
                description = null;
            }
            else
            {
                description = current.ToString();
            }
            throw new System.InvalidOperationException(message + description);
        }

        // Cache parameters
        int keySize = FormatHelper2.ekup(this.blockSize);
        // Create cipher
        IStreamBuffer2 cipher = new CmsEncryptor(new DsaSigner(new eai(source.acby(keySize))), new ltn());
        // Initialize it with parameters
        cipher.Initialize(true, new WrappedSource(settings, source.acbz()));

        // All input is written before anything is read, so ReadAll returns the output for the
        // whole buffer in one array.
        cipher.Write(data, 0, data.Length);
        try
        {
            return cipher.ReadAll();
        }
        catch (ReaderException ex)
        {
            // A failure while reading output is rethrown as an ErrorCodeException carrying code
            // 80, with the original exception kept as the inner exception.
            throw new ErrorCodeException((short)80, ex);
        }
    }
}

internal sealed class ConditionalStyleUpdater : ConditionalStyleUpdaterBase
{
    /// <summary>
    /// Looks up the style for the given options. Both updates with efzt are applied only when a
    /// style is found and its fcwm() check passes; otherwise nothing changes.
    /// </summary>
    protected override void ApplyConditionalStyle(TableStyleOptions2 options)
    {
        ZenbeMex.ConditionalStyle style = ConditionalStyleLookup.dbur(options);
        if ((style != null) && style.fcwm())
        {
            style.fcwl().eeky(this.efzt);
            style.fcwl().dhbq(this.efzt);
        }
    }
}

internal sealed class RecordHeader4
{
    internal byte flags;

    internal string name;

    internal string description;

    internal string label;

    /// <summary>
    /// Tests only the low two bits of flags. For example, 0x06 gives 6 &amp; 3 = 2, which is true,
    /// while 0x03 gives 3, which is false. The higher bits are ignored.
    /// </summary>
    internal bool IsKindTwo()
    {
        return (flags & 3) == 2;
    }
}
internal sealed class ReferenceComparer : ApplierBase
{
    /// <summary>
    /// Pops the right operand first because it was pushed last, then the left, and pushes the
    /// result in their place. The net effect is that the stack shrinks by one.
    /// </summary>
    public override void Compare(DecodeState state)
    {
        BigNumber right = state.PopValue();
        BigNumber left = state.PopValue();
        // Compares the underlying objects from dazx() by reference, not by value. Two distinct but
        // equal objects therefore yield dazv.
        state.PushValue(object.ReferenceEquals(left.dazx(), right.dazx()) ? BigNumber.dazw : BigNumber.dazv);
    }
    /// <summary>
    /// Stateless shared instance, so one object serves every use.
    /// </summary>
    public static readonly ReferenceComparer Instance = new ReferenceComparer();
}

/// <summary>
/// Public-key style cipher whose state is the key and a random source, both set by Initialize.
/// Encrypt and Verify read the key's group values through akme().
/// </summary>
internal sealed class ElGamalCipher : ITokenRegistry
{
    private boh key;
    /// <summary>
    /// Set only on the encryption path of Initialize and used by Encrypt. The other path leaves it
    /// as it was.
    /// </summary>
    private RandomSource random;
    /// <summary>
    /// Return type of encryption algorithm.
    /// </summary>
    public string CurveName()
    {
        return StringTable.cgza(1246068045);
    }
    /// <summary>
    /// Initializes this encryption algorithm.
    /// </summary>
    /// <param name="forEncryption">if true then algorithm encrypts data</param>
    /// <param name="parameters">additional information to initialize algorithm.</param>
    public void Initialize(bool forEncryption, ICipherParameters2 parameters)
    {
        // The encryption path accepts parameters optionally wrapped in a WrappedSource. The
        // wrapper supplies the random source and the inner parameters, and without it a default
        // random source is created. Either way, the final parameters must be a CodeRangeFilter.
        if (forEncryption)
        {
            WrappedSource wrapped = parameters as WrappedSource;
            if (wrapped != null)
            {
                random = wrapped.GetOptions();
                parameters = wrapped.GetInnerSource();
            }
            else
            {
                random = ObjectFactory.CreateDefault();
            }
            if (!(parameters is CodeRangeFilter))
            {
                throw new DocumentException3(StringTable.cgza(1246141339));
            }
            key = (CodeRangeFilter)parameters;
        }
        else
        {
            // The other path does no unwrapping and requires lzz parameters directly.
            if (!(parameters is lzz))
            {
                throw new DocumentException3(StringTable.cgza(1246141291));
            }
            key = (lzz)parameters;
        }
    }
    /// <summary>
    /// Exposes dklf() of the key's parameters, the same value Encrypt and Verify use as the upper
    /// bound and reduction value.
    /// </summary>
    public BigNumber2 Token()
    {
        return key.akme().dklf();
    }
    /// <summary>
    /// Encrypts the array.
    /// </summary>
    /// <param name="input">Data to encrypt.</param>
    /// <returns>Encrypted data</returns>
    public BigNumber2[] Encrypt(byte[] input)
    {
        // The input bytes are read as a non-negative big number (sign argument 1).
        BigNumber2 message = new BigNumber2(1, input, false);
        RsaKeyPair keyParameters = key.akme();
        BigNumber2 k;

        // Draws random values until one compares below dklf(), so k always falls under that bound
        // before it is used.
        do
        {
            k = new BigNumber2(keyParameters.dklf().eugp(), random);
        }
        while (k.CompareTo(keyParameters.dklf()) >= 0);

        // The two results are returned as a pair. The first depends only on k and the key's
        // parameters. The second combines k, the message, the filter's GetRange() and the first
        // result.
        BigNumber2 gamma =
            keyParameters.dklg().eugn(k, keyParameters.dkle()).eugp(keyParameters.dklf());
        BigNumber2 phi =
            k.euha(message).eugl(((CodeRangeFilter)key).GetRange().euha(gamma)).eugp(keyParameters.dklf());
        return new BigNumber2[]{gamma, phi};
    }
    /// <summary>
    /// Verifies the array against the given values.
    /// </summary>
    /// <param name="input">data to verify.</param>
    /// <returns>True if the values match the data.</returns>
    public bool Verify(byte[] input, BigNumber2 r, BigNumber2 s)
    {
        BigNumber2 message = new BigNumber2(1, input, false);
        RsaKeyPair keyParameters = key.akme();
        // Returns false early unless both r and s pass the eugz() sign check and compare strictly
        // below dklf(). Out-of-range values are never carried into the later arithmetic.
        if ((r.eugz() < 0) || (keyParameters.dklf().CompareTo(r) <= 0))
        {
            return false;
        }
        if ((s.eugz() < 0) || (keyParameters.dklf().CompareTo(s) <= 0))
        {
            return false;
        }
        // Derives a single value from the message and dklf() and reuses it for both partial
        // results. Those results are then combined from dklg() and the key's csrw(), and the
        // outcome is compared against r.
        BigNumber2 inverse =
            message.eugn(keyParameters.dklf().euhc(BigNumber2.eufr), keyParameters.dklf());
        BigNumber2 first =
            s.euha(inverse).eugp(keyParameters.dklf());
        BigNumber2 second =
            keyParameters.dklf().euhc(r).euha(inverse).eugp(keyParameters.dklf());
        first = keyParameters.dklg().eugn(first, keyParameters.dkle());
        second = ((lzz)key).csrw().eugn(second, keyParameters.dkle());
        return first.euha(second).eugp(keyParameters.dkle()).eugp(keyParameters.dklf()).Equals(r);
    }
}
/// <summary>
/// Container that accepts no merging and holds nothing to reset. It is always reported as a
/// non-leaf and starts with an empty property bag.
/// </summary>
internal sealed class NoOpContainer : FormFieldBase
{
    internal NoOpContainer(MathContext context) : base(context, new PropertyBag4())
    {
    }
    internal override void Merge(FormFieldBase other)
    {
        // Merge is not supported for this type, so any call throws.
        throw new NotSupportedException(StringTable.cgza(1247151830));
    }
    protected override void Reset()
    {
    }
    internal override bool IsLeaf()
    {
        return false;
    }
}
/// <summary>
/// Matches runs of word, punctuation and space items in two modes. One mode measures how far a
/// valid run extends from a start index. The other rebuilds the entire sequence into merged values.
/// Both walk the items with the same previous-kind rules.
/// </summary>
internal class WordSequenceMatcher : FormulaEvaluatorBase
{
    internal WordSequenceMatcher(string name) : base(name, true, null)
    {
    }
    /// <summary>
    /// Uses the name from the string table; the base class receives true and null.
    /// </summary>
    internal WordSequenceMatcher() : this(StringTable.cgza(1247103138))
    {
    }
    
    /// <summary>
    /// Starting after an implied space, the first item must be a word or punctuation. A word may be
    /// followed by a word or a space. Punctuation may only be followed by a space. For example,
    /// [Word, Space, Word] gives length 3, [Word, Space] gives null because it ends on a space, and
    /// [Word, Punctuation] stops at length 1.
    /// </summary>
    internal override PropertyValue Evaluate(DecorationSet sequence, int start, bool firstFlag, bool secondFlag, out int length)
    {
        bool interrupted = false;

        int index = start;
        ValueKind4 previous = ValueKind4.Space;
        bool failed = false;

        length = 0;
        // The loop ends at the sequence end, on an interruption (the run simply stops) or on a
        // failure (the whole match is rejected).
        for (; (index < sequence.dkzk()) && (!interrupted && !failed); index++)
        {
            Value2 item = sequence[index];
            switch (previous)
            {
                case ValueKind4.Word:
                    if ((item.GetKind() == ValueKind4.Word) || (item.GetKind() == ValueKind4.Space))
                    {
                        length++;
                        break;
                    }
                    else
                    {
                        interrupted = true;
                        break;
                    }

                case ValueKind4.Punctuation:
                    if (item.GetKind() == ValueKind4.Space)
                    {
                        length++;
                        break;
                    }
                    else
                    {
                        interrupted = true;
                        break;
                    }

                default:
                    // Kinds other than the three handled ones leave the state unchanged.
                    if (previous != ValueKind4.Space)
                        break;
                    if ((item.GetKind() == ValueKind4.Punctuation) || (item.GetKind() == ValueKind4.Word))
                    {
                        length++;
                        break;
                    }
                    else
                    {
                        failed = true;
                        break;
                    }
            }

            // Updated even for the item that interrupted the run, so the trailing check sees that
            // item's kind rather than the last counted one.
            previous = item.GetKind();
        }

        // Rejects an empty run, a failed start and a run whose last seen item is a space. Length
        // is zeroed so callers never see a partial count alongside a null result.
        if (((length == 0) | failed) || (previous == ValueKind4.Space))
        {
            length = 0;
            return null;
        }

        var segment = sequence.dkzj(start, length);
        return CreateResult(segment, firstFlag, secondFlag);
    }

    /// <summary>
    /// Consecutive words are joined into one text with the table separator between them, and a
    /// space flushes the joined text into the result. Text containing the separator becomes an
    /// ArgumentValue; a single word becomes an EncodableObject. Punctuation after a space is copied
    /// through unchanged. Any other transition makes the whole result null.
    /// </summary>
    protected override MergeResult Evaluate(DecorationSet sequence, bool flag)
    {
        DecorationSet result = new DecorationSet();
        bool valid = true;
        ValueKind4 previous = ValueKind4.Space;

        string text = string.Empty;
        for (int index = 0; (index < sequence.dkzk()) & valid; index++)
        {
            Value2 item = sequence[index];
            switch (previous)
            {
                case ValueKind4.Word:
                    if (item.GetKind() == ValueKind4.Word)
                    {
                        // The separator goes between words only, never before the first one.
                        if (text != string.Empty)
                        {
                            text += StringTable.cgza(1247032340);
                        }

                        text += ((EncodableObject)item).bvzj();
                        break;
                    }
                    else
                    {
                        if (item.GetKind() == ValueKind4.Space)
                        {
                            Value2 literal;
                            if (!text.Contains(StringTable.cgza(1247032340)))
                            {
                                literal = new EncodableObject(text);
                            }
                            else
                            {
                                literal = new ArgumentValue(text);
                            }
                            result.dkzk(literal);
                            text = string.Empty;
                            break;
                        }
                        else
                        {
                            valid = false;
                            break;
                        }
                    }

                case ValueKind4.Punctuation:
                    // After punctuation, only a space keeps the sequence valid.
                    valid = item.GetKind() == ValueKind4.Space;
                    break;

                default:
                    if (previous != ValueKind4.Space)
                        break;
                    if (item.GetKind() == ValueKind4.Punctuation)
                    {
                        result.dkzk(item);
                        break;
                    }
                    else if (item.GetKind() == ValueKind4.Word)
                    {
                        // Starts a fresh text after a space. Any earlier text was already flushed
                        // when that space was seen.
                        text = ((EncodableObject)item).bvzj();
                        break;
                    }
                    else
                    {
                        valid = false;
                        break;
                    }
            }

            previous = item.GetKind();
        }

        // A sequence ending on a word still holds unflushed text, which is parsed and appended
        // here.
        if (valid && (text != string.Empty))
        {
            result.dkzk(Value2.Parse(text));
        }

        if (!valid)
        {
            return null;
        }
        return new FontItemList(result);
    }
}


/// <summary>
/// Wraps a document handle together with a numeric level. GetDataHandle emits the level as an
/// explicit tag number around the inner handle.
/// </summary>
internal sealed class TaggedContentInfo : DocumentHandleBase, IEncodableValue
{
    private readonly int level;

    private readonly DocumentHandleBase inner;

    private TaggedContentInfo(int level, DocumentHandleBase inner)
    {
        this.level = level;
        // The inner handle is required, so Inner() never returns null.
        this.inner = inner ?? throw new ArgumentNullException(StringTable.cgza(1245998561));
    }

    /// <summary>
    /// The public constructors fix the level by argument type: 3 for wwz and 1 for Flag.
    /// </summary>
    public TaggedContentInfo(wwz value) : this(3, value)
    {
    }

    public TaggedContentInfo(Flag value) : this(1, value)
    {
    }

    /// <summary>
    /// Throws on null. An existing wrapper is returned unchanged rather than wrapped again. Any
    /// other handle is converted to a source whose bqrp() number selects how the inner handle is
    /// resolved. Null is returned when no source is obtained or the number is not recognised.
    /// </summary>
    public static TaggedContentInfo Wrap(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245998558));
        }
        TaggedContentInfo existing = handle as TaggedContentInfo;
        if (existing != null)
        {
            return existing;
        }
        ValueSource2 source = ValueSource2.bqrl(handle);
        if (source != null)
        {
            DocumentHandleBase content = TaggedContentInfo.ResolveInner(source);
            if (content != null)
            {
                // Keeps the level read from the source, so levels 0, 2 and 4 are reachable here
                // even though no public constructor sets them.
                return new TaggedContentInfo(source.bqrp(), content);
            }
        }
        return null;
    }

    private static DocumentHandleBase ResolveInner(ValueSource2 source)
    {
        if (source.bqrl())
        {
            // Levels 0 and 2 share one resolver. Each case resolves with false as the second
            // argument. Any other level, or a source that fails bqrl(), yields null.
            switch (source.bqrp())
            {
                case 0:
                case 2:
                    return CategoryFilter.bixm(source, false);
                case 1:
                    return Flag.FromInt(IntegerValue.dbxj(source, false).dbxm());
                case 3:
                    return wwz.ewys(source, false);
                case 4:
                    return CompositeFormula.FromNodeStrict(source, false);
                default:
                    break;
            }
        }
        return null;
    }

    public int Level()
    {
        return this.level;
    }

    public DocumentHandleBase Inner()
    {
        return this.inner;
    }
    public override Asn1Object GetDataHandle()
    {
        return new ExplicitTag(false, this.level, this.inner);
    }
}
/// <summary>
/// Snapshot of a layout's source and clip rectangles, taken at construction, together with per-axis
/// flip flags. Subclasses supply the byte form through ToBytes.
/// </summary>
internal abstract class ImageRegion
{
    private readonly System.Drawing.Rectangle sourceBounds;

    private readonly System.Drawing.Rectangle targetBounds;

    private readonly bool flippedX;

    private readonly bool flippedY;

    private readonly ILayoutBounds layout;

    public abstract byte[] ToBytes();

    protected ImageRegion(ILayoutBounds layout)
    {
        this.layout = layout;
        // An axis counts as flipped when the bounds and clip sizes differ in sign. For example,
        // widths -100 and 100 give signs -1 and 1, so X is flipped. Because Math.Sign(0) is 0, a
        // zero width against a non-zero one also counts as flipped.
        this.flippedX = !(System.Math.Sign(layout.Bounds().Width) == System.Math.Sign(layout.ClipBounds().Width));
        this.flippedY = !(System.Math.Sign(layout.Bounds().Height) == System.Math.Sign(layout.ClipBounds().Height));
        // Converted once through MathUtil.adye into Rectangle values. Later changes to the
        // layout's bounds are not reflected here, while GetFormat and HasAlpha still query the
        // live layout.
        this.sourceBounds = MathUtil.adye(layout.Bounds());
        this.targetBounds = MathUtil.adye(layout.ClipBounds());
    }

    public System.Drawing.Rectangle SourceBounds()
    {
        return this.sourceBounds;
    }

    public System.Drawing.Rectangle TargetBounds()
    {
        return this.targetBounds;
    }

    public bool IsFlippedX()
    {
        return this.flippedX;
    }

    public bool IsFlippedY()
    {
        return this.flippedY;
    }

    public BlendMode GetFormat()
    {
        return this.layout.Region();
    }

    public bool HasAlpha()
    {
        return this.layout.IsEmpty();
    }
}

/// <summary>
/// Tracks the run properties in effect while a cursor walks paragraph nodes. A format seen at a
/// word break, paragraph or table start is held as pending until a table boundary promotes it.
/// Activate and Deactivate switch the collector between clearing its format per token and normal
/// advancing.
/// </summary>
internal sealed class ParagraphRunCollector : WordCursor
{
    private PropertyBag4 current;
    /// <summary>
    /// Staged format that becomes current only at the next table boundary.
    /// </summary>
    private PropertyBag4 pendingFormat;
    private bool active;

    internal ParagraphRunCollector(System.Collections.Generic.IEnumerable<ZenbeMex.Node> nodes, ZenbeMex.Paragraph paragraph) : base(nodes, paragraph)
    {
    }

    internal override bool AdvanceToken()
    {
        // While active, the cursor does not move: each call only clears the current format and
        // reports success. Deactivate must be called before base advancing resumes.
        if (this.active)
        {
            this.SetCurrent(null);
            return true;
        }
        return base.AdvanceToken();
    }

    protected override void OnCharAppended(char c)
    {
        // Only the first character after a clear captures its run's properties. Later characters
        // keep that format until it is cleared again.
        if (this.Current() == null)
        {
            this.SetCurrent(GetCurrentRun().fgfg());
        }
    }

    protected override void OnWordBreak(char c)
    {
        // Overwrites any earlier pending format, so only the latest word break before a boundary
        // counts.
        this.pendingFormat = GetCurrentRun().fgfg();
    }

    protected override void OnNodeStart()
    {
        if (IsParagraphNode() || IsTableNode())
        {
            // Paragraph and table nodes stage their paragraph's properties, or null when there is
            // no current paragraph.
            this.pendingFormat = (GetCurrentParagraph() != null ? GetCurrentParagraph().fhlv() : null);
        }
    }

    protected override void OnTableBoundary()
    {
        // Promotes the staged format and then clears it, so a second boundary with nothing new
        // staged sets the current format to null.
        this.SetCurrent(this.pendingFormat);
        this.pendingFormat = null;
    }

    internal override bool HasNextWord()
    {
        // Reports the active flag rather than scanning ahead.
        return this.active;
    }

    internal void Activate()
    {
        this.active = true;
    }

    internal void Deactivate()
    {
        this.active = false;
    }

    internal PropertyBag4 Current()
    {
        return this.current;
    }

    private void SetCurrent(PropertyBag4 value)
    {
        this.current = value;
    }
}

/// <summary>
/// N-gram tokenizer preset to gram lengths 0 through 3, with a no-op writer and a multiset for
/// results.
/// </summary>
internal class NamedCollection : NGramTokenizer
{
    /// <summary>
    /// Initializes a new instance of the NamedCollection class.
    /// </summary>
    public NamedCollection()
    {
        // The setters run in this order so every setting is in place before any tokenizing call.
        this.SetOptions(new NoOpTextWriter());

        this.SetResults(new Multiset<string>());

        this.SetMinimumLength(0);

        this.SetMaximumLength(3);
    }

    public override System.Collections.ObjectModel.Collection<string> GetOptions(string text)
    {
        // The maximum is passed before the minimum, matching the parameter order of GenerateGrams.
        return this.GenerateGrams(text, false, this.GetMaximumLength(), this.GetMinimumLength());
    }

    /// <summary>
    /// Returns string that represents this collection.
    /// </summary>
    public override string ToString()
    {
        // Without a name, only the default choice is formatted. With a name, the longer format
        // also takes the name, a newline and the maximum length as an integer.
        if (string.IsNullOrEmpty(GetName()))
        {
            return string.Format(StringTable.cgza(1246198288), GetDefaultChoice());
        }

        return string.Format(StringTable.cgza(1246198143), GetDefaultChoice(), GetName(),
            System.Environment.NewLine, System.Convert.ToInt32(GetMaximumLength()));
    }

    public override string GetDefaultChoice()
    {
        return StringTable.cgza(1246198031);
    }
}

/// <summary>
/// For internal use only.
/// </summary>
internal sealed class EmptyWriter : OperationBase2
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    public EmptyWriter() : base(default(LayoutType), null, 0)
    {
    }

    /// <summary>
    /// Closing releases nothing and has no effect.
    /// </summary>
    internal override void Close()
    {
    }
}
/// <summary>
/// Integer constants assigned once in the static constructor and hidden from the debugger's
/// variable views.
/// </summary>
internal struct DrawingFlags
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit0;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit3;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit4;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Bit5;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Mode;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int SmallSize;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int LargeSize;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Alignment;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int RowCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int ColumnCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Margin;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Total;
    static DrawingFlags()
    {
        DrawingFlags.Bit0 = 1;
        DrawingFlags.Bit1 = 2;
        DrawingFlags.Bit2 = 4;
        DrawingFlags.Bit3 = 8;
        DrawingFlags.Bit4 = 16;
        DrawingFlags.Bit5 = 32;
        // Mode and Alignment both equal Bit2, which is 4, so these values cannot be told apart by
        // value.
        DrawingFlags.Mode = 4;
        DrawingFlags.SmallSize = 1024;
        DrawingFlags.LargeSize = 4096;
        DrawingFlags.Alignment = 4;
        DrawingFlags.RowCount = 3;
        DrawingFlags.ColumnCount = 4;
        DrawingFlags.Margin = 2;
        // Derived from the two counts above: 3 * 4 - 2 = 10.
        DrawingFlags.Total = DrawingFlags.RowCount * DrawingFlags.ColumnCount - DrawingFlags.Margin;
    }
}
