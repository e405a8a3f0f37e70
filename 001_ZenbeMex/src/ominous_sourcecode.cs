/*
 * Provides a set of internal helpers that share no state with one another. SequencedInvoker
 * releases posted values strictly in sequence-number order, and it holds early arrivals until the
 * gap before them is filled. PictureShape turns embedded image bytes into a brush target.
 * ResolveFormat drives its pipeline in a fixed order: renderer entries, image info, scaling, clip
 * and frame, then optional rotation. AlgorithmRegistry fills three case-insensitive tables once,
 * in its static constructor. Every family query resolves a name in two hops, from alias to
 * canonical name and from canonical name to family, and the factory methods choose which objects
 * to build from that family.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

/// <summary>
/// Delivers values to one callback in ascending sequence order, whatever order they are posted in.
/// All state is read and changed under a lock on the pending dictionary, so posts from several
/// threads are serialized.
/// </summary>
internal sealed class SequencedInvoker<T0> : ITimestampWriter
{
    /// <summary>
    /// Passed back as the first argument of every callback call, so one static-style delegate can
    /// serve many targets.
    /// </summary>
    private readonly object _target;
    private readonly Action<object, T0> _callback;
    /// <summary>
    /// The only sequence number that may be dispatched right now. It starts at 0 and grows by one
    /// for each slot that is dispatched or skipped.
    /// </summary>
    private long _nextSequence;
    /// <summary>
    /// Holds posts that arrived early, keyed by sequence number. The bool says whether the callback
    /// should run for that slot, and the T0 is the value to pass.
    /// </summary>
    private readonly Dictionary<long, KeyValuePair<bool, T0>> _pending = new Dictionary<long, KeyValuePair<bool, T0>>();
    internal SequencedInvoker(object target, Action<object, T0> callback)
    {
        _target = target;
        _callback = callback;
    }
    /// <summary>
    /// The dictionary itself serves as the lock object, so the Inspector and the dispatch loop
    /// guard the same instance.
    /// </summary>
    private object GetSyncRoot()
    {
        return _pending;
    }
    /// <summary>
    /// A post for the expected sequence dispatches at once, and may also release queued successors.
    /// Any other sequence is queued.
    /// </summary>
    internal void Post(long sequence, T0 value, bool invoke)
    {
        lock (GetSyncRoot())
        {
            if (_nextSequence == sequence)
            {
                Dispatch(value, invoke);
                return;
            }
            // Dictionary.Add throws ArgumentException if the same sequence number is posted twice
            // while it is still pending.
            _pending.Add(sequence, new KeyValuePair<bool, T0>(invoke, value));
        }
    }
    /// <summary>
    /// Never queues anything. It returns null when the slot was due and the callback ran, and true
    /// when the slot was due but invoke was false. In that case nothing is consumed and
    /// _nextSequence does not move. It returns false when the slot is not yet due.
    /// </summary>
    internal bool? TryPost(long sequence, T0 value, bool invoke)
    {
        lock (GetSyncRoot())
        {
            if (_nextSequence == sequence)
            {
                if (invoke)
                {
                    Dispatch(value, true);
                    return null;
                }
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Fills a sequence slot without running the callback. The counter still advances, so pending
    /// values queued behind this slot are released.
    /// </summary>
    public void WriteTimestamp(long sequence)
    {
        Post(sequence, default(T0), false);
    }
    /// <summary>
    /// Consumes one slot and then drains consecutive queued slots. For example, with _nextSequence
    /// at 5 and entries for 6 and 7 pending (8 absent), dispatching 5 also runs 6 and 7 and leaves
    /// the counter at 8.
    /// </summary>
    private void Dispatch(T0 value, bool invoke)
    {
        _nextSequence += 1L;
        if (invoke)
        {
            // The callback runs while the lock is held. A callback that blocks on another thread
            // posting to this same invoker would stall that thread.
            _callback(_target, value);
        }
        KeyValuePair<bool, T0> keyValuePair;
        // Stops at the first missing number, so later entries stay queued until their gap is
        // filled.
        while (_pending.TryGetValue(_nextSequence, out keyValuePair))
        {
            // The entry is removed before the counter moves, so it cannot be processed twice.
            // Entries posted with invoke false only advance the counter.
            _pending.Remove(_nextSequence);
            _nextSequence += 1L;
            if (keyValuePair.Key)
            {
                _callback(_target, keyValuePair.Value);
            }
        }
    }
    private int GetPendingCount()
    {
        return _pending.Count;
    }
    /// <summary>
    /// Exposes the private pending map and next sequence number directly, without taking the lock.
    /// </summary>
    private sealed class Inspector
    {
        private readonly SequencedInvoker<T0> _owner;
        public Inspector(SequencedInvoker<T0> owner)
        {
            _owner = owner;
        }
        public Dictionary<long, KeyValuePair<bool, T0>> GetPending()
        {
            return _owner._pending;
        }
        public long GetNextKey()
        {
            return _owner._nextSequence;
        }
    }
}

/// <summary>
/// Holds two untyped sides, a MergeMode and a flag that is fixed at construction. The copy
/// constructor keeps all four, so a copy compares and behaves like its source.
/// </summary>
internal sealed class TypedPair : IEntryReader
{
    private object _left;
    private object _right;
    private MergeMode _mode;
    private readonly bool _flagged;
    internal TypedPair(bool flagged)
    {
        _flagged = flagged;
    }
    internal TypedPair(object left, bool flagged)
    {
        _left = left;
        _flagged = flagged;
    }
    /// <summary>
    /// The mode is set to Merged only when merged is true. Otherwise it keeps the enum's default
    /// value, just as in the other constructors.
    /// </summary>
    internal TypedPair(object left, bool merged, bool flagged)
    {
        _left = left;
        if (merged)
        {
            _mode = MergeMode.Merged;
        }
        _flagged = flagged;
    }
    internal TypedPair(object left, object right, bool flagged)
    {
        _left = left;
        _right = right;
        _flagged = flagged;
    }
    /// <summary>
    /// Copies the references, not the objects they point to, so both pairs share the same left and
    /// right instances.
    /// </summary>
    internal TypedPair(TypedPair other)
    {
        _left = other._left;
        _right = other._right;
        _mode = other._mode;
        _flagged = other._flagged;
    }
    /// <summary>
    /// Stores the same reference on both sides, so HasEqualSides returns true as long as neither
    /// side is replaced.
    /// </summary>
    internal static TypedPair CreateUniform(object value, bool flagged)
    {
        return new TypedPair(value, value, flagged);
    }
    [SpecialName]
    public object GetKey()
    {
        return _left;
    }
    internal void SetLeft(object value)
    {
        _left = value;
    }
    [SpecialName]
    public object GetValue()
    {
        return _right;
    }
    internal void SetRight(object value)
    {
        _right = value;
    }
    [SpecialName]
    public MergeMode GetMetadata()
    {
        return _mode;
    }
    internal void SetKind(MergeMode mode)
    {
        _mode = mode;
    }
    /// <summary>
    /// Uses the static object.Equals, which returns true when both sides are null and calls the
    /// left side's Equals otherwise.
    /// </summary>
    internal bool HasEqualSides()
    {
        return object.Equals(_left, _right);
    }
    internal bool IsFlagged()
    {
        return _flagged;
    }
}

/// <summary>
/// Two byte-sized values that are serialized as exactly two bytes, kind first and flags second.
/// Bits 7 down to 2 of the flags have individual accessors.
/// </summary>
internal sealed class FieldSwitches : IBinarySerializable
{
    private readonly int _kind;
    private int _flags;
    internal FieldSwitches(int kind, int flags)
    {
        _kind = kind;
        _flags = flags;
    }
    /// <summary>
    /// The read order must match WriteTo, which writes kind and then flags, or the fields swap on a
    /// round trip.
    /// </summary>
    internal FieldSwitches(BinaryReader reader)
    {
        _kind = (int)reader.ReadByte();
        _flags = (int)reader.ReadByte();
    }
    /// <summary>
    /// The casts to byte keep only the low eight bits, so a kind or flags value above 255 does not
    /// survive a write and read.
    /// </summary>
    void IBinarySerializable.WriteTo(BinaryWriter writer)
    {
        writer.Write((byte)_kind);
        writer.Write((byte)_flags);
    }
    internal int GetFlags()
    {
        return _flags;
    }
    internal void SetFlags(int flags)
    {
        _flags = flags;
    }
    /// <summary>
    /// The whole flags value, including any switch bits that are set, is passed to the code lookup.
    /// </summary>
    internal FieldType GetFieldType()
    {
        return FieldTypes.FieldTypeFromCode(_flags);
    }
    /// <summary>
    /// Each check masks one bit of the flags. For example, flags 164 (128 + 32 + 4) reports bits 7,
    /// 5 and 2 as set and bits 6, 4 and 3 as clear.
    /// </summary>
    internal bool IsBit7Set()
    {
        return (_flags & 128) != 0;
    }
    internal void SetBit7(bool value)
    {
        // The cast back to byte keeps _flags within 0 to 255 after BitOperations2 applies the
        // mask.
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 128, value);
    }
    internal bool IsBit6Set()
    {
        return (_flags & 64) != 0;
    }
    internal void SetBit6(bool value)
    {
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 64, value);
    }
    internal bool IsBit5Set()
    {
        return (_flags & 32) != 0;
    }
    internal void SetBit5(bool value)
    {
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 32, value);
    }
    internal bool IsBit4Set()
    {
        return (_flags & 16) != 0;
    }
    internal void SetBit4(bool value)
    {
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 16, value);
    }
    internal bool IsBit3Set()
    {
        return (_flags & 8) != 0;
    }
    internal void SetBit3(bool value)
    {
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 8, value);
    }
    internal bool IsBit2Set()
    {
        return (_flags & 4) != 0;
    }
    internal void SetBit2(bool value)
    {
        _flags = (byte)BitOperations2.SetOrClearBits(_flags, 4, value);
    }
}

/// <summary>
/// Binds three POSIX terminal functions from the C library. They are usable only where a library
/// named libc can be loaded.
/// </summary>
internal sealed class TerminalNative
{
    /// <summary>
    /// isatty returns 1 when the descriptor refers to a terminal and 0 otherwise. The 4-byte int
    /// result is marshalled to bool.
    /// </summary>
    [DllImport("libc", EntryPoint = "isatty", CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    public static extern bool Isatty(int fd);
    /// <summary>
    /// Fills state with the descriptor's current terminal attributes and returns 0 on success or -1
    /// on failure. PackedState must match the platform's termios layout byte for byte.
    /// </summary>
    [DllImport("libc", EntryPoint = "tcgetattr", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Tcgetattr(int fd, out PackedState state);
    /// <summary>
    /// Applies state to the descriptor, with action choosing when the change takes effect. It
    /// returns 0 on success or -1 on failure. The usual order is to read the settings with
    /// Tcgetattr, change them, then apply them here.
    /// </summary>
    [DllImport("libc", EntryPoint = "tcsetattr", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Tcsetattr(int fd, TerminalAction action, ref PackedState state);
}

/// <summary>
/// Gathers items by visiting a drawable. Subclasses implement the visitor callbacks and add matches
/// to the list that GetItems returns.
/// </summary>
internal abstract class CollectorBase2<T0> : INodeVisitor2
{
    private List<T0> _items = new List<T0>();
    /// <summary>
    /// Returns the same list instance on every call. A list kept from an earlier call is cleared
    /// and refilled by the next Collect.
    /// </summary>
    public List<T0> Collect(Drawable drawable)
    {
        // The list is cleared before visiting, so each result holds only the items found in this
        // drawable.
        GetItems().Clear();
        drawable.Accept(this);
        return GetItems();
    }
    protected List<T0> GetItems()
    {
        return _items;
    }
}

/// <summary>
/// A picture fill whose parts are created lazily. The image content, transform, frame and renderer
/// getters each make a default instance when their field is null. Image info is filled in only by
/// ResolveFormat.
/// </summary>
internal sealed class PictureShape : FillStyle3
{
    [StoredField]
    private EmbeddedObjectData2 _imageContent;
    [StoredField]
    private INodeTree _frame;
    private uint _scalePercent;
    private ImageInfo2 _imageInfo;
    private IEntryVisitor _renderer;
    /// <summary>
    /// This flag starts true. It is read through IsTiled and written through RotateWithShape, and
    /// it decides whether ResolveFormat adds a rotation.
    /// </summary>
    private bool _tiled = true;
    [StoredField]
    private GradientTransform _transform = new GradientTransform();
    /// <summary>
    /// Builds the brush in order: the renderer handles the content entries, then image info is
    /// loaded and scaled, then the clip and frame are applied, then the optional rotation. The clip
    /// and frame need the scaled _imageInfo, so that step must come first.
    /// </summary>
    internal override FillSource2 ResolveFormat(RenderContext6 context)
    {
        byte[] array = GetImageContent().GetBytes();
        // With no image bytes there is nothing to draw, so an empty solid fill is returned and
        // _imageInfo is left unchanged.
        if (array == null)
        {
            return new SolidFill(ColorValue2.Empty);
        }
        BrushTarget target = new BrushTarget(array);
        // The renderer defaults to a ChainWriter when none has been set.
        GetRenderer().Process(target, context, GetImageContent().GetEntries());
        _imageInfo = ImageCodecHelper.LoadFromBytes(array);
        // When the scale percent is 0, the loaded info is kept as it is.
        _imageInfo = ApplyScale(_imageInfo);
        RenderFrame(target, context, array);
        // The rotation matrix is appended after the clip mapping, so it acts on the already-mapped
        // coordinates.
        if (IsTiled())
        {
            ApplyRotation(target, context);
        }
        return target;
    }
    /// <summary>
    /// The scale and the flag are copied, and the transform, frame and image content are cloned.
    /// The renderer and the loaded image info are not carried over. The copy gets a default
    /// renderer on first use and has no bounds until its own ResolveFormat runs.
    /// </summary>
    internal override FillStyle3 Copy()
    {
        PictureShape copy = new PictureShape();
        copy.SetScalePercent(GetScalePercent());
        copy.RotateWithShape(IsTiled());
        if (_transform != null)
        {
            copy._transform = _transform.Clone();
        }
        if (_frame != null)
        {
            copy._frame = _frame.Clone();
        }
        if (_imageContent != null)
        {
            copy._imageContent = _imageContent.Clone();
        }
        return copy;
    }
    /// <summary>
    /// The base check must pass before the cast. The comparison then covers the same five parts
    /// that Copy carries over.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        PictureShape other = (PictureShape)obj;
        return other.GetScalePercent() == GetScalePercent() && other.IsTiled() == IsTiled() && object.Equals(other.GetTransform(), GetTransform()) && object.Equals(other.GetFrame(), GetFrame()) && object.Equals(other.GetImageContent(), GetImageContent());
    }
    /// <summary>
    /// Combines with XOR the same parts that Equals compares, so equal shapes hash alike. Calling
    /// the getters creates default parts for null fields, so hashing can change the object's
    /// fields.
    /// </summary>
    public override int GetHashCode()
    {
        int num = base.GetHashCode() ^ GetScalePercent().GetHashCode() ^ IsTiled().GetHashCode();
        if (GetTransform() != null)
        {
            num ^= GetTransform().GetHashCode();
        }
        if (GetFrame() != null)
        {
            num ^= GetFrame().GetHashCode();
        }
        if (GetImageContent() != null)
        {
            num ^= GetImageContent().GetHashCode();
        }
        return num;
    }
    /// <summary>
    /// Reads the last opacity entry in the image content and falls back to fully opaque, 1.0, when
    /// there is none.
    /// </summary>
    [SpecialName]
    public override double ForeOpacity()
    {
        MeasureValue2 measure = FindOpacity();
        if (measure != null)
        {
            return measure.Measure();
        }
        return (double)1f;
    }
    /// <summary>
    /// Reuses the last opacity entry if one exists. Otherwise it appends a new MeasureValue2 to the
    /// content entries, so later reads find it.
    /// </summary>
    [SpecialName]
    public override void ForeOpacity(double value)
    {
        MeasureValue2 measure = FindOpacity();
        if (measure == null)
        {
            measure = new MeasureValue2();
            GetImageContent().GetEntries().Add(measure);
        }
        measure.Measure(value);
    }
    /// <summary>
    /// Returns the same flag that RotateWithShape sets.
    /// </summary>
    [SpecialName]
    public override bool IsTiled()
    {
        return _tiled;
    }
    [SpecialName]
    public override void RotateWithShape(bool value)
    {
        _tiled = value;
    }
    public override byte[] ImageData
    {
        get
        {
            return GetImageContent().GetBytes();
        }
    }
    /// <summary>
    /// Stays null until ResolveFormat has loaded image bytes at least once.
    /// </summary>
    internal ImageInfo2 GetBounds()
    {
        return _imageInfo;
    }
    /// <summary>
    /// Reads the _frame field directly rather than GetFrame, so a shape with no frame reports
    /// Default without creating one.
    /// </summary>
    [SpecialName]
    public override ChoiceSetFourteen GetForeground()
    {
        if (_frame == null || _frame.GetRoot() == ChoiceSetFourteen.Default)
        {
            return ChoiceSetFourteen.Default;
        }
        return ChoiceSetFourteen.Custom;
    }
    internal override ColorValue2 ResolveColor(RenderContext6 context)
    {
        return ColorValue2.Black;
    }
    [SpecialName]
    internal override FillKind GetFillType()
    {
        return FillKind.Picture;
    }
    /// <summary>
    /// The image rectangle, sized from the scaled image info, is passed through the shape's
    /// transform. It is meaningful only after ResolveFormat has set _imageInfo.
    /// </summary>
    internal RectangleF GetClipBounds()
    {
        RectangleF rect = new RectangleF(0f, 0f, (float)_imageInfo.GetWidth(), (float)_imageInfo.GetHeight());
        return GetTransform().TransformRect(rect);
    }
    /// <summary>
    /// The clip and source rectangle must be set on the target before the frame renders into it.
    /// The data parameter is not read here.
    /// </summary>
    private void RenderFrame(BrushTarget target, RenderContext6 context, byte[] data)
    {
        ApplyClip(target);
        GetFrame().Render(target, context, _imageInfo);
    }
    /// <summary>
    /// With an identity transform, the whole image is the source. Otherwise the transformed
    /// rectangle, clamped to the pixel bounds, becomes the source, and a matrix mapping the
    /// unclamped rectangle onto the target rectangle is appended.
    /// </summary>
    private void ApplyClip(BrushTarget target)
    {
        if (GetTransform().IsIdentity())
        {
            target.SetSourceRect(new RectangleF(0f, 0f, (float)_imageInfo.GetWidth(), (float)_imageInfo.GetHeight()));
            return;
        }
        RectangleF rectangleF = GetClipBounds();
        target.SetSourceRect(ClampToImage(rectangleF));
        TransformMatrix elements = TransformMatrix.CreateMapping(rectangleF, target.GetTargetRect());
        target.GetMatrix().Multiply(elements, MatrixOrder.Append);
    }
    /// <summary>
    /// Clamps each edge to the image's pixel bounds. For example, a rectangle from (-10, 5) to
    /// (110, 55) on a 100 by 40 pixel image becomes (0, 5) to (100, 40).
    /// </summary>
    private RectangleF ClampToImage(RectangleF rect)
    {
        float left = rect.Left;
        float right = rect.Right;
        float top = rect.Top;
        float bottom = rect.Bottom;
        if ((double)rect.Left < 0.0)
        {
            left = 0f;
        }
        if ((double)rect.Right > (double)_imageInfo.GetPixelWidth())
        {
            right = (float)_imageInfo.GetPixelWidth();
        }
        if ((double)rect.Top < 0.0)
        {
            top = 0f;
        }
        if ((double)rect.Bottom > (double)_imageInfo.GetPixelHeight())
        {
            bottom = (float)_imageInfo.GetPixelHeight();
        }
        return RectangleF.FromLTRB(left, top, right, bottom);
    }
    /// <summary>
    /// Rebuilds the info with the same format, depth and pixel size, and passes the percent as a
    /// double in both of the last two arguments.
    /// </summary>
    private ImageInfo2 ApplyScale(ImageInfo2 info)
    {
        if (GetScalePercent() == 0u)
        {
            return info;
        }
        return ImageInfo2.Create(info.GetFormat(), info.GetColorDepth(), info.GetPixelWidth(), info.GetPixelHeight(), (double)GetScalePercent(), (double)GetScalePercent());
    }
    /// <summary>
    /// Scans the entries from the end, so the last opacity entry wins. It returns null when there
    /// is none.
    /// </summary>
    private MeasureValue2 FindOpacity()
    {
        MeasureValue2 measure = null;
        for (int i = GetImageContent().GetEntries().Count - 1; i >= 0; i--)
        {
            if (GetImageContent().GetEntries()[i].Kind() == NodeKind3.Opacity)
            {
                // Assumes every entry of kind Opacity is a MeasureValue2. Any other type with that
                // kind would throw InvalidCastException here.
                measure = (MeasureValue2)GetImageContent().GetEntries()[i];
                break;
            }
        }
        return measure;
    }
    /// <summary>
    /// Builds the rotation around the centre of the context's size. For a 200 by 100 context the
    /// pivot is (100, 50).
    /// </summary>
    private static void ApplyRotation(BrushTarget target, RenderContext6 context)
    {
        PointF pointF = new PointF(context.GetSize().Width / 2f, context.GetSize().Height / 2f);
        TransformMatrix elements = TransformFactory.CreateRotation(context, pointF);
        target.GetMatrix().Multiply(elements, MatrixOrder.Append);
    }
    /// <summary>
    /// Creates empty content on first access, so callers never receive null. The setter can store
    /// null, and the next get replaces it.
    /// </summary>
    [DisplayName]
    internal EmbeddedObjectData2 GetImageContent()
    {
        if (_imageContent == null)
        {
            _imageContent = new EmbeddedObjectData2();
        }
        return _imageContent;
    }
    internal void SetImageContent(EmbeddedObjectData2 value)
    {
        _imageContent = value;
    }
    internal uint GetScalePercent()
    {
        return _scalePercent;
    }
    internal void SetScalePercent(uint value)
    {
        _scalePercent = value;
    }
    [DisplayName]
    internal GradientTransform GetTransform()
    {
        if (_transform == null)
        {
            _transform = new GradientTransform();
        }
        return _transform;
    }
    internal void SetTransform(GradientTransform value)
    {
        _transform = value;
    }
    /// <summary>
    /// A missing frame is replaced by a default TextureFill on first access.
    /// </summary>
    [DisplayName]
    internal INodeTree GetFrame()
    {
        if (_frame == null)
        {
            _frame = new TextureFill();
        }
        return _frame;
    }
    internal void SetFrame(INodeTree value)
    {
        _frame = value;
    }
    /// <summary>
    /// The default renderer is a ChainWriter, created on first use. SetRenderer can replace it
    /// before ResolveFormat runs.
    /// </summary>
    internal IEntryVisitor GetRenderer()
    {
        if (_renderer == null)
        {
            _renderer = new ChainWriter();
        }
        return _renderer;
    }
    internal void SetRenderer(IEntryVisitor value)
    {
        _renderer = value;
    }
    /// <summary>
    /// Picture fills always report a simple shading built from the empty colour.
    /// </summary>
    internal override Shading ResolveShading(RenderContext6 context)
    {
        return ShadingFactory.CreateSimple(ColorValue2.Empty);
    }
}

internal static partial class AlgorithmRegistry
{
    /// <summary>
    /// Maps each accepted name or key id to a canonical name, ignoring case. Several aliases may
    /// share one canonical name.
    /// </summary>
    private static readonly IDictionary<string, string> _aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Maps each canonical name to one of four family strings. These are the strings that the
    /// IsFamily checks and CreateCipher compare against.
    /// </summary>
    private static readonly IDictionary<string, string> _families = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Maps canonical names to their ResourceKey2 objects, using the same case-insensitive keys.
    /// </summary>
    private static readonly IDictionary<string, ResourceKey2> _keys = new Dictionary<string, ResourceKey2>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Runs once before the class is first used. Indexer assignment overwrites an existing entry,
    /// so if two lines give the same alias, the later one wins.
    /// </summary>
    static AlgorithmRegistry()
    {
        // Aliases come from string-table entries and from the GetId values of key objects, so both
        // kinds of name resolve the same way.
        _aliases[StringTable2.Lookup(-2077806954)] = StringTable2.Lookup(-2077806917);
        _aliases[StringTable2.Lookup(-2077806936)] = StringTable2.Lookup(-2077806883);
        _aliases[StringTable2.Lookup(-2076294120)] = StringTable2.Lookup(-2077806883);
        _aliases[Algorithms.FamilyCKey.GetId()] = StringTable2.Lookup(-2077806883);
        _aliases[StringTable2.Lookup(-2077806910)] = StringTable2.Lookup(-2077806865);
        _aliases[Algorithms.FamilyBKey1.GetId()] = StringTable2.Lookup(-2077806865);
        _aliases[StringTable2.Lookup(-2077810412)] = StringTable2.Lookup(-2077810383);
        _aliases[Algorithms.FamilyBKey2.GetId()] = StringTable2.Lookup(-2077810383);
        _aliases[StringTable2.Lookup(-2077810338)] = StringTable2.Lookup(-2077810309);
        _aliases[Algorithms.FamilyBKey3.GetId()] = StringTable2.Lookup(-2077810309);
        _aliases[StringTable2.Lookup(-2077810336)] = StringTable2.Lookup(-2077810291);
        _aliases[Algorithms.FamilyBKey4.GetId()] = StringTable2.Lookup(-2077810291);
        _aliases[StringTable2.Lookup(-2077804105)] = StringTable2.Lookup(-2077810262);
        _aliases[StringTable2.Lookup(-2077810219)] = StringTable2.Lookup(-2077810262);
        _aliases[StringTable2.Lookup(-2077804065)] = StringTable2.Lookup(-2077810262);
        _aliases[StringTable2.Lookup(-2077810180)] = StringTable2.Lookup(-2077810262);
        _aliases[Algorithms.FamilyBKey5.GetId()] = StringTable2.Lookup(-2077810262);
        _aliases[StringTable2.Lookup(-2077804037)] = StringTable2.Lookup(-2077810657);
        _aliases[StringTable2.Lookup(-2077810630)] = StringTable2.Lookup(-2077810657);
        _aliases[StringTable2.Lookup(-2077804061)] = StringTable2.Lookup(-2077810657);
        _aliases[StringTable2.Lookup(-2077810655)] = StringTable2.Lookup(-2077810657);
        _aliases[Algorithms.FamilyBKey6.GetId()] = StringTable2.Lookup(-2077810657);
        _aliases[StringTable2.Lookup(-2077780019)] = StringTable2.Lookup(-2077810612);
        _aliases[KeySource.Key1.GetId()] = StringTable2.Lookup(-2077810561);
        _aliases[KeySource.Key2.GetId()] = StringTable2.Lookup(-2077810543);
        _aliases[KeySource.Key3.GetId()] = StringTable2.Lookup(-2077810517);
        _aliases[KeySource.Key4.GetId()] = StringTable2.Lookup(-2077810483);
        _aliases[KeySource.Key5.GetId()] = StringTable2.Lookup(-2077810459);
        _aliases[KeySource.Key6.GetId()] = StringTable2.Lookup(-2077809859);
        _aliases[StringTable2.Lookup(-2077804211)] = StringTable2.Lookup(-2077809835);
        _aliases[StringTable2.Lookup(-2077804253)] = StringTable2.Lookup(-2077809835);
        _aliases[StringTable2.Lookup(-2077809802)] = StringTable2.Lookup(-2077809835);
        _aliases[Algorithms.FamilyAKey1.GetId()] = StringTable2.Lookup(-2077809835);
        _aliases[StringTable2.Lookup(-2077804149)] = StringTable2.Lookup(-2077809769);
        _aliases[StringTable2.Lookup(-2077804184)] = StringTable2.Lookup(-2077809769);
        _aliases[StringTable2.Lookup(-2077809743)] = StringTable2.Lookup(-2077809769);
        _aliases[Algorithms.FamilyAKey2.GetId()] = StringTable2.Lookup(-2077809769);
        _aliases[StringTable2.Lookup(-2077809709)] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077804512)] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077810165)] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077804529)] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077810129)] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077810110)] = StringTable2.Lookup(-2077809680);
        _aliases[Algorithms.FamilyAKey3.GetId()] = StringTable2.Lookup(-2077809680);
        _aliases[StringTable2.Lookup(-2077810022)] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077804321)] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077809966)] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077804410)] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077809930)] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077809399)] = StringTable2.Lookup(-2077809985);
        _aliases[Algorithms.FamilyAKey4.GetId()] = StringTable2.Lookup(-2077809985);
        _aliases[StringTable2.Lookup(-2077803753)] = StringTable2.Lookup(-2077809375);
        _aliases[StringTable2.Lookup(-2077804303)] = StringTable2.Lookup(-2077809375);
        _aliases[StringTable2.Lookup(-2077809338)] = StringTable2.Lookup(-2077809375);
        _aliases[Algorithms.FamilyAKey5.GetId()] = StringTable2.Lookup(-2077809375);
        _aliases[StringTable2.Lookup(-2077803691)] = StringTable2.Lookup(-2077809253);
        _aliases[StringTable2.Lookup(-2077803722)] = StringTable2.Lookup(-2077809253);
        _aliases[StringTable2.Lookup(-2077809223)] = StringTable2.Lookup(-2077809253);
        _aliases[Algorithms.FamilyAKey6.GetId()] = StringTable2.Lookup(-2077809253);
        _aliases[StringTable2.Lookup(-2077803640)] = StringTable2.Lookup(-2077810561);
        _aliases[StringTable2.Lookup(-2077803659)] = StringTable2.Lookup(-2077810561);
        _aliases[StringTable2.Lookup(-2077803604)] = StringTable2.Lookup(-2077810561);
        _aliases[StringTable2.Lookup(-2077804007)] = StringTable2.Lookup(-2077810543);
        _aliases[StringTable2.Lookup(-2077803578)] = StringTable2.Lookup(-2077810543);
        _aliases[StringTable2.Lookup(-2077803971)] = StringTable2.Lookup(-2077810543);
        _aliases[StringTable2.Lookup(-2077803926)] = StringTable2.Lookup(-2077810517);
        _aliases[StringTable2.Lookup(-2077803945)] = StringTable2.Lookup(-2077810517);
        _aliases[StringTable2.Lookup(-2077803890)] = StringTable2.Lookup(-2077810517);
        _aliases[StringTable2.Lookup(-2077803784)] = StringTable2.Lookup(-2077810483);
        _aliases[StringTable2.Lookup(-2077803872)] = StringTable2.Lookup(-2077810483);
        _aliases[StringTable2.Lookup(-2077803223)] = StringTable2.Lookup(-2077810459);
        _aliases[StringTable2.Lookup(-2077803247)] = StringTable2.Lookup(-2077810459);
        _aliases[StringTable2.Lookup(-2077803110)] = StringTable2.Lookup(-2077809859);
        _aliases[StringTable2.Lookup(-2077803198)] = StringTable2.Lookup(-2077809859);
        _aliases[StringTable2.Lookup(-2077809185)] = StringTable2.Lookup(-2077809209);
        _aliases[StringTable2.Lookup(-2077809183)] = StringTable2.Lookup(-2077809209);
        _aliases[StringTable2.Lookup(-2077809651)] = StringTable2.Lookup(-2077809622);
        _aliases[StringTable2.Lookup(-2077809591)] = StringTable2.Lookup(-2077809622);
        _aliases[StringTable2.Lookup(-2077806765)] = StringTable2.Lookup(-2077809558);
        _aliases[StringTable2.Lookup(-2077809517)] = StringTable2.Lookup(-2077809558);
        _aliases[BoolKinds.FamilyAKey.GetId()] = StringTable2.Lookup(-2077809558);
        _aliases[StringTable2.Lookup(-2077809532)] = StringTable2.Lookup(-2077809492);
        _aliases[StringTable2.Lookup(-2077809461)] = StringTable2.Lookup(-2077809492);
        _aliases[CipherSuites.Suite4.GetId()] = StringTable2.Lookup(-2077809492);
        _aliases[StringTable2.Lookup(-2077809422)] = StringTable2.Lookup(-2077808870);
        _aliases[StringTable2.Lookup(-2077808895)] = StringTable2.Lookup(-2077808870);
        _aliases[CipherSuites.Suite1.GetId()] = StringTable2.Lookup(-2077808870);
        _aliases[StringTable2.Lookup(-2077808856)] = StringTable2.Lookup(-2077808816);
        _aliases[StringTable2.Lookup(-2077808769)] = StringTable2.Lookup(-2077808816);
        _aliases[CipherSuites.Suite2.GetId()] = StringTable2.Lookup(-2077808816);
        _aliases[StringTable2.Lookup(-2077808794)] = StringTable2.Lookup(-2077808754);
        _aliases[StringTable2.Lookup(-2077808715)] = StringTable2.Lookup(-2077808754);
        _aliases[CipherSuites.Suite3.GetId()] = StringTable2.Lookup(-2077808754);
        _aliases[StringTable2.Lookup(-2077808676)] = StringTable2.Lookup(-2077808647);
        _aliases[ArrayTypes.Type2.GetId()] = StringTable2.Lookup(-2077808647);
        _aliases[StringTable2.Lookup(-2077808666)] = StringTable2.Lookup(-2077809149);
        _aliases[ArrayTypes.Type1.GetId()] = StringTable2.Lookup(-2077809149);
        _aliases[StringTable2.Lookup(-2077809112)] = StringTable2.Lookup(-2077809067);
        _aliases[ArrayTypes.Type3.GetId()] = StringTable2.Lookup(-2077809067);
        _aliases[StringTable2.Lookup(-2077809038)] = StringTable2.Lookup(-2077808997);
        _aliases[StringTable2.Lookup(-2077802693)] = StringTable2.Lookup(-2077809012);
        _aliases[StringTable2.Lookup(-2077802670)] = StringTable2.Lookup(-2077808933);
        _aliases[StringTable2.Lookup(-2077802647)] = StringTable2.Lookup(-2077808910);
        // Every canonical name used above gets a family here. A canonical name missing from this
        // table would make HasCategory and all four IsFamily checks return false.
        _families[StringTable2.Lookup(-2077806917)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077806883)] = StringTable2.Lookup(-2077828805);
        _families[StringTable2.Lookup(-2077806865)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077810383)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077810309)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077810291)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077810262)] = StringTable2.Lookup(-2077828855);
        _families[StringTable2.Lookup(-2077810657)] = StringTable2.Lookup(-2077828855);
        // The string that IsFamilyA tests for is also a canonical name, mapped to itself, so that
        // name resolves straight to family A.
        _families[StringTable2.Lookup(-2077810612)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809835)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809769)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809680)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809985)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809375)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809253)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077810561)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077810543)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077810517)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077810483)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077810459)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809859)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809209)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809622)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809558)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809492)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077808870)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077808816)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077808754)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077808647)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809149)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809067)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077808997)] = StringTable2.Lookup(-2077810612);
        _families[StringTable2.Lookup(-2077809012)] = StringTable2.Lookup(-2077828811);
        _families[StringTable2.Lookup(-2077808933)] = StringTable2.Lookup(-2077828811);
        _families[StringTable2.Lookup(-2077808910)] = StringTable2.Lookup(-2077828811);
        // Not every canonical name has a key. Names in family D, for one, have no entry here.
        _keys[StringTable2.Lookup(-2077806865)] = Algorithms.FamilyBKey1;
        _keys[StringTable2.Lookup(-2077810383)] = Algorithms.FamilyBKey2;
        _keys[StringTable2.Lookup(-2077810309)] = Algorithms.FamilyBKey3;
        _keys[StringTable2.Lookup(-2077810291)] = Algorithms.FamilyBKey4;
        _keys[StringTable2.Lookup(-2077810262)] = Algorithms.FamilyBKey5;
        _keys[StringTable2.Lookup(-2077810657)] = Algorithms.FamilyBKey6;
        _keys[StringTable2.Lookup(-2077809835)] = Algorithms.FamilyAKey1;
        _keys[StringTable2.Lookup(-2077809769)] = Algorithms.FamilyAKey2;
        _keys[StringTable2.Lookup(-2077809680)] = Algorithms.FamilyAKey3;
        _keys[StringTable2.Lookup(-2077809985)] = Algorithms.FamilyAKey4;
        _keys[StringTable2.Lookup(-2077809375)] = Algorithms.FamilyAKey5;
        _keys[StringTable2.Lookup(-2077809253)] = Algorithms.FamilyAKey6;
        _keys[StringTable2.Lookup(-2077809558)] = BoolKinds.FamilyAKey;
        _keys[StringTable2.Lookup(-2077809492)] = CipherSuites.Suite4;
        _keys[StringTable2.Lookup(-2077808870)] = CipherSuites.Suite1;
        _keys[StringTable2.Lookup(-2077808816)] = CipherSuites.Suite2;
        _keys[StringTable2.Lookup(-2077808754)] = CipherSuites.Suite3;
        _keys[StringTable2.Lookup(-2077808647)] = ArrayTypes.Type2;
        _keys[StringTable2.Lookup(-2077809149)] = ArrayTypes.Type1;
        _keys[StringTable2.Lookup(-2077809067)] = ArrayTypes.Type3;
        _keys[StringTable2.Lookup(-2077806883)] = Algorithms.FamilyCKey;
    }
    /// <summary>
    /// Picks a cipher class by family, compared with case-sensitive ordinal string.Equals. It then
    /// initializes the cipher with key, salt and count before returning it.
    /// </summary>
    private static CipherBase CreateCipher(string family, IByteStream stream, byte[] key, byte[] salt, int count)
    {
        CipherBase cipher;
        if (family.Equals(StringTable2.Lookup(-2077828855)))
        {
            cipher = new KeyedTransform(stream);
        }
        else if (family.Equals(StringTable2.Lookup(-2077828805)))
        {
            cipher = new KeyDerivationFunction(stream);
        }
        else if (family.Equals(StringTable2.Lookup(-2077810612)))
        {
            cipher = new BlockTransform4(stream);
        }
        else
        {
            // Any string other than the four family strings raises ArgumentException, with the
            // family appended to the message.
            if (!family.Equals(StringTable2.Lookup(-2077828811)))
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828825) + family, StringTable2.Lookup(-2077828786));
            }
            cipher = new PassthroughTransform();
        }
        // Initialization runs for every family, the passthrough included, so the caller always
        // receives a cipher that is ready to use.
        cipher.ProcessBlock(key, salt, count);
        return cipher;
    }
    /// <summary>
    /// A null name makes the dictionary lookup throw ArgumentNullException. An unknown name, or a
    /// canonical name without a family, returns false.
    /// </summary>
    public static bool IsFamilyA(string name)
    {
        string canonical;
        if (!_aliases.TryGetValue(name, out canonical))
        {
            return false;
        }
        string family;
        if (!_families.TryGetValue(canonical, out family))
        {
            return false;
        }
        return StringTable2.Lookup(-2077810612).Equals(family);
    }
    public static bool IsFamilyB(string name)
    {
        string canonical;
        if (!_aliases.TryGetValue(name, out canonical))
        {
            return false;
        }
        string family;
        if (!_families.TryGetValue(canonical, out family))
        {
            return false;
        }
        return StringTable2.Lookup(-2077828855).Equals(family);
    }
    public static bool IsFamilyC(string name)
    {
        string canonical;
        if (!_aliases.TryGetValue(name, out canonical))
        {
            return false;
        }
        string family;
        if (!_families.TryGetValue(canonical, out family))
        {
            return false;
        }
        return StringTable2.Lookup(-2077828805).Equals(family);
    }
    public static bool IsFamilyD(string name)
    {
        string canonical;
        if (!_aliases.TryGetValue(name, out canonical))
        {
            return false;
        }
        string family;
        if (!_families.TryGetValue(canonical, out family))
        {
            return false;
        }
        return StringTable2.Lookup(-2077828811).Equals(family);
    }
    /// <summary>
    /// True when the name has an alias and its canonical name has a family entry, whatever that
    /// family is.
    /// </summary>
    public static bool HasCategory(string name)
    {
        string key;
        return _aliases.TryGetValue(name, out key) && _families.ContainsKey(key);
    }
    public static NodeBase2 CreateCipherStream(ResourceKey2 id, byte[] data, int count)
    {
        return AlgorithmRegistry.CreateCipherStreamByName(id.GetId(), data, count);
    }
    /// <summary>
    /// Family A gets a StreamWrapper3 and family C gets a FontData. Every other name falls through
    /// to DefaultWrapper, including names the registry does not know, so this method never rejects
    /// a name.
    /// </summary>
    public static NodeBase2 CreateCipherStreamByName(string name, byte[] data, int count)
    {
        if (IsFamilyA(name))
        {
            return new StreamWrapper3(data, count);
        }
        if (AlgorithmRegistry.IsFamilyC(name))
        {
            return new FontData(data, count);
        }
        // Reached for families B and D as well as for unresolved names.
        return new DefaultWrapper(data, count);
    }
    /// <summary>
    /// Accepts only the six protected cipher ids and throws ArgumentException for anything else.
    /// The salt and count are used as given, and only the IV is generated here.
    /// </summary>
    public static NodeBase2 CreateProtectedStream(ResourceKey2 cipherId, ResourceKey2 algorithmId, byte[] salt, int count, RandomSource3 random)
    {
        byte[] iv;
        FillPathInfo info;
        if (CipherSuites.ProtectedCipher1.Matches(cipherId) || CipherSuites.ProtectedCipher2.Matches(cipherId) || CipherSuites.ProtectedCipher3.Matches(cipherId) || CipherSuites.ProtectedCipher4.Matches(cipherId) || CipherSuites.ProtectedCipher5.Matches(cipherId) || CipherSuites.ProtectedCipher6.Matches(cipherId))
        {
            // A fresh 16-byte IV is drawn from the supplied random source on every call, so two
            // calls with the same inputs produce different parameters.
            iv = new byte[16];
            random.NextBytes(iv);
            info = new FillPathInfo(cipherId, new ByteSequence(iv));
        }
        else
        {
            // The message is built with string.Concat, which treats a null entry as empty. A null
            // cipherId therefore yields just the message prefix instead of a
            // NullReferenceException.
            object[] array = new object[2];
            array[0] = StringTable2.Lookup(-2077828741);
            object obj = cipherId;
            string text;
            if (cipherId == null)
            {
                text = null;
            }
            else
            {
                text = obj.ToString();
            }
            array[1] = text;
            throw new ArgumentException(string.Concat(array));
        }
        // Pairs the key-derivation parameters, built from the salt, count and algorithmId, with
        // the cipher id and IV.
        return new CipherPair(new ConstructedBase(Algorithms.FamilyCParams, new FontData(salt, count, new CertificateChain(algorithmId, EmptyBufferFactory.Instance))), info);
    }
    /// <summary>
    /// All the encoder overloads end in CreateEncoderByNameWithFlag. They differ only in where the
    /// name and parameters come from, and the flag is false unless given.
    /// </summary>
    public static ICipherParameters CreateEncoder(ResourceKey2 id, char[] password, NodeBase2 parameters)
    {
        return CreateEncoderByNameWithFlag(id.GetId(), password, false, parameters);
    }
    public static ICipherParameters CreateEncoderWithFlag(ResourceKey2 id, char[] password, bool flag, NodeBase2 parameters)
    {
        return CreateEncoderByNameWithFlag(id.GetId(), password, flag, parameters);
    }
    /// <summary>
    /// The name comes from the chain's certificate id and the parameters from its intermediate
    /// element.
    /// </summary>
    public static ICipherParameters CreateEncoderFromKey(CertificateChain chain, char[] password)
    {
        return AlgorithmRegistry.CreateEncoderByNameWithFlag(chain.GetCertificate().GetId(), password, false, chain.GetIntermediate());
    }
    public static ICipherParameters CreateEncoderFromKeyWithFlag(CertificateChain chain, char[] password, bool flag)
    {
        return AlgorithmRegistry.CreateEncoderByNameWithFlag(chain.GetCertificate().GetId(), password, flag, chain.GetIntermediate());
    }
    public static ICipherParameters CreateEncoderByName(string name, char[] password, NodeBase2 parameters)
    {
        return AlgorithmRegistry.CreateEncoderByNameWithFlag(name, password, false, parameters);
    }
    public static object GetAlgorithmObject(ResourceKey2 id)
    {
        return AlgorithmRegistry.GetAlgorithmObjectByName(id.GetId());
    }
    /// <summary>
    /// For family C, the intermediate element is parsed as content info into a CipherPair, and the
    /// object is built from that pair's certificate. Other names are resolved by name alone.
    /// </summary>
    public static object GetAlgorithmObjectFromKey(CertificateChain chain)
    {
        string text = chain.GetCertificate().GetId();
        if (IsFamilyC(text))
        {
            return ExportFactory.CreateFromKey(CipherPair.Parse(chain.GetIntermediate().ToContentInfo()).GetChain().GetCertificate());
        }
        return AlgorithmRegistry.GetAlgorithmObjectByName(text);
    }
    /// <summary>
    /// Changes parameters only when the name matches one of two names. Everything else is returned
    /// unchanged. DES-style keys carry one parity bit per byte, and this step sets those bits to
    /// odd parity.
    /// </summary>
    private static ICipherParameters FixParity(string name, ICipherParameters parameters)
    {
        if (!TypeNameFormatter2.MatchesName(name, StringTable2.Lookup(-2077829112)) && !TypeNameFormatter2.MatchesName(name, StringTable2.Lookup(-2077829062)))
        {
            return parameters;
        }
        // A wrapper is unwrapped recursively and rebuilt around the fixed inner parameters,
        // keeping the wrapper's own bytes from ToArray.
        if (parameters is ByteWrapper2)
        {
            ByteWrapper2 wrapper = (ByteWrapper2)parameters;
            return new ByteWrapper2(AlgorithmRegistry.FixParity(name, wrapper.GetInner()), wrapper.ToArray());
        }
        // Any parameters that are not a ByteWrapper2 must be a KeyParameter, or this cast throws
        // InvalidCastException.
        byte[] array = ((KeyParameter)parameters).GetKey();
        DesKeyBase.SetOddParity(array);
        return new KeyParameter(array);
    }
}
