/*
 * Gathers small parts of a binary record pipeline: value records whose Equals and GetHashCode
 * cover every stored field, writers and readers that move records through BinaryWriter and
 * BinaryReader over a stream, and helpers for slices, collections and reflected members. Records
 * are plain holders filled through getter and setter pairs. Writers and handlers cast the incoming
 * record to one concrete type, so a record of any other type throws InvalidCastException. Every
 * Equals here follows one pattern: reject null, accept the same reference, require the exact
 * runtime type, then compare fields. Each GetHashCode folds the same fields with the multiplier
 * 397.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

internal sealed partial class BufferSlice3<T0> : IndexedItemBase<T0>
{
    /// <summary>
    /// Fetches the chunk at this slice's index and calls EnsureLoaded on it before get_Items, so
    /// the items are read only after the collection has been asked to load that chunk; StartOffset
    /// and ElementCount play no part in this method.
    /// </summary>
    public override T0[] ToArray() {
        ChunkBuffer<T0> chunk = source.Source.Chunks[index];
        source.Source.Chunks.EnsureLoaded(chunk, index);
        return chunk.get_Items();
    }
    /// <summary>
    /// Moves the start forward by a and shrinks the count by the same amount, so the end stays
    /// fixed: start 10, count 50, Advance(20) gives start 30, count 30.
    /// </summary>
    public override BufferSlice<T0> Advance(long a) => new BufferSlice3<T0>(source, index, StartOffset + a, ElementCount - a);
    /// <summary>
    /// Keeps the start and replaces the count with a, so the slice keeps its first a elements:
    /// start 10, count 50, Retreat(20) gives start 10, count 20.
    /// </summary>
    public override BufferSlice<T0> Retreat(long a) => new BufferSlice3<T0>(source, index, StartOffset, a);
}

internal sealed class RecordCursor : BaseIdHandler
{
    protected override bool CheckLayoutReady()
    {
        // A failed Int32 read returns false before the index is touched, so the point count keeps
        // its earlier value.
        if (!reader.TryReadInt32(out int num))
            return false;
        GetIndex().SetPointCount(num);
        return true;
    }
    /// <summary>
    /// The repeat count is read from the index at call time, so it reflects the last value
    /// CheckLayoutReady stored there.
    /// </summary>
    protected override bool TryStore(int a) => TryStoreValue(a, new ItemSetValidator(new RepeatLoopAction(GetIndex().GetPointCount())));
}

internal abstract class NameResolver : ColorValueResolver
{
    /// <summary>
    /// Derived classes supply the table that the lowercased description is looked up in.
    /// </summary>
    protected abstract Registry2<CodedValue> GetLookupTable2();
    public override CodedValue CreateExpression(IValueAccessor a, StyleResolver b)
    {
        // Only a short value of 35 triggers the name lookup; every other value goes straight to
        // the base resolver.
        if (a.GetShortValue() == 35)
        {
            // The description is lowercased with the invariant culture, so the match ignores case
            // only if the table holds lowercase keys; a null result falls through to the base
            // resolver.
            CodedValue acju = GetLookupTable2().Find(a.GetDescription().ToLowerInvariant());
            if (acju != null)
                return acju;
        }
        return base.CreateExpression(a, b);
    }
}

internal sealed class QueueAdapter<T0> : CollectionSerializer2<T0, Queue<T0>>
{
    /// <summary>
    /// A null queue counts as zero elements, consistent with GetItems yielding nothing for null.
    /// </summary>
    protected override int GetCount(Queue<T0> a) => a != null ? a.Count : 0;
    protected override IEnumerable<object> GetItems(Queue<T0> a)
    {
        if (a == null)
            yield break;
        // Items are boxed into object as they are yielded, in queue order from front to back.
        foreach (T0 item in a)
            yield return item;
    }
    /// <summary>
    /// The count only presizes the queue; it starts empty and fills through AddItem, and a negative
    /// count throws ArgumentOutOfRangeException.
    /// </summary>
    protected override object CreateCollection(int a) => new Queue<T0>(a);
    /// <summary>
    /// The collection arrives as object and is cast back, so it must be the queue that
    /// CreateCollection returned.
    /// </summary>
    protected override void AddItem(object a, T0 b) => ((Queue<T0>)a).Enqueue(b);
    protected override Queue<T0> FinishCollection(object a) => (Queue<T0>)a;
}

internal static class MemberExpressionExtensions
{
    public static PropertyInfo GetWritableProperty<T, TProperty>(this Expression<Func<T, TProperty>> a)
    {
        // Accepts only a lambda whose body is a direct member access on a property, such as x =>
        // x.Name; a method call or a conversion in the body gives no MemberExpression and leads to
        // ArgumentException.
        PropertyInfo property = (a.Body as MemberExpression)?.Member as PropertyInfo;
        Require(property != null, ResourceStrings2.GetString(-923561335), ResourceStrings2.GetString(-923561353));
        // Reached only with a non-null property, so this check fails only when the property has no
        // setter.
        Require(property != null && property.CanWrite, ResourceStrings2.GetString(-923561348), ResourceStrings2.GetString(-923561353));
        return property;
    }
    public static FieldInfo GetFieldInfo<T, TField>(this Expression<Func<T, TField>> a)
    {
        // Same pattern for fields: x => x.Count works only if Count is a field, and a property
        // access throws ArgumentException.
        FieldInfo field = (a.Body as MemberExpression)?.Member as FieldInfo;
        Require(field != null, ResourceStrings2.GetString(-923561383), ResourceStrings2.GetString(-923561353));
        return field;
    }
    /// <summary>
    /// Throws with b as the message and c as the parameter name when the condition is false; the
    /// resource strings are fetched before the call even when the check passes.
    /// </summary>
    private static void Require(bool a, string b, string c)
    {
        if (a)
            return;
        throw new ArgumentException(b, c);
    }
}

internal sealed class ComponentRecord : StyleBase2
{
    private GridBox key;
    private uint version;
    private IntegerPoint[] items;
    internal GridBox GetKey() => key;
    internal void SetKey(GridBox a)
    {
        key = a;
    }
    internal uint GetVersion() => version;
    internal void SetVersion(uint a)
    {
        version = a;
    }
    internal IntegerPoint[] GetItems() => items;
    internal void SetItems(IntegerPoint[] a)
    {
        items = a;
    }
    /// <summary>
    /// The key is compared with the static object.Equals, so two null keys count as equal.
    /// </summary>
    protected bool MatchesRecord(ComponentRecord a) => IsSameAs(a) && object.Equals((object)key, (object)a.key) && version == a.version && ies_ArraysEqual(items, a.items);
    private static bool ies_ArraysEqual(IntegerPoint[] a, IntegerPoint[] b) => TextLayout2.ArraysEqual<IntegerPoint>(a, b);
    public override bool Equals(object a)
    {
        if (a == null)
            return false;
        if (this == a)
            return true;
        // The exact-type test means a record equals only an instance of the very same runtime
        // type.
        if (a.GetType() != GetType())
            return false;
        return MatchesRecord((ComponentRecord)a);
    }
    /// <summary>
    /// The items array adds a hash of its elements, as Equals compares the arrays element by
    /// element.
    /// </summary>
    public override int GetHashCode() => ((base.GetHashCode() * 397 ^ (key != null ? key.GetHashCode() : 0)) * 397 ^ (int)version) * 397 ^ ArrayHelper.GetArrayHashCode(items);
}

internal sealed class ContentSerializer2 : ForwardingHandler
{
    protected override void Process(FileCacheKey a, DeviceContext b)
    {
        // Casts the key to ItemHolder5 and hands its item to the device context as the cursor; any
        // other key type throws InvalidCastException.
        b.SetCursor(((ItemHolder5)(object)a).GetItem());
    }
}

internal sealed class DataBlock6 : FileCacheKey
{
    private uint offset;
    private uint size;
    private byte[] payload;
    private uint checksum;
    internal uint GetOffset() => offset;
    internal void SetOffset(uint a)
    {
        offset = a;
    }
    internal uint GetSize() => size;
    internal void SetSize(uint a)
    {
        size = a;
    }
    internal byte[] GetPayload() => payload;
    internal void SetPayload(byte[] a)
    {
        payload = a;
    }
    internal uint GetChecksum() => checksum;
    internal void SetChecksum(uint a)
    {
        checksum = a;
    }
    /// <summary>
    /// The payload array is passed to string.Format as an object, so its type name is printed
    /// rather than its bytes.
    /// </summary>
    public override string ToString() => string.Format(ResourceStrings2.GetString(-923736550), (object)base.ToString(), (object)offset, (object)size, (object)payload, (object)checksum);
    /// <summary>
    /// Fields are compared in declaration order after the base check, and the byte payload goes
    /// through the same array comparison the other records use.
    /// </summary>
    protected bool MatchesBlock(DataBlock6 a) => IsSameAs(a) && offset == a.offset && size == a.size && TextLayout2.ArraysEqual<byte>(payload, a.payload) && checksum == a.checksum;
    public override bool Equals(object a)
    {
        if (a == null)
            return false;
        if (this == a)
            return true;
        if (a.GetType() != GetType())
            return false;
        return MatchesBlock((DataBlock6)a);
    }
    /// <summary>
    /// Offset, size and checksum are cast from uint to int, so a value above int.MaxValue enters
    /// the mix as a negative number; the payload adds a hash of its bytes.
    /// </summary>
    public override int GetHashCode() => (((base.GetHashCode() * 397 ^ (int)offset) * 397 ^ (int)size) * 397 ^ ArrayHelper.GetArrayHashCode(payload)) * 397 ^ (int)checksum;
}

internal sealed class PackageWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 a, Stream b)
    {
        ReferenceRecord4 record = (ReferenceRecord4)(object)a;
        // The BinaryWriter is not disposed, so the stream stays open for the caller.
        BinaryWriter writer = new BinaryWriter(b);
        // Both values are written as ushort, two little-endian bytes each, as BinaryWriter always
        // writes.
        writer.Write((ushort)record.GetPrimary());
        writer.Write((ushort)record.GetSecondary());
        // The tertiary value picks the writer: a HeaderRecord goes to ImageWriter2, and anything
        // else must be an ImageBlock or the cast throws.
        if ((object)record.GetTertiary() is HeaderRecord)
            new ImageWriter2().WriteTo(writer, record.GetTertiary());
        else
            new BlockEntry().WriteItem(writer, (ImageBlock)(object)record.GetTertiary());
        return true;
    }
}

internal sealed class TableRecord : AttributeBase2
{
    private SmoothingMode2 primaryKind;
    private TextRenderingMode secondaryKind;
    private CompositingMode tertiaryKind;
    private CompositingQuality modeKind;
    private short major;
    private short minor;
    private ushort revision;
    private OwnerRef3 ownerRef;
    private PixelOffsetMode sourceRef;
    private AffineTransform3 targetRef;
    private ItemGroup2 metadataRef;

    internal SmoothingMode2 GetPrimaryKind() => primaryKind;

    internal void SetPrimaryKind(SmoothingMode2 a)
    {
        primaryKind = a;
    }

    internal TextRenderingMode GetSecondaryKind() => secondaryKind;

    internal void SetSecondaryKind(TextRenderingMode a)
    {
        secondaryKind = a;
    }

    internal CompositingMode GetTertiaryKind() => tertiaryKind;

    internal void SetTertiaryKind(CompositingMode a)
    {
        tertiaryKind = a;
    }

    internal CompositingQuality GetModeKind() => modeKind;

    internal void SetModeKind(CompositingQuality a)
    {
        modeKind = a;
    }

    internal short GetMajor() => major;

    internal void SetMajor(short a)
    {
        major = a;
    }

    internal short GetMinor() => minor;

    internal void SetMinor(short a)
    {
        minor = a;
    }

    internal ushort GetRevision() => revision;

    internal void SetRevision(ushort a)
    {
        revision = a;
    }

    internal OwnerRef3 GetOwnerRef() => ownerRef;

    internal void SetOwnerRef(OwnerRef3 a)
    {
        ownerRef = a;
    }

    internal PixelOffsetMode GetSourceRef() => sourceRef;

    internal void SetSourceRef(PixelOffsetMode a)
    {
        sourceRef = a;
    }

    internal AffineTransform3 GetTargetRef() => targetRef;

    internal void SetTargetRef(AffineTransform3 a)
    {
        targetRef = a;
    }

    internal ItemGroup2 GetMetadataRef() => metadataRef;

    internal void SetMetadataRef(ItemGroup2 a)
    {
        metadataRef = a;
    }

    /// <summary>
    /// Enum and integer fields compare with ==, while the two reference fields use object.Equals so
    /// two nulls match.
    /// </summary>
    protected bool MatchesRecord(TableRecord a) => MatchesAttribute(a) && GetPrimaryKind() == a.GetPrimaryKind() && GetSecondaryKind() == a.GetSecondaryKind() && GetTertiaryKind() == a.GetTertiaryKind() && GetModeKind() == a.GetModeKind() && GetMajor() == a.GetMajor() && GetMinor() == a.GetMinor() && GetRevision() == a.GetRevision() && GetOwnerRef() == a.GetOwnerRef() && GetSourceRef() == a.GetSourceRef() && object.Equals((object)GetTargetRef(), (object)a.GetTargetRef()) && object.Equals((object)GetMetadataRef(), (object)a.GetMetadataRef());

    /// <summary>
    /// The two flag readers differ only in the argument passed to CheckFlag, 1 here and 0 below.
    /// </summary>
    internal bool ReadFlagSet() => CheckFlag(1);

    internal bool ReadFlagClear() => CheckFlag(0);

    public override bool Equals(object a)
    {
        if (a == null)
            return false;
        if (this == a)
            return true;
        if (a.GetType() != GetType())
            return false;
        return MatchesRecord((TableRecord)a);
    }

    /// <summary>
    /// Each enum field is cast to byte before mixing, so only its low eight bits reach the hash; a
    /// null reference field adds 0.
    /// </summary>
    public override int GetHashCode() => ((((((((((base.GetHashCode() * 397 ^ (byte)GetPrimaryKind()) * 397 ^ (byte)GetSecondaryKind()) * 397 ^ (byte)GetTertiaryKind()) * 397 ^ (byte)GetModeKind()) * 397 ^ GetMajor().GetHashCode()) * 397 ^ GetMinor().GetHashCode()) * 397 ^ GetRevision().GetHashCode()) * 397 ^ (byte)GetOwnerRef()) * 397 ^ (byte)GetSourceRef()) * 397 ^ (GetTargetRef() != null ? GetTargetRef().GetHashCode() : 0)) * 397 ^ (GetMetadataRef() != null ? GetMetadataRef().GetHashCode() : 0);
}

internal sealed class NodeWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey a, BinaryWriter b)
    {
        // The shared header is written before the wrapped value, so a reader must take them in
        // that order.
        BinaryPayloadWriter.WriteHeader(a, b);
        WrappedValue3 wrapped = (WrappedValue3)(object)a;
        // The cast above means a key of any type other than WrappedValue3 throws before the
        // wrapped value is written.
        new QuadWriter().WriteTo(b, wrapped.GetWrappedValue());
        return true;
    }
}

internal sealed class ContextHolder4 : ShapeRecord5
{
    private BrushFactory2 context;
    internal BrushFactory2 GetContext() => context;
    internal void SetContext(BrushFactory2 a)
    {
        context = a;
    }
}

internal sealed class PayloadReader7 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, Stream b)
    {
        // Wraps the incoming key in a new KeyedEntity and replaces a through the ref parameter, so
        // the caller receives the new entity in place of its own object.
        KeyedEntity entity = new KeyedEntity(a);
        BinaryReader binaryReader = new BinaryReader(b);
        // The BinaryReader is not disposed, leaving the stream open; the value from TwoUintReader
        // is cast to PairSize, so a value of any other type throws InvalidCastException.
        entity.SetSource((PairSize)(object)new TwoUintReader().ReadEntity(binaryReader));
        a = entity;
        // Returns true on every path that reaches here.
        return true;
    }
}
