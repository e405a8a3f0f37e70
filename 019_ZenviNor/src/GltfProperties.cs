/*
 * Collects several independent helpers used by the 3D and CAD export code. ViewSettings3 keeps
 * five child settings objects in step with its own key/value store and forwards their change
 * events, and GeometryWriter moves one point between a PaintableShape and binary records.
 * ArticulationExtras and PointSequence3 hold node data that is serialized, transformed or measured
 * for bounds. RecordEnumerator walks decoded frames through two reusable buffers, BitWriter8 packs
 * bit fields into 32-bit words, and ViewportFactory builds the viewport entities for a layout.
 * None of these types reads or writes another's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Collections;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Memory;

[StringValueAttribute]
internal sealed partial class ViewSettings3 : SettingsBase2
{
    /// <summary>
    /// Child settings objects. Each is exposed through a getter, and each has its changes forwarded
    /// to OnChanged2 once SubscribeToChanges has run.
    /// </summary>
    private ResourcePayload items;
    private ExportOptionsState layers;
    private SettingsHolder blocks;
    private SettingsBase2 style;
    private SettingsBase2 secondary;

    /// <summary>
    /// Rebuilds the object from a stored property map. Each child is built from the nested
    /// dictionary under its key, so a missing key or a value that is not a dictionary throws here.
    /// Style is the exception: it is always rebuilt from embedded resource text and never read from
    /// the map.
    /// </summary>
    public ViewSettings3(System.Collections.Generic.Dictionary<string, object> properties) : base(properties)
    {
        this.SetItems(new ResourcePayload((System.Collections.Generic.Dictionary<string, object>)properties[ResourceStrings2.GetString(-923777835)]));
        this.SetLayers(new ExportOptionsState((System.Collections.Generic.Dictionary<string, object>)properties[ResourceStrings2.GetString(-923776328)]));
        this.SetBlocks(new SettingsHolder((System.Collections.Generic.Dictionary<string, object>)properties[ResourceStrings2.GetString(-923776363)]));
        this.SetStyle(new EncodedBlob(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923777832))));
        this.SetSecondary(new RectangleViewModel((System.Collections.Generic.Dictionary<string, object>)properties[ResourceStrings2.GetString(-923777858)]));
        // Subscription must come after every setter above, because it calls AddHandler on each
        // child through its getter.
        this.SubscribeToChanges();
    }

    /// <summary>
    /// Builds fresh default children, with only the secondary view model taking the given bounds.
    /// Each child's property snapshot is then written into the base store so the store matches the
    /// children from the start.
    /// </summary>
    public ViewSettings3(ZenviNor.Rectangle bounds)
    {
        this.SetItems(new ResourcePayload());
        this.SetLayers(new ExportOptionsState());
        this.SetBlocks(new SettingsHolder());
        this.SetStyle(new EncodedBlob(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923777832))));
        this.SetSecondary(new RectangleViewModel(bounds));
        this.SetValue(ResourceStrings2.GetString(-923777835), GetItems().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923776328), GetLayers().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923776363), GetBlocks().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923777905), GetStyle().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923777858), GetSecondary().GetProperties());
        this.SubscribeToChanges();
    }

    /// <summary>
    /// Returns a new dictionary on every call. It holds the five child snapshots plus the flag and
    /// count values, so changing the result does not touch this object.
    /// </summary>
    internal override System.Collections.Generic.Dictionary<string, object> GetProperties()
    {
        System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
        values.Add(ResourceStrings2.GetString(-923777835), GetItems().GetProperties());
        values.Add(ResourceStrings2.GetString(-923776328), GetLayers().GetProperties());
        values.Add(ResourceStrings2.GetString(-923776363), GetBlocks().GetProperties());
        values.Add(ResourceStrings2.GetString(-923777905), GetStyle().GetProperties());
        values.Add(ResourceStrings2.GetString(-923777858), GetSecondary().GetProperties());
        values.Add(ResourceStrings2.GetString(-923776458), GetFlag());
        values.Add(ResourceStrings2.GetString(-923776474), GetCount());
        return values;
    }

    public ResourcePayload GetItems()
    {
        return this.items;
    }

    private void SetItems(ResourcePayload value)
    {
        this.items = value;
    }

    public ExportOptionsState GetLayers()
    {
        return this.layers;
    }

    private void SetLayers(ExportOptionsState value)
    {
        this.layers = value;
    }

    public SettingsHolder GetBlocks()
    {
        return this.blocks;
    }

    private void SetBlocks(SettingsHolder value)
    {
        this.blocks = value;
    }

    public SettingsBase2 GetStyle()
    {
        return this.style;
    }

    private void SetStyle(SettingsBase2 value)
    {
        this.style = value;
    }

    /// <summary>
    /// The flag and count have no fields of their own. They live only in the base value store under
    /// their keys, and GetProperties reads them back from there.
    /// </summary>
    public void SetFlag(bool value)
    {
        this.SetValue(ResourceStrings2.GetString(-923776458), value);
    }

    public void SetCount(int value)
    {
        this.SetValue(ResourceStrings2.GetString(-923776474), value);
    }

    public SettingsBase2 GetSecondary()
    {
        return this.secondary;
    }

    private void SetSecondary(SettingsBase2 value)
    {
        this.secondary = value;
    }

    /// <summary>
    /// The same handler is attached to all five children, so a change in any of them raises this
    /// object's change notification.
    /// </summary>
    private void SubscribeToChanges()
    {
        this.GetItems().AddHandler(OnChanged2);
        this.GetLayers().AddHandler(OnChanged2);
        this.GetBlocks().AddHandler(OnChanged2);
        this.GetStyle().AddHandler(OnChanged2);
        this.GetSecondary().AddHandler(OnChanged2);
    }
}

internal sealed class GeometryWriter : ChunkWriterBase
{
    /// <summary>
    /// Reads one point from the record stream and assigns it to the shape. Any element that is not
    /// a PaintableShape raises an ArgumentException that names both this writer's type and the
    /// element's type.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PaintableShape node = element as PaintableShape;
        if (node == null)
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        node.SetPoint(reader.ReadPoint());
    }

    /// <summary>
    /// Counterpart of WriteChunk: writes the shape's point through WritePointYX and rejects
    /// non-PaintableShape elements the same way.
    /// </summary>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PaintableShape node;
        if ((node = element as PaintableShape) == null)
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        writer.WritePointYX(node.GetPoint());
    }
}


/// <summary>
/// Value type that groups nine memory accessors so they can be passed and stored together. The
/// constructor only copies each argument into its field.
/// </summary>
internal struct AccessorSet
{
    internal MemoryAccessor Accessor1, Accessor2, Accessor3, Accessor4, Accessor5, Accessor6, Accessor7, Accessor8, Accessor9;

    public AccessorSet(MemoryAccessor accessor1, MemoryAccessor accessor2, MemoryAccessor accessor3, MemoryAccessor accessor4, MemoryAccessor accessor5, MemoryAccessor accessor6, MemoryAccessor accessor7, MemoryAccessor accessor8, MemoryAccessor accessor9)
    {
        this.Accessor1 = accessor1;
        this.Accessor2 = accessor2;
        this.Accessor3 = accessor3;
        this.Accessor4 = accessor4;
        this.Accessor5 = accessor5;
        this.Accessor6 = accessor6;
        this.Accessor7 = accessor7;
        this.Accessor8 = accessor8;
        this.Accessor9 = accessor9;
    }
}

internal sealed class ArticulationExtras : ExtraProperties, IChildOf<GlbSceneNode>
{
    /// <summary>
    /// Range values stay 0 until SetRange is called, and SetRange only accepts them in the order
    /// min ≤ mid ≤ max.
    /// </summary>
    private double midValue;
    private double maxValue;
    private double minValue;
    private string label;
    private AgiArticulationTransformType transformType;
    /// <summary>
    /// -1 marks an extras object that is not yet attached; _SetLogicalParent sets the index and the
    /// parent together.
    /// </summary>
    private int logicalIndex = -1;
    private GlbSceneNode logicalParent;

    /// <summary>
    /// The node argument is not used. This constructor only sets the transform type to xTranslate
    /// and leaves the label null.
    /// </summary>
    internal ArticulationExtras(Node node) : base(null)
    {
        this.transformType = AgiArticulationTransformType.xTranslate;
    }

    internal ArticulationExtras(string label, AgiArticulationTransformType transformType) : base(null)
    {
        this.label = label;
        this.transformType = transformType;
    }

    /// <summary>
    /// Base properties are written first, then mid, max, min, label and transform type in that
    /// order, each under its own key.
    /// </summary>
    internal override void SerializeTo(ValueWriter5 writer)
    {
        base.SerializeTo(writer);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923354731), midValue, null);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923354782), maxValue, null);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923354753), minValue, null);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923301175), this.label);
        JsonSerializable.SerializeEnumProperty<AgiArticulationTransformType>(writer, ResourceStrings2.GetString(-923391442), transformType, null);
    }

    /// <summary>
    /// Both checks run before any field changes, so a rejected call leaves the old range intact.
    /// For example, (0, 5, 10) is stored, while (0, 12, 10) fails the second check and nothing is
    /// changed.
    /// </summary>
    public void SetRange(double min, double mid, double max)
    {
        ArgumentGuard.Check(min <= mid, ResourceStrings2.GetString(-923354804), ResourceStrings2.GetString(-923354787));
        ArgumentGuard.Check(mid <= max, ResourceStrings2.GetString(-923354851), ResourceStrings2.GetString(-923354385));
        this.minValue = min;
        this.midValue = mid;
        this.maxValue = max;
    }

    public int LogicalIndex
    {
        get
        {
            return this.logicalIndex;
        }
    }

    private void SetLogicalIndex(int value)
    {
        this.logicalIndex = value;
    }

    public GlbSceneNode LogicalParent
    {
        get
        {
            return this.logicalParent;
        }
    }

    private void SetLogicalParent(GlbSceneNode value)
    {
        this.logicalParent = value;
    }

    /// <summary>
    /// Sets parent and index together so the pair always describes the same attachment.
    /// </summary>
    public void _SetLogicalParent(GlbSceneNode parent, int index)
    {
        this.SetLogicalParent(parent);
        this.SetLogicalIndex(index);
    }

    public string GetLabel()
    {
        return this.label;
    }

    public AgiArticulationTransformType GetTransformType()
    {
        return this.transformType;
    }

    public double GetMinValue()
    {
        return this.minValue;
    }

    public double GetMidValue()
    {
        return this.midValue;
    }

    public double GetMaxValue()
    {
        return this.maxValue;
    }
}

[System.Serializable]
internal class PointSequence3 : NodeBase5, IBufferWriter, ITransformable
{
    /// <summary>
    /// Ordered vertices of the sequence. Transforms and bounds updates write results back into this
    /// same list.
    /// </summary>
    private readonly System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
    /// <summary>
    /// Defaults to black. Being readonly, it can only be changed by the constructors that take a
    /// color.
    /// </summary>
    private readonly ArgbColor3 color = ArgbColor3.Black;

    public PointSequence3()
    {
    }

    public PointSequence3(ArgbColor3 color) : this()
    {
        this.color = color;
    }

    public PointSequence3(Vector3D2 start, Vector3D2 end) : this()
    {
        points.Add(start);
        points.Add(end);
    }

    public PointSequence3(Vector3D2 start, Vector3D2 end, ArgbColor3 color) : this(start, end)
    {
        this.color = color;
    }

    /// <summary>
    /// Reads the array as flat (x, y) pairs and builds one point per pair. An odd-length array
    /// drops its last element: a length of 5 gives count 2 and uses only the first 4 values.
    /// </summary>
    public PointSequence3(double[] coordinates) : this()
    {
        int count = coordinates.Length / 2;
        for (int i = 0; i < count; i++)
        {
            points.Add(new Vector3D2(coordinates[i * 2], coordinates[i * 2 + 1]));
        }
    }

    public PointSequence3(float[] coordinates) : this()
    {
        int count = coordinates.Length / 2;
        for (int i = 0; i < count; i++)
        {
            points.Add(new Vector3D2(coordinates[i * 2], coordinates[i * 2 + 1]));
        }
    }

    public PointSequence3(double[] coordinates, ArgbColor3 color) : this(coordinates)
    {
        this.color = color;
    }

    public PointSequence3(float[] coordinates, ArgbColor3 color) : this(coordinates)
    {
        this.color = color;
    }

    public PointSequence3(Vector3D2[] source) : this()
    {
        foreach (var delta in source)
        {
            this.points.Add(delta);
        }
    }

    /// <summary>
    /// Does not chain to this(), so the caller's list becomes the point store itself. Later changes
    /// made through either reference are seen by both.
    /// </summary>
    public PointSequence3(System.Collections.Generic.List<Vector3D2> list)
    {
        points = list;
    }

    public PointSequence3(Vector3D2[] source, ArgbColor3 color) : this(source)
    {
        this.color = color;
    }

    public System.Collections.Generic.List<Vector3D2> GetPoints()
    {
        return this.points;
    }

    internal override void Visit(VisualNode visitor)
    {
        if (IsEnabled())
        {
            visitor.SetTarget(this);
        }
    }

    /// <summary>
    /// Copies the points into an array, lets the transform change the array, then writes each
    /// result back by index. The list keeps its length and order.
    /// </summary>
    public virtual void Write(Transform2 transform)
    {
        Vector3D2[] buffer = new Vector3D2[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            buffer[i] = points[i];
        }

        transform.TransformPoints(buffer);

        for (int i = 0; i < buffer.Length; i++)
        {
            points[i] = buffer[i];
        }
    }

    /// <summary>
    /// Copies every point into a new Vector3D2 built from its X, Y and Z and keeps the same color.
    /// Changing the clone's points does not affect this sequence.
    /// </summary>
    public virtual NodeBase5 Clone()
    {
        var res = new PointSequence3(this.color);
        for (int i = 0; i < points.Count; i++)
        {
            var v = points[i];
            res.points.Add(new Vector3D2(v.GetX(), v.GetY(), v.GetZ()));
        }

        return res;
    }

    public ArgbColor3 GetKind()
    {
        return this.color;
    }

    /// <summary>
    /// Widens the min/max box by every point after the transform is applied. The base class is
    /// always called with update set to false, and a null transform is replaced by a new Transform2
    /// before use.
    /// </summary>
    internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 transform, bool update = false)
    {
        base.Recalculate(ref min, ref max, transform, false);
        if (transform == null)
        {
            transform = new Transform2();
        }

        for (int i = 0; i < this.GetPoints().Count; i++)
        {
            var p = transform.TransformPoint(this.GetPoints()[i]);
            min.SetX(System.Math.Min(min.GetX(), p.GetX()));
            min.SetY(System.Math.Min(min.GetY(), p.GetY()));
            min.SetZ(System.Math.Min(min.GetZ(), p.GetZ()));
            max.SetX(System.Math.Max(max.GetX(), p.GetX()));
            max.SetY(System.Math.Max(max.GetY(), p.GetY()));
            max.SetZ(System.Math.Max(max.GetZ(), p.GetZ()));
            // With update set, each stored point is replaced by its transformed value as the
            // bounds are measured, so a second call would apply the transform again.
            if (update)
            {
                this.GetPoints()[i] = p;
            }
        }
    }

    public override string ToString()
    {
        // Formats the color and the joined point list into the resource format string.
        return string.Format(ResourceStrings2.GetString(-922790380), this.GetKind(), FormatPoints(this.GetPoints().ToArray()));
    }

    /// <summary>
    /// Replaces the contents of the existing list rather than the reference, so a list the caller
    /// obtained earlier from GetPoints sees the new points.
    /// </summary>
    public void SetPoints(System.Collections.Generic.List<Vector3D2> source)
    {
        this.points.Clear();
        this.points.AddRange(source);
    }

    /// <summary>
    /// Appends each point followed by the separator. When the joined text is longer than one
    /// character, its final character is then dropped. A null array gives an empty string.
    /// </summary>
    private static string FormatPoints(Vector3D2[] source)
    {
        if (source == null)
        {
            return string.Empty;
        }

        string res = string.Empty;
        foreach (var item in source)
        {
            res += item + ResourceStrings2.GetString(-923309886);
        }

        if (res.Length > 1)
        {
            res = res.Remove(res.Length - 1);
        }

        return res;
    }
}

internal sealed partial class RecordEnumerator : System.Collections.Generic.IEnumerable<BitmapDataReader>, System.Collections.IEnumerable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<BitmapDataReader>, System.IDisposable, IViewportMetrics
{
    /// <summary>
    /// Source of decoded frames. Each frame it yields is loaded into a buffer and then disposed
    /// during MoveNext.
    /// </summary>
    private readonly WebPFrameEnumerator frames;
    private readonly MultiPageImage image;
    private readonly FileHeader8 header;
    /// <summary>
    /// Two buffers swapped on every MoveNext. They are created lazily, one on each of the first two
    /// moves, and reused after that.
    /// </summary>
    private BitmapDataReader current;
    private BitmapDataReader previous;
    private EntityAppearance appearance;

    public RecordEnumerator(System.IO.Stream stream, MultiPageImage image, FileHeader8 header, EntityAppearance appearance)
    {
        this.frames = new WebPFrameEnumerator(stream, image, header, appearance);
        this.image = image;
        this.header = header;
        this.appearance = appearance;
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }

    public BitmapDataReader Current
    {
        get
        {
            return this.current;
        }
    }

    public ZenviNor.Size GetSize()
    {
        return new ZenviNor.Size(this.header.GetMajorVersion(), this.header.GetMinorVersion());
    }

    public ZenviNor.Rectangle GetBounds()
    {
        int x = 0;
        int y = 0;
        return new ZenviNor.Rectangle(x, y, this.header.GetMajorVersion(), this.header.GetMinorVersion());
    }

    public int GetDpiX()
    {
        return this.header.GetMajorVersion();
    }

    public int GetDpiY()
    {
        return this.header.GetMinorVersion();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// The enumerable returns itself as its enumerator, so every enumeration shares the same
    /// position and the same buffers.
    /// </summary>
    public System.Collections.Generic.IEnumerator<BitmapDataReader> GetEnumerator()
    {
        return this;
    }

    /// <summary>
    /// Order matters here: swap first, so the previous frame is kept in previous; create the buffer
    /// if this slot is still empty; load and dispose the source frame; then prepare and finish it.
    /// Trace: on move 1 both slots are null, so buffer A is created. On move 2 the swap puts A in
    /// previous and B is created. On move 3 A is reused as current.
    /// </summary>
    public bool MoveNext()
    {
        if (!this.frames.MoveNext())
        {
            return false;
        }

        this.SwapBuffers();
        if (this.current == null)
        {
            this.current = new BitmapDataReader(this.image.GetMemoryStrategy());
        }

        this.current.Load(this.frames.Current);
        this.frames.Current.Dispose();
        this.PrepareFrame();
        this.FinishFrame();
        return true;
    }

    /// <summary>
    /// Clears both buffers with Clear(true) and rewinds the frame source, but keeps the buffer
    /// objects so the next pass reuses them.
    /// </summary>
    public void Reset()
    {
        if (this.current != null)
        {
            this.current.Clear(true);
        }

        if (this.previous != null)
        {
            this.previous.Clear(true);
        }

        this.frames.Reset();
    }

    public void Dispose()
    {
        if (this.current != null)
        {
            this.current.Dispose();
        }

        if (this.previous != null)
        {
            this.previous.Dispose();
        }

        this.frames.Dispose();
    }

    private void SwapBuffers()
    {
        var tmp = this.current;
        this.current = this.previous;
        this.previous = tmp;
    }

    /// <summary>
    /// Only acts when the header reports IsHidden. If there is no previous buffer, or it is not
    /// dirty, current is initialized from the header; otherwise current is copied from previous.
    /// </summary>
    private void PrepareFrame()
    {
        if (!this.header.IsHidden())
        {
            return;
        }

        if (this.previous == null || !this.previous.IsDirty())
        {
            this.current.InitializeFrom(this.header);
            return;
        }

        this.current.CopyFrom(this.previous);
    }
}

internal sealed class BitWriter8 : IPlotSink
{
    /// <summary>
    /// Completed 32-bit words, in write order.
    /// </summary>
    private readonly IntStack words = new IntStack();
    /// <summary>
    /// Word being filled. Bits go in from the most significant end, and bitCount says how many of
    /// them are used.
    /// </summary>
    private uint pending;
    private int bitCount;

    public BitWriter8()
    {
    }

    public void Begin()
    {
        this.End();
    }

    public void WriteBit(bool value)
    {
        if (value)
        {
            // Subtraction binds tighter than the shift, so this sets bit 31 - bitCount. The first
            // bit written lands in bit 31 and the 32nd lands in bit 0.
            this.pending |= (uint)(1 << 31 - this.bitCount);
        }

        this.bitCount++;
        if (this.bitCount == 32)
        {
            this.words.Push((int)this.pending);
            this.bitCount = 0;
            this.pending = 0;
        }
    }

    /// <summary>
    /// Writes the low count bits of value, most significant first, right after the bits already
    /// pending. Shifting left by 32 - count drops everything above those bits.
    /// </summary>
    public void Write(int count, uint value)
    {
        int available = 32 - this.bitCount;
        value <<= 32 - count;
        if (count <= available)
        {
            // Fits in the current word. For example, with bitCount 28, count 3 and value 0b101,
            // the value is shifted to bits 31..29 and then right by 28 to bits 3..1.
            value >>= this.bitCount;
            this.pending |= value;
            this.bitCount += count;
            if (this.bitCount == 32)
            {
                this.words.Push((int)this.pending);
                this.pending = 0;
                this.bitCount = 0;
            }
        }
        else
        {
            // Spans two words: this restores the value's low count bits. The top available bits
            // then finish the pending word, and the remaining bitCount bits start the next word at
            // bit 31. Trace: with bitCount 30, count 4 and value 0b1011, available is 2 and the
            // overflow is 2, so 0b10 fills bits 1..0 and the word is pushed; pending then becomes
            // 0b11 << 30.
            value >>= 32 - count;

            this.bitCount = count - available;
            var left = value >> this.bitCount;
            this.pending |= left;
            this.words.Push((int)this.pending);

            this.pending = value << 32 - this.bitCount;
        }
    }

    /// <summary>
    /// Pushes the pending word even when it is partly filled or empty, writes the byte length (word
    /// count × 4) followed by the words, and then resets the writer for reuse.
    /// </summary>
    public void Draw(BitWriter9 writer)
    {
        this.words.Push((int)this.pending);
        var size = this.words.GetCount() * 4;
        writer.Write(size);
        writer.Write(this.words);
        this.End();
    }

    public void End()
    {
        this.words.Clear();
        this.pending = 0;
        this.bitCount = 0;
    }
}

internal sealed class ViewportFactory
{
    private readonly HandleSeedManager handles;

    public ViewportFactory(HandleSeedManager builder)
    {
        this.handles = builder;
    }

    /// <summary>
    /// Returns up to two viewports sharing the same owner. Unless skipDefault is set, a default one
    /// with id 1 comes first and takes the first handle; the one with id 2 on the given layer is
    /// always added last.
    /// </summary>
    public System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> CreateViewports(string owner, string layerName, bool skipDefault)
    {
        System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> res = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>();
        var defaultViewport = new ZenviNor.FileFormats.Cad.CadObjects.CadViewport();
        if (!skipDefault)
        {
            this.ApplyDefaults(defaultViewport);

            defaultViewport.ObjectHandle = this.handles.AllocateHandle();
            defaultViewport.SoftOwner = owner;
            defaultViewport.ViewPortId = 1;
            defaultViewport.Status = 1;
            defaultViewport.SpaceModeCode = 1;
            defaultViewport.UcsPerViewPort = 1;
            // ViewHeight is set again further down, so the value 200 is the one that remains.
            defaultViewport.ViewHeight = 1D;
            defaultViewport.LayerName = ResourceStrings2.GetString(-923332216);
            defaultViewport.Height = 210;
            defaultViewport.Width = 297;
            defaultViewport.ViewHeight = 200;
            defaultViewport.CenterPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(160, 110);
            defaultViewport.ViewCenterPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(346, 160);
            res.Add(defaultViewport);
        }

        var cadViewport = new ZenviNor.FileFormats.Cad.CadObjects.CadViewport();
        this.ApplyDefaults(cadViewport);

        cadViewport.ObjectHandle = this.handles.AllocateHandle();
        cadViewport.SoftOwner = owner;
        cadViewport.ViewPortId = 2;
        // Status 2 for the second viewport, against 1 for the default one, matches their ids.
        cadViewport.Status = 1 + 1;
        cadViewport.SpaceModeCode = 1;
        cadViewport.UcsPerViewPort = 1;
        cadViewport.ReferenceToTableRecord = ResourceStrings2.GetString(-923316910);
        cadViewport.CenterPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(160, 110);
        cadViewport.Width = 297;
        cadViewport.Height = 210;
        cadViewport.ViewHeight = 200;
        cadViewport.LayerName = layerName;
        cadViewport.ViewCenterPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(346, 160);
        res.Add(cadViewport);
        return res;
    }

    /// <summary>
    /// Shared entity settings applied to both viewports before their own fields are set. The visual
    /// style handle is the number 245 rendered through a format string from resources.
    /// </summary>
    private void ApplyDefaults(ZenviNor.FileFormats.Cad.CadObjects.CadViewport viewport)
    {
        viewport.Entmode = 1;
        viewport.ColorId = 256;
        viewport.LineScale = 1D;
        viewport.LineWeight = -1;
        viewport.DefaultLigtingFlag = true;
        viewport.DefaultLigtingType = 1;
        viewport.VisualStyleHandle = 245.ToString(ResourceStrings2.GetString(-923316904));
        viewport.XDirMissingFlag = true;
    }
}
