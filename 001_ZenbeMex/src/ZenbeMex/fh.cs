/*
 * Holds several independent internal types used during document processing and export.
 * BinnedRangeLayout checks paired min/max range arrays for x and y segments and writes them ahead
 * of its base body, while FloatingShapeLayout moves a floating shape's rectangle one step at a
 * time until it no longer intersects the wrapping shapes around it. FormatRecord reads and writes
 * three 16-bit fields as one named storage stream, and ResourceTable keeps relationships indexed
 * both by id and by a type-plus-target key. The rest are small carriers: a binding attribute, a
 * scalar-to-vector converter, a byte payload part and an empty record base.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Themes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Numerics;

namespace ZenbeMex
{
    /// <summary>
    /// Subclasses supply the bin count, and this base owns the x and y range arrays together with
    /// their segment counts.
    /// </summary>
    internal abstract class BinnedRangeLayout : StreamBlockWriter
    {
        private readonly float[] xRanges;
        private readonly float[] yRanges;
        private readonly int xSegmentCount;
        private readonly int ySegmentCount;

        protected abstract int GetBinCount();

        /// <summary>
        /// The counts must be stored before validation, because ValidateRanges reads them back
        /// through the getters.
        /// </summary>
        protected BinnedRangeLayout(ExportContext6 context, int xSegments, int ySegments, float[] xRangeValues, float[] yRangeValues) : base(context)
        {
            xSegmentCount = xSegments;
            ySegmentCount = ySegments;
            ValidateRanges(xRangeValues, GetXSegmentCount());
            xRanges = xRangeValues;
            ValidateRanges(yRangeValues, GetYSegmentCount());
            yRanges = yRangeValues;
        }

        /// <summary>
        /// Requires the array length to be a multiple of count, then checks that each of the first
        /// count pairs (index*2, index*2+1) has start &lt;= end. For example, count 2 with
        /// {0,1,2,3} passes, but {0,1,3,2} throws on the second pair. A count of zero makes the
        /// modulo throw DivideByZeroException.
        /// </summary>
        private static void ValidateRanges(float[] ranges, int count)
        {
            if (ranges.Length % count != 0)
            {
                throw new ArgumentException(StringTable.Get(1247092348));
            }
            for (int index = 0; index < count; index++)
            {
                if (ranges[index * 2] > ranges[index * 2 + 1])
                {
                    throw new ArgumentException(StringTable.Get(1247092307));
                }
            }
        }

        /// <summary>
        /// Writes the subclass bin count, then the x ranges, then the y ranges, and only then the
        /// base body, so the emitted order is fixed.
        /// </summary>
        internal override void WriteBody(ElementWriter2 writer)
        {
            writer.WriteValue(StringTable.Get(1247092284), GetBinCount());
            writer.WriteValue(StringTable.Get(1247092256), this.GetXRanges());
            writer.WriteValue(StringTable.Get(1247092242), GetYRanges());
            base.WriteBody(writer);
        }

        internal float[] GetXRanges()
        {
            return xRanges;
        }

        internal float[] GetYRanges()
        {
            return yRanges;
        }

        internal int GetXSegmentCount()
        {
            return xSegmentCount;
        }

        internal int GetYSegmentCount()
        {
            return ySegmentCount;
        }
    }

    /// <summary>
    /// A subclass chooses the vertical span and how the shape moves up or down, and this base
    /// handles the horizontal search against the obstacle rectangles collected at construction.
    /// </summary>
    internal abstract class FloatingShapeLayout
    {
        private EditContext node;
        private Rectangle bounds;
        private IEnumerable<Rectangle> obstacles;
        private Interval horizontalSpan;
        private Interval verticalSpan;

        protected FloatingShapeLayout(EditContext node, Rectangle bounds)
        {
            SetNode(node);
            this.SetBounds(bounds);
            // Other shapes for which IsWrapBlocked is true are left out, which includes null,
            // non-wrapping and overlap-allowed shapes as well as the node itself. Rectangles with
            // negative width or height are also skipped, so only real areas block placement.
            List<Rectangle> obstacleList = new List<Rectangle>();
            foreach (EditContext other in GetNode().GetFloatingShapes())
            {
                if (!this.IsWrapBlocked(other))
                {
                    Rectangle otherBounds = other.GetLocation().GetRectangle();
                    if (0 <= otherBounds.Width && 0 <= otherBounds.Height)
                    {
                        obstacleList.Add(otherBounds);
                    }
                }
            }
            this.SetObstacles(obstacleList);
        }

        /// <summary>
        /// Returns the location unchanged for negative sizes or zero height. Otherwise it repeats
        /// Step until a step reports done, then offsets the original location by the total x and y
        /// movement.
        /// </summary>
        internal static ShapeLocation AdjustShape(EditContext node, ShapeLocation location)
        {
            Rectangle shapeBounds = location.GetRectangle();
            if (shapeBounds.Width < 0 || shapeBounds.Height < 0)
            {
                return location;
            }
            if (shapeBounds.Height == 0)
            {
                return location;
            }
            // The layout is rebuilt on every call, so obstacles reflect the node's current
            // floating shapes.
            FloatingShapeLayout layout = Create(node, shapeBounds);
            Point position = location.GetPosition();
            bool done;
            do
            {
                position = layout.Step(position, out done);
            }
            while (!done);
            if (!position.Equals(location.GetPosition()))
            {
                return location.Offset(position.X - location.GetX(), position.Y - location.GetY());
            }
            return location;
        }

        /// <summary>
        /// Initialize runs after construction because it dispatches to the abstract span getters,
        /// which the subclass must be able to answer before Step uses the spans.
        /// </summary>
        private static FloatingShapeLayout Create(EditContext node, Rectangle bounds)
        {
            FloatingShapeLayout layout;
            if (node.GetOwner().GetFlow().IsHorizontal())
            {
                layout = new HorizontalLayout(node, bounds);
            }
            else
            {
                layout = new VerticalLayout(node, bounds);
            }
            layout.Initialize();
            return layout;
        }

        /// <summary>
        /// Each call tries one move in this order: jump right past the blocking interval, else jump
        /// left of it, else return x to the bounds origin and try the next row down, then the
        /// previous row up. If all of these fail, it finishes with the subclass fallback position.
        /// </summary>
        private Point Step(Point position, out bool done)
        {
            int top, left, candidate, nextY;
            Interval blocked = this.GetBlockedInterval(position);
            // A non-positive length means no obstacle intersects the shape at this position, so
            // the current position is final.
            bool overlaps = 0 < blocked.GetLength();
            done = !overlaps;
            if (done)
            {
                return position;
            }
            left = position.X;
            top = position.Y;
            // For example, a 50-wide shape at x=100 blocked by an obstacle spanning 120..200 gives
            // a candidate x of 200.
            candidate = blocked.GetEnd();
            if (this.CanPlaceAt(left, candidate))
            {
                left = candidate;
            }
            else
            {
                candidate = this.GetLeftCandidate(position, blocked.GetStart());
                if (FitsWithinBottom(candidate))
                {
                    left = candidate;
                }
                else
                {
                    left = GetBounds().X;
                    nextY = GetNextY(top);
                    if (IsYFree(top, nextY))
                    {
                        top = nextY;
                    }
                    else
                    {
                        nextY = GetPreviousY(top);
                        if (IsYFreeUpward(top, nextY))
                        {
                            top = nextY;
                        }
                        else
                        {
                            done = true;
                        }
                    }
                }
            }
            if (!done)
            {
                return new Point(left, top);
            }
            return GetFallbackPosition(position);
        }

        protected abstract Interval GetBlockSpan(BoxInfo p0);

        protected virtual Interval GetDefaultSpan(BoxInfo box)
        {
            return GetNode().GetSpan();
        }

        private void Initialize()
        {
            BoxInfo box = GetNode().GetContainer().GetBoxInfo();
            this.SetHorizontalSpan(GetDefaultSpan(box));
            this.SetVerticalSpan(GetBlockSpan(box));
        }

        protected abstract int GetNextY(int p0);

        protected abstract bool IsYFree(int p0, int p1);

        protected abstract int GetPreviousY(int p0);

        protected abstract bool IsYFreeUpward(int p0, int p1);

        /// <summary>
        /// Rejects any position left of the original bounds. Otherwise the shape's right edge, less
        /// the node's right wrap distance, must stay within the horizontal span end; for instance,
        /// 200+50-10=240 fits a span ending at 250.
        /// </summary>
        private bool CanPlaceAt(int left, int candidate)
        {
            if (left < GetBounds().X)
            {
                return false;
            }
            return candidate + GetWidth() - GetNode().GetWrapRight() <= GetHorizontalSpan().GetEnd();
        }

        /// <summary>
        /// Once the shape has moved right of its original x, the blocking start is measured again
        /// from the original column at the same y, so the left jump clears everything met from that
        /// column. For example, a start of 120 and a width of 50 give 70.
        /// </summary>
        private int GetLeftCandidate(Point position, int start)
        {
            if (GetBounds().X < position.X)
            {
                Point origin = new Point(GetBounds().X, position.Y);
                start = this.GetBlockedInterval(origin).GetStart();
            }
            return start - GetWidth();
        }

        protected abstract Point GetFallbackPosition(Point p0);

        /// <summary>
        /// The interval begins reversed, running from the rectangle's right edge to its left x, so
        /// with no intersecting obstacle its start lies past its end. Each intersecting obstacle
        /// pulls the start to the smallest obstacle left edge and pushes the end to the largest
        /// obstacle right edge. For example, an area at 100 with width 50 starts as (150,100), and
        /// one obstacle spanning 120..200 turns it into (120,200).
        /// </summary>
        private Interval GetBlockedInterval(Point position)
        {
            int start, end;
            Rectangle area = new Rectangle(position.X, position.Y, GetWidth(), GetHeight());
            start = area.Right;
            end = position.X;
            foreach (Rectangle obstacle in GetObstacles())
            {
                if (area.IntersectsWith(obstacle))
                {
                    start = Math.Min(start, obstacle.X);
                    end = Math.Max(end, obstacle.Right);
                }
            }
            return new Interval(start, end);
        }

        /// <summary>
        /// Accepts a left candidate only while the candidate plus the node's bottom wrap distance
        /// still reaches the horizontal span start.
        /// </summary>
        protected virtual bool FitsWithinBottom(int value)
        {
            return GetHorizontalSpan().GetStart() <= value + GetNode().GetWrapBottom();
        }

        /// <summary>
        /// A true result means the other shape is ignored as an obstacle.
        /// </summary>
        protected bool IsWrapBlocked(EditContext other)
        {
            if (other == null)
            {
                return true;
            }
            if (!other.IsWrapping())
            {
                return true;
            }
            return CanOverlap(GetNode(), other);
        }

        /// <summary>
        /// A shape always overlaps itself. When the first shape sits in a header or footer, the
        /// three-argument overload decides. When neither shape is in one, both must allow overlap.
        /// When only the second is in one, IsOutsideFlow is asked with the arguments swapped.
        /// </summary>
        private static bool CanOverlap(EditContext first, EditContext second)
        {
            if (first == second)
            {
                return true;
            }
            LayoutRow headerFooter = (LayoutRow)first.GetContainer().FindAncestor(DocumentPartKinds.HeaderFooter);
            if (headerFooter != null)
            {
                return CanOverlap(first, headerFooter, second);
            }
            if ((LayoutRow)second.GetContainer().FindAncestor(DocumentPartKinds.HeaderFooter) == null)
            {
                return first.GetShapeInfo().AllowOverlap() && second.GetShapeInfo().AllowOverlap();
            }
            return IsOutsideFlow(second, first);
        }

        /// <summary>
        /// Shapes in the same header or footer need mutual overlap permission, and a shape in a
        /// different header or footer is always ignored. A body shape is ignored only when
        /// IsOutsideFlow says so.
        /// </summary>
        private static bool CanOverlap(EditContext first, LayoutRow headerFooter, EditContext second)
        {
            LayoutRow otherHeaderFooter = (LayoutRow)second.GetContainer().FindAncestor(DocumentPartKinds.HeaderFooter);
            if (otherHeaderFooter == headerFooter)
            {
                return first.GetShapeInfo().AllowOverlap() && second.GetShapeInfo().AllowOverlap();
            }
            if (otherHeaderFooter != null)
            {
                return true;
            }
            return IsOutsideFlow(first, second);
        }

        /// <summary>
        /// The pair is treated as non-blocking if the first shape is not anchored, if the second
        /// allows overlap, or if the second is positioned relative to its paragraph.
        /// </summary>
        private static bool IsOutsideFlow(EditContext first, EditContext second)
        {
            return !first.IsAnchored() || second.GetShapeInfo().AllowOverlap() || IsParagraphRelative(second);
        }

        /// <summary>
        /// Shape type 25604 is excluded from the paragraph-relative case even when its vertical
        /// position is paragraph-relative.
        /// </summary>
        private static bool IsParagraphRelative(EditContext shape)
        {
            return shape.GetShapeType() != 25604 && shape.GetShapeInfo().GetRelativeVerticalPosition() == RelativeVerticalPosition.Paragraph;
        }

        protected RelativeVerticalPosition GetVerticalRelativePosition()
        {
            return GetNode().GetShapeInfo().GetRelativeVerticalPosition();
        }

        /// <summary>
        /// The vertical span is a reference value, and the subclass's GetBlockSpan may leave it
        /// null.
        /// </summary>
        protected bool HasVerticalSpan()
        {
            return GetVerticalSpan() != null;
        }

        protected EditContext GetNode()
        {
            return node;
        }

        private void SetNode(EditContext value)
        {
            node = value;
        }

        protected Rectangle GetBounds()
        {
            return bounds;
        }

        private void SetBounds(Rectangle value)
        {
            bounds = value;
        }

        protected int GetWidth()
        {
            return GetBounds().Width;
        }

        protected int GetHeight()
        {
            return GetBounds().Height;
        }

        protected IEnumerable<Rectangle> GetObstacles()
        {
            return obstacles;
        }

        private void SetObstacles(IEnumerable<Rectangle> value)
        {
            obstacles = value;
        }

        protected Interval GetHorizontalSpan()
        {
            return horizontalSpan;
        }

        private void SetHorizontalSpan(Interval value)
        {
            horizontalSpan = value;
        }

        protected Interval GetVerticalSpan()
        {
            return verticalSpan;
        }

        private void SetVerticalSpan(Interval value)
        {
            verticalSpan = value;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class BindingAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object[] args;

        /// <summary>
        /// Stores an empty array, so an attribute built this way never reports null arguments.
        /// </summary>
        public BindingAttribute(string name)
        {
            this.name = name;
            args = Array.Empty<object>();
        }

        /// <summary>
        /// Stores the array as given, so an explicit null argument is kept as null.
        /// </summary>
        public BindingAttribute(string name, params object[] args)
        {
            this.name = name;
            this.args = args;
        }

        public string GetBindingName()
        {
            return name;
        }

        public object[] GetBindingArgs()
        {
            return args;
        }
    }

    internal sealed class ScalarVector4Converter : ArrayMapper
    {
        internal ScalarVector4Converter(int index, NodeGroup group) : base(CodecKind2.Scalar, index, group)
        {
        }

        /// <summary>
        /// Copies the first element into all four components, so 0.5 becomes (0.5, 0.5, 0.5, 0.5).
        /// </summary>
        internal override Vector4 ToVector4(ArraySlice<float> values)
        {
            return new Vector4(values[0]);
        }
    }

    internal sealed class FormatRecord : BinaryRecordBase2
    {
        private OleFlagValue flags;
        private ImageColorMode mode;
        private ShapeKind3 kind;

        private FormatRecord()
        {
        }

        internal FormatRecord(BinaryReader reader)
        {
            // Fields are read as flags, then kind, then an optional mode, and WritePayload writes
            // them back in the same order.
            flags = (OleFlagValue)reader.ReadUInt16();
            kind = (ShapeKind3)reader.ReadUInt16();
            // When fewer than two bytes remain, mode keeps its default zero value. When they do
            // remain, only the low four bits are kept, so 0x0034 yields 4.
            if (StreamHelper2.HasRemaining(reader, 2))
            {
                mode = (ImageColorMode)(reader.ReadUInt16() & 15);
            }
        }

        /// <summary>
        /// Returns null both when the named stream is absent and when it is empty, so callers must
        /// handle a missing record.
        /// </summary>
        internal static FormatRecord FromDictionary(CompoundStorage storage)
        {
            if (!storage.ContainsKey(StringTable.Get(1247312029)))
            {
                return null;
            }
            MemoryStream stream = storage.GetStream(StringTable.Get(1247312029));
            if (stream.Length == 0L)
            {
                return null;
            }
            return new FormatRecord(new BinaryReader(stream));
        }

        internal static FormatRecord CreateDefault()
        {
            return new FormatRecord
            {
                flags = (OleFlagValue)4608,
                mode = (ImageColorMode)4,
                kind = ShapeKind3.Standard
            };
        }

        /// <summary>
        /// Combines two independent bits, so passing true and true gives flags 80 and passing false
        /// and false gives 0.
        /// </summary>
        internal static FormatRecord CreateFromFlags(bool flag64, bool flag16)
        {
            return new FormatRecord
            {
                flags = (OleFlagValue)((flag64 ? 64 : 0) | (flag16 ? 16 : 0)),
                mode = (ImageColorMode)1,
                kind = ShapeKind3.Standard
            };
        }

        /// <summary>
        /// Mode is always written, even when the source stream did not contain it.
        /// </summary>
        protected override void WritePayload(BinaryWriter writer)
        {
            writer.Write((ushort)(int)flags);
            writer.Write((ushort)kind);
            writer.Write((ushort)(int)mode);
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected override string GetRecordName()
        {
            return StringTable.Get(1247312029);
        }

        internal OleFlagValue GetFlags()
        {
            return flags;
        }

        internal void SetFlags(OleFlagValue value)
        {
            flags = value;
        }

        internal ImageColorMode GetMode()
        {
            return mode;
        }

        internal void SetMode(ImageColorMode value)
        {
            mode = value;
        }

        internal bool HasFlag64()
        {
            return (flags & (OleFlagValue)64) != (OleFlagValue)0;
        }

        internal void SetFlag64(bool value)
        {
            if (value)
            {
                flags |= (OleFlagValue)64;
                return;
            }
            // -65 is the bitwise complement of 64, so this clears only that bit and leaves every
            // other flag intact.
            flags &= (OleFlagValue)(-65);
        }
    }

    internal sealed partial class ResourceTable : IEnumerable<CustomXmlPartRef>, IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        /// <summary>
        /// Relationships ordered by id with case-sensitive keys; this index drives enumeration,
        /// counting and FindByTarget.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedStringList<CustomXmlPartRef> byId;

        /// <summary>
        /// Relationships keyed by MakeKey(type, target), used to find an existing relationship to
        /// the same target.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndexedList2<CustomXmlPartRef> byKey;

        public ResourceTable(string name)
        {
            this.name = name;
            InitializeCollections();
        }

        /// <summary>
        /// External targets are unescaped or resolved and then normalized, while internal targets
        /// are made relative to this table's name. An existing internal relationship with the same
        /// type and target returns its id, but an external one always receives a fresh id built
        /// from the key-index count plus one.
        /// </summary>
        public string RegisterReference(string type, string target, bool external)
        {
            if (external)
            {
                if (UrlHelper.IsEscapedUri(target))
                {
                    target = UrlHelper.Normalize(UrlHelper.UnescapeUri(target));
                }
                else if (UrlHelper.IsRelativeUri(target))
                {
                    target = UrlHelper.Normalize(UrlHelper.ResolveRelative(target));
                }
            }
            else
            {
                target = AssemblyModel.GetRelativePath(name, target);
            }
            CustomXmlPartRef existing = byKey[MakeKey(type, target)];
            if (existing != null && !external)
            {
                return existing.GetId();
            }
            string id = string.Format(StringTable.Get(1247108512), byKey.GetCount() + 1);
            this.AddRelationship(id, type, target, external);
            return id;
        }

        public void AddRelationship(string id, string type, string target, bool external)
        {
            // Internal targets are stored with forward slashes only, and external targets are kept
            // exactly as given.
            if (!external)
            {
                target = target.Replace('\\', '/');
            }
            CustomXmlPartRef relationship = new CustomXmlPartRef(id, type, target, external);
            this.Add(relationship);
        }

        /// <summary>
        /// Removes the entry from both indexes using the stored id, type and target, which keeps
        /// the two collections in step.
        /// </summary>
        public void RemoveRelationship(string id)
        {
            CustomXmlPartRef relationship = FindById(id);
            byId.Remove(relationship.GetId());
            byKey.Remove(MakeKey(relationship.GetTypeName(), relationship.GetTarget()));
        }

        /// <summary>
        /// Scans in id order and returns the first exact, case-sensitive string match, or null when
        /// none matches.
        /// </summary>
        public CustomXmlPartRef FindByTarget(string target)
        {
            foreach (KeyValuePair<string, CustomXmlPartRef> entry in byId)
            {
                if (entry.Value.GetTarget() == target)
                {
                    return entry.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// MemberwiseClone shares the name, after which fresh collections filled with cloned
        /// entries stop later edits to either table from reaching the other.
        /// </summary>
        internal ResourceTable Clone()
        {
            ResourceTable copy = (ResourceTable)MemberwiseClone();
            copy.InitializeCollections();
            foreach (CustomXmlPartRef relationship in byId.Values)
            {
                copy.Add(relationship.Clone());
            }
            return copy;
        }

        public IEnumerator<CustomXmlPartRef> GetEnumerator()
        {
            return byId.Values.GetEnumerator();
        }

        private void InitializeCollections()
        {
            byId = new SortedStringList<CustomXmlPartRef>(caseSensitiveDictionaryKeys: true);
            byKey = new IndexedList2<CustomXmlPartRef>();
        }

        /// <summary>
        /// The id index is written through its indexer, so a repeated id replaces the stored entry
        /// there.
        /// </summary>
        private void Add(CustomXmlPartRef relationship)
        {
            byId[relationship.GetId()] = relationship;
            byKey.Add(MakeKey(relationship.GetTypeName(), relationship.GetTarget()), relationship);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int GetCount()
        {
            return byId.Count;
        }

        public string GetName()
        {
            return name;
        }

        private static string MakeKey(string first, string second)
        {
            return string.Format(StringTable.Get(1247028110), first, second);
        }
    }

    internal sealed class PayloadBlob : BinaryPartBase
    {
        public readonly byte[] Payload;

        /// <summary>
        /// The incoming bytes are passed through ByteUtil.Copy before being stored, and each getter
        /// passes them through it again on every read.
        /// </summary>
        public PayloadBlob(PartContainer2 container, byte[] payload) : base(false, container)
        {
            Payload = ByteUtil.Copy(payload);
        }

        public byte[] GetPayload()
        {
            return ByteUtil.Copy(Payload);
        }

        public byte[] GetPayloadCopy()
        {
            return ByteUtil.Copy(Payload);
        }
    }

    internal abstract class RecordBase
    {
        /// <summary>
        /// The constructor is protected, so only derived record types can create instances.
        /// </summary>
        protected RecordBase()
        {
        }
    }
}
