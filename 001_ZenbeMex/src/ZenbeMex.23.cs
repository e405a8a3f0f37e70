/*
 * Holds several independent internal helpers. A generic merger concatenates, unions or
 * deduplicates collections and records counts for later overlap queries. A command turns operand
 * values into a stroke or fill color. An abstract wrapper forwards index queries to an inner
 * source. A float block splits a flat array into two tensors. An encryptor derives two keys from
 * random bytes and builds a two-part result. A binder fills a pooled argument array and invokes a
 * factory delegate. A static writer sends each chart extension to a dedicated element writer, or
 * falls back to emitting its raw text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

/// <summary>
/// Stateful helper: Concatenate and Union store counts that DuplicateCount and IntersectionCount
/// read later, so those queries depend on which call ran last. The two output collections are
/// reused across calls and cleared at the start of each operation, so a collection returned earlier
/// changes when the next operation runs.
/// </summary>
internal sealed class CollectionMerger<T0>
{
    /// <summary>
    /// Distinct-item count of the first input to the most recent Union.
    /// </summary>
    private int uniqueCountA;
    /// <summary>
    /// Item count of the first input to the most recent Concatenate, or the deduplicated count
    /// after Distinct.
    /// </summary>
    private int totalCountA;
    /// <summary>
    /// Output of Concatenate and AddAll; duplicates are kept in input order.
    /// </summary>
    private readonly System.Collections.ObjectModel.Collection<T0> result;
    private int uniqueCountB;
    private int totalCountB;
    /// <summary>
    /// Output of Union, Distinct and AddUnique; each item appears at most once, in first-seen
    /// order.
    /// </summary>
    private readonly System.Collections.ObjectModel.Collection<T0> uniqueItems;

    public CollectionMerger()
    {
        result = new System.Collections.ObjectModel.Collection<T0>();
        uniqueItems = new System.Collections.ObjectModel.Collection<T0>();
    }

    /// <summary>
    /// Appends every item of d in order, duplicates included, without clearing what is already
    /// there.
    /// </summary>
    private void AppendAllItems(Collection<T0> d)
    {
        foreach (var orig in d)
            GetResult().Add(orig);
    }

    /// <summary>
    /// Collection&lt;T&gt;.Contains does a linear scan with the default equality comparer, so
    /// merging n items costs O(n²). Items already present from earlier calls are skipped as well.
    /// </summary>
    private void AppendUniqueItems(Collection<T0> d)
    {
        foreach (var item in d)
        {
            if (!GetUniqueItems().Contains(item))
                GetUniqueItems().Add(item);
        }
    }

    /// <summary>
    /// Uses a throwaway collection so uniqueItems is not touched; for {1, 1, 2} it returns 2.
    /// </summary>
    private int CountDistinct(Collection<T0> d)
    {
        var ret = new Collection<T0>();
        foreach (var item in d)
        {
            if (!ret.Contains(item))
                ret.Add(item);
        }

        return ret.Count;
    }

    /// <summary>
    /// Inclusion–exclusion over the counts from the last Union: |A| + |B| − |A ∪ B|. For A =
    /// {1,2,3} and B = {2,3,4} this gives 3 + 3 − 4 = 2. Distinct and AddUnique change uniqueItems
    /// without updating the two unique counts.
    /// </summary>
    public int IntersectionCount()
    {
        return GetUniqueCountA() + GetUniqueCountB() - GetUniqueItems().Count;
    }

    /// <summary>
    /// Subtracts the current size of result from the two totals recorded by the last Concatenate,
    /// or by Distinct.
    /// </summary>
    public int DuplicateCount()
    {
        return GetTotalCountA() + GetTotalCountB() - GetResult().Count;
    }

    /// <summary>
    /// The totals are recorded before appending, so they reflect the inputs and not the result. For
    /// d = {1,2} and e = {2} the result is {1,2,2}.
    /// </summary>
    public System.Collections.ObjectModel.Collection<T0> Concatenate(System.Collections.ObjectModel.Collection<T0> d, System.Collections.ObjectModel.Collection<T0> e)
    {
        GetResult().Clear();

        SetTotalCountA(d.Count);
        SetTotalCountB(e.Count);

        AddAll(d);
        AddAll(e);

        return GetResult();
    }

    /// <summary>
    /// Distinct counts are taken per input before merging, so IntersectionCount can be derived
    /// afterwards. For d = {1,2,2} and e = {2,3}: counts 2 and 2, result {1,2,3}, intersection 2 +
    /// 2 − 3 = 1.
    /// </summary>
    public System.Collections.ObjectModel.Collection<T0> Union(System.Collections.ObjectModel.Collection<T0> d, System.Collections.ObjectModel.Collection<T0> e)
    {
        GetUniqueItems().Clear();

        SetUniqueCountA(CountDistinct(d));
        SetUniqueCountB(CountDistinct(e));

        AddUnique(d);
        AddUnique(e);

        return GetUniqueItems();
    }

    /// <summary>
    /// Stores the deduplicated size as the first total and zero as the second. For {a,a,b} it
    /// returns {a,b} and sets totalCountA to 2.
    /// </summary>
    public System.Collections.ObjectModel.Collection<T0> Distinct(System.Collections.ObjectModel.Collection<T0> d)
    {
        GetUniqueItems().Clear();
        AppendUniqueItems(d);

        SetTotalCountA(GetUniqueItems().Count);
        SetTotalCountB(0);

        return GetUniqueItems();
    }

    /// <summary>
    /// Extends the current uniqueItems without clearing it, so it can add to the output of a
    /// previous Union or Distinct.
    /// </summary>
    public void AddUnique(System.Collections.ObjectModel.Collection<T0> d)
    {
        AppendUniqueItems(d);
    }
    /// <summary>
    /// Extends the current result without clearing it or updating the recorded totals.
    /// </summary>
    public void AddAll(System.Collections.ObjectModel.Collection<T0> d)
    {
        AppendAllItems(d);
    }
    public int GetUniqueCountA()
    {
        return uniqueCountA;
    }

    private void SetUniqueCountA(int d)
    {
        uniqueCountA = d;
    }

    public int GetTotalCountA()
    {
        return totalCountA;
    }

    private void SetTotalCountA(int d)
    {
        totalCountA = d;
    }

    /// <summary>
    /// Returns the field itself, so callers see and can change the merger's own collection.
    /// </summary>
    public System.Collections.ObjectModel.Collection<T0> GetResult()
    {
        return result;
    }

    public int GetUniqueCountB()
    {
        return uniqueCountB;
    }

    private void SetUniqueCountB(int d)
    {
        uniqueCountB = d;
    }

    public int GetTotalCountB()
    {
        return totalCountB;
    }

    private void SetTotalCountB(int d)
    {
        totalCountB = d;
    }

    public System.Collections.ObjectModel.Collection<T0> GetUniqueItems()
    {
        return uniqueItems;
    }
}

/// <summary>
/// Applies a color built from the operand list returned by cqfs(), as either the stroke or the fill
/// color, depending on the constructor flag.
/// </summary>
internal sealed class ColorSelectionCommand : BlockBase
{
    /// <summary>
    /// Chosen once at construction; it selects both the color map that is read and the setter that
    /// is called.
    /// </summary>
    private readonly bool useStrokeColor;

    #region Public

    public ColorSelectionCommand(bool compute, BlockSource log) :
        base(LayoutKind.Color, log, 0)
    {
        useStrokeColor = compute;
    }

    /// <summary>
    /// Returns without effect when there are no operands. A vjc map resolves the color from a named
    /// operand, and any other map resolves it from numeric operands. A result equal to
    /// default(ColorValue2) is treated as "no color", and the current color is left unchanged.
    /// </summary>
    internal override void ApplyToSelection()
    {
        if (cqfs() == null)
            return;

        ColorMapBase colorDepth = useStrokeColor
            ? cqft().elmg().dswn()
            : cqft().elmg().dswm();

        ColorValue2 color = colorDepth is vjc
            ? ResolveColor()
            : ResolveColor(colorDepth);

        // if color is empty use default color
        if (color != default(ColorValue2))
        {
            if (useStrokeColor)
                cqft().elmg().dsvs(color);
            else
                cqft().elmg().dsvp(color);
        }
    }

    /// <summary>
    /// Counts the leading FrameTiming operands and accepts them when that count equals
    /// colorDepth.cuik, which is used as the component count. It also accepts a count of 3 when
    /// cuik is 1. For cuik = 3 with three numbers, all three become components. For cuik = 1 with
    /// three numbers, only the first is read, because the loop runs cuik times. Any other count
    /// yields the default color.
    /// </summary>
    private ColorValue2 ResolveColor(ColorMapBase colorDepth)
    {
        int p = 0;
        while (p < cqfs().Count && cqfs()[p] is FrameTiming) p++;

        if (colorDepth.cuik == p || (colorDepth.cuik == 1 && p == 3))
        {
            float[] components = new float[colorDepth.cuik];
            for (int i = 0; i < colorDepth.cuik; i++)
                components[i] = (float)((FrameTiming)cqfs()[i]).bzeb();

            return ColorValue2.dicc(colorDepth.ToColor(components));
        }

        return default(ColorValue2);
    }

    /// <summary>
    /// Only the first operand is considered, and it must be a Descriptor. The null-conditional call
    /// makes a failed lookup produce no value, which falls through to the default color.
    /// </summary>
    private ColorValue2 ResolveColor()
    {
        if (cqfs().Count > 0)
        {
            Descriptor color = cqfs()[0] as Descriptor;
            if (color != null)
            {
                System.Nullable<System.Drawing.Color> temp = cqft().elmf().aziy().bgld(color.ctfy())?.brot();
                if (temp.HasValue)
                    return ColorValue2.dicc(temp.Value);
            }
        }

        return default(ColorValue2);
    }

    #endregion
}

/// <summary>
/// Abstract base that forwards first/last index and value queries to a wrapped mutable source;
/// subclasses supply DecodeBits and ApplyBitMask.
/// </summary>
internal abstract class WrappedSourceBase : eyy, IGraphicsContext, IIndexedExtended, IIndexed
{
    #region Protected Internal

    /// <summary>
    /// The same object handed to the base constructor, kept here with its mutable interface type
    /// for forwarding.
    /// </summary>
    protected internal IIndexedMutable innerSource;

    #endregion

    public abstract PixelFormatBase DecodeBits(int startX, int startY, int endX, RangeInfo renderer, PixelFormatBase transform);
    public abstract PixelFormatBase ApplyBitMask(int startX, int startY, int endX, RangeInfo renderer, PixelFormatBase transform);
    #region Public

    public WrappedSourceBase(IIndexedMutable glyphRun) :
        base(glyphRun)
    {
        innerSource = glyphRun;
    }

    [SpecialName]
    public virtual int GetFirst()
    {
        return innerSource.GetFirst();
    }

    [SpecialName]
    public virtual int GetLast()
    {
        return innerSource.GetLast();
    }

    #endregion

#region Nested

    /// <summary>
    /// Two rows of four looked-up strings; the second and fourth lookups are identical in both
    /// rows.
    /// </summary>
    private static readonly string[][] keyTable = {
        new string[] {StringTable2.Lookup(-2076496351), StringTable2.Lookup(-2076479440), StringTable2.Lookup(-2076517257), StringTable2.Lookup(-2077014266) },
        new string[] {StringTable2.Lookup(-2076496341), StringTable2.Lookup(-2076479440), StringTable2.Lookup(-2076517149), StringTable2.Lookup(-2077014266) }
    };

#endregion

    /// <summary>
    /// Returns the static array itself, so a change by any caller is seen by all others.
    /// </summary>
    public static string[][] GetKeyTable()
    {
        return keyTable;
    }
    /// <summary>
    /// The cast throws InvalidCastException if the wrapped source does not implement
    /// IIndexedExtended.
    /// </summary>
    public override RangeInfo GetValue(int startX, int startY)
    {
        return ((IIndexedExtended)innerSource).GetValue(startX, startY);
    }
}

/// <summary>
/// Adds no state or behavior beyond NodeContainerBase's parameterless constructor.
/// </summary>
internal sealed class DefaultHandler : NodeContainerBase
{
    #region Public
    public DefaultHandler() : base()
    {}
    #endregion
}

internal sealed class FloatMatrixBlock : xoq, IFloatSeries, IFloatBuffer, INamedWrapper<float>
{
    /// <summary>
    /// Taken from the noteRange argument, while range goes to the base; it is passed to
    /// CreateReversedBlend in ApplyTo.
    /// </summary>
    private readonly IVectorTransform reverseTransform;

    /// <summary>
    /// Constructor.
    /// </summary>
    internal FloatMatrixBlock(int type, int parent, int previousPiece, IVectorTransform range = null, IVectorTransform noteRange = null, bool isRightToLeft = false, bool isDeleteRevision = false) :
        base(type, parent, previousPiece, range, isRightToLeft, isDeleteRevision)
    {
        Name(StringTable2.Lookup(-2076930320));
        reverseTransform = noteRange;
    }

    /// <summary>
    /// Expects (fbgy() + fbgz()) × fbgz() × 4 floats. The first fbgy() × fbgz() × 4 go to a tensor
    /// shaped [fbgz()×4, fbgy()], and the rest to one shaped [fbgz()×4, fbgz()]. With fbgy() = 3
    /// and fbgz() = 2, the length must be 40, split into 24 and 16. Both parts are copied into new
    /// arrays, so later edits to the caller's array do not reach them.
    /// </summary>
    public void SetWeightsAndBias(float[] glyphCodes)
    {
        if (glyphCodes == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076930336));

        if (glyphCodes.Length != (fbgy() + fbgz()) * fbgz() * 4)
            throw new System.ArgumentException(StringTable2.Lookup(-2076931881));

        float[] codes = new float[fbgy() * fbgz() * 4];
        float[] noteCodes = new float[fbgz() * fbgz() * 4];
        System.Array.Copy(glyphCodes, 0, codes, 0, codes.Length);
        System.Array.Copy(glyphCodes, codes.Length, noteCodes, 0, noteCodes.Length);

        // The shape array's arguments are evaluated before the fbgy setter runs, so both use the
        // sizes in effect before this assignment.
        fbgy(new Tensor<float>(codes, new[] { fbgz() * 4, fbgy() }));
        fbha(new Tensor<float>(noteCodes, new[] { fbgz() * 4, fbgz() }));
    }

    /// <summary>
    /// Expects exactly fbgz() × 4 floats, for example 8 when fbgz() is 2; the caller's array goes
    /// to the Tensor constructor without a local copy.
    /// </summary>
    public void SetVector(float[] glyphCodes)
    {
        if (glyphCodes == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076933859));

        if (glyphCodes.Length != fbgz() * 4)
            throw new System.ArgumentException(StringTable2.Lookup(-2076930450) + fbgz() +
                                        StringTable2.Lookup(-2076844885));

        fbgz(new Tensor<float>(glyphCodes, fbgz() * 4));
    }

    #region Private
    /// <summary>
    /// Passes seven of the block's values plus reverseTransform to the factory and stores the
    /// result through ejis.
    /// </summary>
    protected override void ApplyTo(IBufferFactory clipBox)
    {
        ejis(clipBox.CreateReversedBlend(fbhe(), fbhf(), fbhg(), fbhd(), reverseTransform, fbhb(), fbhc()));
    }

    #endregion
}

/// <summary>
/// Produces a two-part result from freshly generated random bytes and the layout of an rvf cipher
/// description.
/// </summary>
internal sealed class PayloadEncryptor : IResolver3
{
    private readonly RandomSource3 random;

    #region Public

    public PayloadEncryptor(RandomSource3 rng)
    {
        // A null random source is rejected at construction, so Encrypt can use it without
        // checking.
        random = rng ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077811209));
    }

    /// <summary>
    /// Accepts only rvf instances; any other CipherBase4 throws ArgumentException. Random bytes
    /// sized by GetSecondaryLength seed vhu, which yields two keys. Both keys write into one
    /// buffer, at offset 0 and at offset GetGroupCount, and that buffer is hashed. brq combines the
    /// keys with awef() into the second part, and achz over the digest gives the first part.
    /// </summary>
    public IBufferSource Encrypt(CipherBase4 encInfo)
    {
        if (encInfo == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077811220));

        rvf encInfo2013 = encInfo as rvf;
        if (encInfo2013 == null)
            throw new System.ArgumentException(StringTable2.Lookup(-2077811687));

        BlockLayoutInfo encryptionInfo = encInfo2013.boeg().cmcx();

        byte[] verifier = new byte[encryptionInfo.GetGroupHeaderLength()];
        byte[] verifierHashValue = new byte[encryptionInfo.GetSecondaryLength()];

        // Only this buffer receives random bytes; verifier starts zeroed and is filled only by the
        // two key writes below.
        random.NextBytes(verifierHashValue);

        vhu waEngine = new vhu(encryptionInfo);
        sim generatedEncryptionValues = waEngine.emzh(verifierHashValue);

        BitRotator verifierKey = generatedEncryptionValues.dykp();
        BitRotator verifierHashKey = generatedEncryptionValues.dykq();

        verifierKey.eqci(verifier, 0);
        verifierHashKey.eqci(verifier, encryptionInfo.GetGroupCount());

        brq fipsEng = new brq(encryptionInfo);
        Sha3Digest sha512 = new Sha3Digest(256);
        byte[] verifierHashKey2 = new byte[sha512.yrb()];

        sha512.yra(verifier, 0, verifier.Length);
        sha512.Finish(verifierHashKey2, 0);
        // eqck is called on verifierKey after the verifier has been hashed and before the key is
        // passed to anam.
        verifierKey.eqck();

        byte[] encryptedVerifierHashValue = fipsEng.anam(verifierKey, verifierHashKey, encInfo2013.awef());

        byte[] encryptedVerifierHashValue2 = ByteArrayHelper.achz(verifierHashKey2, 0, encryptionInfo.GetFlagBits());

        // The full digest buffer is zeroed before returning.
        Array.Clear(verifierHashKey2, 0, verifierHashKey2.Length);

        return new ezb(encryptedVerifierHashValue2, encryptedVerifierHashValue);
    }

    #endregion
}

/// <summary>
/// Plain mutable size holder; the fields are written and read directly.
/// </summary>
internal sealed class DimensionSet
{
    internal int Width;
    internal int Height;
    internal int Depth;
}

/// <summary>
/// Immutable pairing of a label with a flag, both fixed at construction.
/// </summary>
internal sealed class LabeledFlag
{
    private readonly string label;
    private readonly bool enabled;

    #region Internal
    internal LabeledFlag(string xser, bool isStrict)
    {
        label = xser;
        enabled = isStrict;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal bool GetEnabled()
    {
        return enabled;
    }

    #endregion
}

/// <summary>
/// Immutable byte payload with content-based equality; every constructor assigns the bytes exactly
/// once.
/// </summary>
internal sealed class ByteValue2 : BinarySerializable, ElementItem2
{
    #region Public

    /// <summary>
    /// Reads the rest of the stream at construction.
    /// </summary>
    public ByteValue2(PeekableStream data)
    {
        bytes = data.ReadRemainingBytes();
    }

    /// <summary>
    /// UTF-8 encoding, matching GetText, so valid text round-trips unchanged; a null string throws
    /// ArgumentNullException from the encoder.
    /// </summary>
    public ByteValue2(String text)
    {
        bytes = System.Text.Encoding.UTF8.GetBytes(text);
    }

    public ByteValue2(byte[] data)
    {
        bytes = ByteArrayHelper.achy(data);
    }

    public string GetText()
    {
        return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    public byte[] CloneBytes()
    {
        return ByteArrayHelper.achy(bytes);
    }

    /// <summary>
    /// Compares contents through achx; null or any other type returns false.
    /// </summary>
    public override bool Equals(object other)
    {
        ByteValue2 otherX = other as ByteValue2;
        if (otherX == null)
            return false;

        return ByteArrayHelper.achx(bytes, otherX.bytes);
    }

    /// <summary>
    /// Hashes through achx so equal contents give equal hashes; this must stay consistent with
    /// Equals if either changes.
    /// </summary>
    public override int GetHashCode()
    {
        return ByteArrayHelper.achx(bytes);
    }

    #endregion

    #region Protected

    /// <summary>
    /// Writes the payload tagged as ByteClass.Bytes.
    /// </summary>
    public override void WriteContent(BinaryObjectWriter db)
    {
        db.czdd(ByteClass.Bytes, bytes);
    }

    #endregion

#region Fields

    private readonly byte[] bytes;

    #endregion
}

/// <summary>
/// Immutable pairing of a header node with an entry array; GetEntries returns the array itself.
/// </summary>
internal sealed class PackageIndex
{
    private readonly IDataNode header;
    private readonly EvaluatorHandle[] entries;

    #region Internal

    internal PackageIndex(IDataNode imageParam, EvaluatorHandle[] imageFunctions)
    {
        header = imageParam;
        entries = imageFunctions;
    }

    internal IDataNode GetHeader()
    {
        return header;
    }

    internal EvaluatorHandle[] GetEntries()
    {
        return entries;
    }

    #endregion
}

/// <summary>
/// Builds T0 from a JSON object through an argument array. BeginObject takes a pooled array and
/// prefills each parameter's resolved value. ReadValue stores each parsed value at its parameter's
/// index. CreateInstance passes the array to the factory delegate and returns it to the pool. The
/// three steps must run in that order on the same frame.
/// </summary>
internal class DelegateArgumentBinder<T0> : JsonObjectReaderBase<T0>
{
    #region Public

    public DelegateArgumentBinder() : base()
    {}

    #endregion

    #region Protected

    /// <summary>
    /// A parsed null is stored only when the binding is not visible; a null for a visible binding
    /// keeps the value prefilled by BeginObject. Before a null is stored, awns is called if the
    /// binding is not nullable and the converter's catb() is true. The parse result is returned
    /// either way so the caller can stop on failure.
    /// </summary>
    protected sealed override bool ReadValue([Argument] ref CursorState stackFrame, ref Reader2 tempTag, ParameterBinding tempLink)
    {
        object item;
        bool res = tempLink.GetContainer().zvc(ref tempTag, tempLink.GetDeclaredType(), tempLink.GetConverter(), ref stackFrame, out item);
        if (res)
        {
            if (item != null || !tempLink.IsVisible())
            {
                if (item == null && !tempLink.IsNullable() && tempLink.GetConverter().catb())
                    Diagnostics2.awns(tempLink.GetName(), stackFrame.current.PrimaryTarget.fkhm);

                ((object[])stackFrame.current.Sink.cflt)[tempLink.GetIndex()] = item;
            }
        }

        return res;
    }

    /// <summary>
    /// The array is detached from the frame before the delegate runs, and it goes back to the
    /// shared pool afterwards. The factory delegate must not keep a reference to it.
    /// </summary>
    protected sealed override object CreateInstance(ref ParseState stackFrame)
    {
        object[] args = (object[])stackFrame.Sink.cflt;
        stackFrame.Sink.cflt = null;
        object result = ((Func<object[], T0>)stackFrame.PrimaryTarget.drid()).Invoke(args);

        BufferPool3<object>.Shared().clyb(args, true);

        return result;
    }

    /// <summary>
    /// The loop writes each binding's ResolvedValue at its index, so parameters absent from the
    /// JSON keep those values. With three parameters and only index 1 present in the input, indices
    /// 0 and 2 retain their resolved values.
    /// </summary>
    protected sealed override void BeginObject(ref CursorState stackFrame, SerializationContext ownerDataTable)
    {
        CallState ownerStructMap = stackFrame.current.PrimaryTarget;
        object[] fields = BufferPool3<object>.Shared().clya(ownerStructMap.fkgz.bfbq());

        for (int i = 0; i < ownerStructMap.fkgz.bfbq(); i++)
        {
            ParameterBinding tempLink = ownerStructMap.fkgz[i];
            fields[tempLink.GetIndex()] = tempLink.ResolvedValue;
        }

        stackFrame.current.Sink.cflt = fields;
    }

    #endregion
}

/// <summary>
/// Writes a list of chart extensions inside one enclosing element, choosing a specialised writer
/// per extension by its cvpo() value.
/// </summary>
internal static class ChartPartWriter
{
    #region Internal

    /// <summary>
    /// Uses a fixed looked-up part name and no root identifier.
    /// </summary>
    internal static void WriteEntries(LookupTable2<Extension> diagramList, IDocumentContext2 writer)
    {
        WriteNamedEntries(StringTable2.Lookup(-2076887082), diagramList, writer);
    }

    internal static void WriteNamedEntries(string partName, LookupTable2<Extension> diagramList, IDocumentContext2 writer)
    {
        WriteEntriesCore(partName, null, diagramList, writer);
    }

    /// <summary>
    /// A null or empty list writes nothing, not even the enclosing element. The opening call with
    /// pathPrefix is paired with the closing call at the end. The root identifier attribute is
    /// written only when StringHelper.IsValid accepts it.
    /// </summary>
    internal static void WriteEntriesCore(string partName, string rootPartId, LookupTable2<Extension> diagramList, IDocumentContext2 writer)
    {
        if (diagramList == null || diagramList.cpsu() == 0)
            return;

        string pathPrefix = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076322431);
        ElementWriter3 writer2 = writer.GetLoader();
        writer2.efsg(pathPrefix);

        if (StringHelper.IsValid(rootPartId))
            writer2.cmvb(StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + partName, rootPartId);

        // Null entries are skipped with no output, while entries whose cvpo() is null are written
        // raw.
        foreach (Extension diagram in diagramList.cpsw())
        {
            if (diagram != null)
            {
                string ns = diagram.cvpo();
                if (ns != null)
                {
                    // Length and then the character at index 21 narrow the candidates, so at most
                    // one full string comparison runs per entry. A 38-character value with 'D'
                    // there is compared only against one lookup. Any mismatch at any level falls
                    // back to WriteRawPart.
                    switch (ns.Length)
                    {
                        case 38:
                            switch (ns[21])
                            {
                                case '1':
                                    if (ns == StringTable2.Lookup(-2076314883))
                                        WriteBorderFramePart(writer, diagram);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case 'F':
                                    if (ns == StringTable2.Lookup(-2076314360))
                                        WriteFillFramePart(writer, diagram);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '9':
                                    if (ns == StringTable2.Lookup(-2076314277))
                                        WritePrimaryFlagPart(writer, diagram);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '7':
                                    if (ns == StringTable2.Lookup(-2076314239))
                                        WriteStringFramePart(writer, diagram);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case 'D':
                                    if (ns == StringTable2.Lookup(-2076798156))
                                        WriteStylePart(diagram, writer, partName);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '2':
                                    if (ns == StringTable2.Lookup(-2076774466))
                                        WriteDataPart(diagram, writer, partName);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case 'E':
                                    if (ns == StringTable2.Lookup(-2076798137))
                                        WriteGuidPart(diagram, writer, partName);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '5':
                                    if (ns == StringTable2.Lookup(-2076314250))
                                        WriteLocationPart(diagram, writer);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case 'B':
                                    if (ns == StringTable2.Lookup(-2076759393))
                                        WriteColorsPart(diagram, writer, partName);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '4':
                                    if (ns == StringTable2.Lookup(-2076789698))
                                        WriteSecondaryFlagPart(writer, diagram);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                case '6':
                                    if (ns == StringTable2.Lookup(-2076774557))
                                        WriteChartFramePart(writer, diagram, partName);
                                    else
                                        WriteRawPart(diagram, writer);
                                    break;

                                default:
                                    WriteRawPart(diagram, writer);
                                    break;
                            }
                            break;

                        case 56:
                            if (ns == StringTable2.Lookup(-2076988803))
                                WriteDiagramDrawingPart(diagram, writer);
                            else
                                WriteRawPart(diagram, writer);
                            break;

                        default:
                            WriteRawPart(diagram, writer);
                            break;
                    }
                }
                else
                    WriteRawPart(diagram, writer);
            }
        }

        writer2.efsh(pathPrefix);
    }

    #endregion

    #region Private

    /// <summary>
    /// Writes the wrapper with the extension's cvpo() value, then a nested element using the main
    /// and both diagram namespaces. These lookups pass false for strict mode, unlike BeginFrame,
    /// which follows the resolver.
    /// </summary>
    private static void WriteDiagramDrawingPart(Extension diagramPart, IDocumentContext2 w)
    {
        ElementWriter3 writer = w.GetLoader();

        string pathPrefix = StringTable2.Lookup(-2076336881) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314148);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076887082);
        string elementName = StringTable2.Lookup(-2076887082) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        string elementName2 = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076336881);

        writer.cmva(elementName,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramPart.cvpo()
            });

        writer.cmvb(index, NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, false));
        writer.efsg(pathPrefix);
        writer.efsh(StringTable2.Lookup(-2076313526), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLDiagram, false));
        writer.efsh(StringTable2.Lookup(-2076314175), diagramPart.cvpy());
        writer.cmvb(elementName2, NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLDiagram2008, false));
        writer.efsh(pathPrefix);
        writer.efsh(elementName);
    }

    /// <summary>
    /// A missing location falls back to raw text. Two of the location's values are formatted
    /// through NumberFormatter3.dxgm and the first is written as given.
    /// </summary>
    private static void WriteLocationPart(Extension diagramPart, IDocumentContext2 w)
    {
        ElementWriter3 writer = w.GetLoader();
        if (diagramPart.cvpu() != null)
        {
            string pathPrefix = StringTable2.Lookup(-2076314132) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314115);
            string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314132);
            string elementName = StringTable2.Lookup(-2076887082) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
            writer.cmva(elementName,
                new object[]
                {
                    StringTable2.Lookup(-2076743479),
                    diagramPart.cvpo()
                });
            writer.cmva(pathPrefix,
                new object[]
                {
                    index,
                    StringTable2.Lookup(-2076338910)
                });
            var authBaseLocation = diagramPart.cvpu();
            writer.efsh(StringTable2.Lookup(-2076314599), authBaseLocation.aota());
            writer.efsh(StringTable2.Lookup(-2076887050), NumberFormatter3.dxgm(authBaseLocation.aotc()));
            writer.efsh(StringTable2.Lookup(-2076887482), NumberFormatter3.dxgm(authBaseLocation.aotb()));
            writer.efsh(pathPrefix);
            writer.efsh(elementName);
        }
        else
            WriteRawPart(diagramPart, w);
    }

    /// <summary>
    /// With no divt() data, raw text is written only when cvpn() is non-empty; otherwise the
    /// extension produces no output at all.
    /// </summary>
    private static void WriteDataPart(Extension diagramPart, IDocumentContext2 w, string partName)
    {
        ElementWriter3 writer = w.GetLoader();
        if (diagramPart.cvpw().divt() == null)
        {
            if (!string.IsNullOrEmpty(diagramPart.cvpn()))
                WriteRawPart(diagramPart, w);
            return;
        }

        string pathPrefix = StringTable2.Lookup(-2076338792) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325291);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076338792);
        string elementName = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        string pathPrefix3 = StringTable2.Lookup(-2076338792) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076887042);
        string elementName3 = StringTable2.Lookup(-2076338792) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325185);

        writer.cmva(elementName,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramPart.cvpo()
            });
        writer.cmvb(index, StringTable2.Lookup(-2076338794));
        writer.efsg(pathPrefix);
        // Writes the value from divt().abwz().eczf() before the chart element block inside the
        // same opened element.
        writer.efsf(pathPrefix3, diagramPart.cvpw().divt().abwz().eczf());

        ChartXmlWriter2.WriteChartElementBlock(elementName3, diagramPart.cvpw().divt().abxc(), w, false);

        writer.efsh(pathPrefix);
        writer.efsh(elementName);
    }

    /// <summary>
    /// Guid.Empty is treated as absent, and the same raw-text rule as WriteDataPart applies.
    /// </summary>
    private static void WriteGuidPart(Extension diagramPart, IDocumentContext2 w, string partName)
    {
        ElementWriter3 writer = w.GetLoader();
        if (diagramPart.cvpx() == Guid.Empty)
        {
            if (!string.IsNullOrEmpty(diagramPart.cvpn()))
                WriteRawPart(diagramPart, w);
            return;
        }

        string elementName = StringTable2.Lookup(-2076338735) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325259);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076338735);
        string elementName2 = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);

        writer.cmva(elementName2,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramPart.cvpo()
            });
        writer.cmvb(index, StringTable2.Lookup(-2076338737));

        Guid rId = diagramPart.cvpx();
        // Formatted with a looked-up format string and upper-cased with the invariant culture, so
        // the output does not depend on the current locale.
        string index2 = rId.ToString(StringTable2.Lookup(-2076887890)).ToUpperInvariant();
        writer.cmuy(elementName, new object[]
        {
            StringTable2.Lookup(-2076800189),
            index2
        });
        writer.efsh(elementName2);
    }

    /// <summary>
    /// Each cvqa() key is turned into a placeholder with a format string. Every occurrence is
    /// replaced, using ordinal matching, by the encoded bytes in the same format. The placeholder
    /// is removed when the value is null. The resulting text is emitted unchanged through efsj.
    /// </summary>
    private static void WriteRawPart(Extension diagramPart, IDocumentContext2 w)
    {
        string text = diagramPart.cvpm(w.GetResolver());
        foreach (System.Collections.Generic.KeyValuePair<string, byte[]> kvp in diagramPart.cvqa())
        {
            string replaceFrom = string.Format(StringTable2.Lookup(-2076339190), kvp.Key);
            string replaceTo;
            if (kvp.Value == null)
                replaceTo = string.Empty;
            else
                replaceTo = string.Format(StringTable2.Lookup(-2076339190), w.EncodeBytes(kvp.Value));

            text = text.Replace(replaceFrom, replaceTo);
        }

        w.GetLoader().efsj(text);
    }

    /// <summary>
    /// Opens the inner element before adding the namespace attribute, then writes the relationship
    /// ids from cvpz() inside it.
    /// </summary>
    private static void WriteColorsPart(Extension diagramPart, IDocumentContext2 w, string partName)
    {
        ElementWriter3 writer = w.GetLoader();
        string pathPrefix = StringTable2.Lookup(-2076339139) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314507);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076339139);
        string elementName = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);

        writer.cmva(elementName,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramPart.cvpo()
            });
        writer.efsg(pathPrefix);
        writer.cmvb(index, StringTable2.Lookup(-2076339158));

        NodeWriter.WriteRelationshipIds(diagramPart.cvpz(), w);

        writer.efsh(pathPrefix);
        writer.efsh(elementName);
    }

    /// <summary>
    /// Writes the namespace attribute and then the shape properties from cvpv() directly inside the
    /// wrapper, with no extra nested element.
    /// </summary>
    private static void WriteStylePart(Extension diagramPart, IDocumentContext2 w, string partName)
    {
        ElementWriter3 writer = w.GetLoader();
        string elementName = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076338792);

        writer.cmva(elementName,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramPart.cvpo()
            });
        writer.cmvb(index, StringTable2.Lookup(-2076338794));
        ChartXmlWriter2.WriteShapeProperties(StringTable2.Lookup(-2076338792), diagramPart.cvpv(), w);
        writer.efsh(elementName);
    }

    /// <summary>
    /// Wraps the string content between BeginFrame and EndFrame, which open and close the same
    /// wrapper element.
    /// </summary>
    private static void WriteStringFramePart(IDocumentContext2 w, Extension diagramChildPart)
    {
        string path = StringTable2.Lookup(-2077081678) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314610);

        BeginFrame(w, diagramChildPart);
        ChartStringWriter.dmiz(path, diagramChildPart.cvpr(), w);
        EndFrame(w);
    }

    /// <summary>
    /// Builds its own wrapper instead of calling BeginFrame, and uses the non-strict chart
    /// namespace regardless of the resolver's mode.
    /// </summary>
    private static void WriteChartFramePart(IDocumentContext2 w, Extension diagramChildPart, string partName)
    {
        var ppkgFilePartNameSchema2007 = NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChart2007, false);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076318284);
        string pathPrefix = StringTable2.Lookup(-2076318284) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314546);
        string text = partName + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        var writer = w.GetLoader();

        writer.cmva(text,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramChildPart.cvpo()
            });

        writer.cmvb(index, ppkgFilePartNameSchema2007);
        writer.efsg(pathPrefix);

        ChartXmlWriter2.WriteChartComponentNamed(diagramChildPart.cvpq(), w, false, StringTable2.Lookup(-2076318284));

        writer.efsh(pathPrefix);
        writer.efsh(text);
    }

    /// <summary>
    /// Same frame layout as WriteSecondaryFlagPart; only the element names, the flag read (cvpt()
    /// here) and the relationship type differ.
    /// </summary>
    private static void WritePrimaryFlagPart(IDocumentContext2 w, Extension diagramChildPart)
    {
        WriteFlagFrame(w, diagramChildPart, StringTable2.Lookup(-2077081678), StringTable2.Lookup(-2076314563), diagramChildPart.cvpt(), StringTable2.Lookup(-2076337744));
    }

    private static void WriteSecondaryFlagPart(IDocumentContext2 w, Extension diagramChildPart)
    {
        WriteFlagFrame(w, diagramChildPart, StringTable2.Lookup(-2076339094), StringTable2.Lookup(-2076984823), diagramChildPart.cvqb(), StringTable2.Lookup(-2076339097));
    }

    /// <summary>
    /// Opens the frame, then an inner element carrying a namespace attribute pair, then writes the
    /// boolean through arau. The inner element is closed before EndFrame so the nesting stays
    /// balanced.
    /// </summary>
    private static void WriteFlagFrame(IDocumentContext2 w, Extension diagramChildPart, string elementName1, string suffixName2, bool parseByAttribute, string relType)
    {
        ElementWriter3 writer = w.GetLoader();
        BeginFrame(w, diagramChildPart);

        string pathPrefix = elementName1 + StringTable2.Lookup(-2076895508) + suffixName2;
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + elementName1;

        writer.cmva(pathPrefix,
            new object[]
            {
                index,
                relType
            });
        writer.arau(StringTable2.Lookup(-2076800189), parseByAttribute);

        writer.efsh(pathPrefix);
        EndFrame(w);
    }

    /// <summary>
    /// The resolver's compatibility mode chooses between the strict and transitional main
    /// namespaces. Every call must be matched by EndFrame, which closes the same composed element
    /// name.
    /// </summary>
    private static void BeginFrame(IDocumentContext2 w, Extension diagramchildpart)
    {
        string elementName = StringTable2.Lookup(-2076887082) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076887082);

        bool strict = w.GetResolver() == CompatMode.Strict;

        string mainNamespace = NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, strict);
        w.GetLoader().cmva(elementName,
            new object[]
            {
                StringTable2.Lookup(-2076743479),
                diagramchildpart.cvpo(),
                index,
                mainNamespace
            });
    }

    private static void EndFrame(IDocumentContext2 w)
    {
        string text = StringTable2.Lookup(-2076887082) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076325249);
        w.GetLoader().efsh(text);
    }

    /// <summary>
    /// A null fill style writes nothing, with no raw fallback, unlike WriteLocationPart.
    /// </summary>
    private static void WriteFillFramePart(IDocumentContext2 w, Extension diagrampart)
    {
        if (diagrampart.cvpp() == null)
            return;

        string pathPrefix = StringTable2.Lookup(-2077081678) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314529);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2077081678);

        FillStyle3 fillStyle = diagrampart.cvpp();
        var writer = w.GetLoader();

        BeginFrame(w, diagrampart);

        writer.cmva(pathPrefix,
            new object[]
            {
                index,
                StringTable2.Lookup(-2076337744)
            });
        NodeWriter.WriteNode(fillStyle, w, false);

        writer.efsh(pathPrefix);

        EndFrame(w);
    }

    /// <summary>
    /// A null border style writes nothing. Inside the frame, two plain values come first, and then
    /// the choice and fallback models are written through ShadingWriter3.dupe, each only when
    /// present.
    /// </summary>
    private static void WriteBorderFramePart(IDocumentContext2 w, Extension diagramPart)
    {
        if (diagramPart.cvps() == null)
            return;

        string pathPrefix = StringTable2.Lookup(-2076314589) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076313155);
        string index = StringTable2.Lookup(-2076910360) + StringTable2.Lookup(-2076895508) + StringTable2.Lookup(-2076314589);

        FillStyle compatibility = diagramPart.cvps();

        BeginFrame(w, diagramPart);
        var writer = w.GetLoader();

        writer.cmva(pathPrefix,
            new object[]
            {
                index,
                StringTable2.Lookup(-2076339035)
            });

        writer.efsh(StringTable2.Lookup(-2076903949), compatibility.ajto().ToString());
        writer.efsh(StringTable2.Lookup(-2076914704), compatibility.ajtl());

        BorderSettings choicemodel = compatibility.ajtp();
        if (choicemodel != null)
        {
            ShadingWriter3.dupe(StringTable2.Lookup(-2076339334), choicemodel.aevv(), choicemodel.aevw(), choicemodel.aevx(), choicemodel.ackg(), w);
        }

        BorderSettings fallbackmodel = compatibility.ajtq();
        if (fallbackmodel != null)
        {
            ShadingWriter3.dupe(StringTable2.Lookup(-2076338970), fallbackmodel.aevv(), fallbackmodel.aevw(), fallbackmodel.aevx(), fallbackmodel.ackg(), w);
        }

        writer.efsh(pathPrefix);

        EndFrame(w);
    }

    #endregion
}
