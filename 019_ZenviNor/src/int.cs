/*
 * Groups several independent helpers used by the CAD and DWF code. These are a reader that parses
 * a comma-separated list of short values from an extended-ASCII whip token, a text builder
 * comparing the color channels of two colors, a plain record of cache fields, and a writer for
 * circle entity fields. The rest are a name-to-group index kept in both directions, a lazily
 * filled cursor over identified items filtered by a depth value, and a handler that rebuilds a
 * layout when the painted size changes. The classes share no fields with one another.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Whip attribute whose body is a declared count followed by a list of short values that ends at
/// the first byte that is not a comma.
/// </summary>
internal sealed class DwfWhipShortListAttribute : DwfWhipAttribute {
    private int declaredCount;
    private System.Collections.Generic.List<short> values;
    public int GetDeclaredCount() {
        return declaredCount;
    }

    private void SetDeclaredCount(int value) {
        declaredCount = value;
    }

    public System.Collections.Generic.List<short> GetValues() {
        return values;
    }

    private void SetValues(System.Collections.Generic.List<short> value) {
        values = value;
    }

    /// <summary>
    /// Only an extended-ASCII token is accepted; any other kind throws before anything is read. The
    /// declared count is stored but is not compared with the number of values actually read. Values
    /// are appended to any existing list, so a second read adds to the first one's values.
    /// </summary>
    internal override void ReadBody(WhipReader reader, IWhipDataReader data) {
        base.ReadBody(reader, data);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii) {
            throw new System.Exception(ResourceStrings2.GetString(-923368732));
        }
        SetDeclaredCount(data.ReadId());
        byte[] array = data.ReadBytes(1);
        char c = System.Convert.ToChar(array[0]);
        data.WriteBytes(array);
        // A ')' right after the count means an empty list: values is left as it was, which may be
        // null, and reading finishes at once.
        if (c == ')') {
            FinishRead(reader, data);
            return;
        }
        if (GetValues() == null) {
            SetValues(new System.Collections.Generic.List<short>());
        }
        do {
            // Each id is cut to 16 bits; in the default unchecked context a value outside the
            // short range wraps rather than throwing.
            GetValues().Add((short)data.ReadId());
            array = data.ReadBytes(1);
        }
        while (System.Convert.ToChar(array[0]) == ',');
        data.WriteBytes(array);
        FinishRead(reader, data);
    }

    /// <summary>
    /// Shared by both exit paths of ReadBody, so the attribute is marked materialized whether the
    /// list was empty or filled.
    /// </summary>
    private void FinishRead(WhipReader reader, IWhipDataReader data) {
        reader.WriteTo(data);
        base.IsMaterialized = true;
    }
}
/// <summary>
/// Builds a text that sets the red, green and blue channels of two colors side by side.
/// </summary>
internal sealed class PointPairDescriptor : IDescribed3 {
    private ArgbColor3 first;
    private ArgbColor3 second;
    public PointPairDescriptor(ArgbColor3 first, ArgbColor3 second) {
        this.first = first;
        this.second = second;
    }
    /// <summary>
    /// The same format text is applied to each channel pair, and each pair is preceded by its own
    /// label. The result is then wrapped in two outer prefix and suffix pairs.
    /// </summary>
    public string GetDescription() {
        string text = ResourceStrings2.GetString(-922783413);
        string text2 = ResourceStrings2.GetString(-922783436);
        text2 += string.Format(text, first.Red2(), second.Red2());
        text2 += ResourceStrings2.GetString(-922783483);
        text2 += string.Format(text, first.Green2(), second.Green2());
        text2 += ResourceStrings2.GetString(-922783467);
        text2 += string.Format(text, first.Blue2(), second.Blue2());
        string text3 = ResourceStrings2.GetString(-922783463) + text2 + ResourceStrings2.GetString(-922783009);
        return ResourceStrings2.GetString(-922783057) + text3 + ResourceStrings2.GetString(-922783131);
    }
}

/// <summary>
/// Plain holder of cache fields; apart from the alignment helpers and Reset, its members only read
/// or write the fields.
/// </summary>
internal sealed class CacheEntry2 {
    private byte[] payload;
    private PathGeometry2 header;
    private int rowIndex;
    private int columnIndex;
    private float offsetX;
    private float offsetY;
    private int flags;
    private int kind;
    private int level;
    private float scaleX;
    private float scaleY;
    private SessionCache style;
    public byte[] GetPayload() {
        return payload;
    }

    public void SetPayload(byte[] value) {
        payload = value;
    }

    public PathGeometry2 GetHeader() {
        return header;
    }

    public void SetHeader(PathGeometry2 value) {
        header = value;
    }

    public int GetRowIndex() {
        return rowIndex;
    }

    public void SetRowIndex(int value) {
        rowIndex = value;
    }

    public int GetColumnIndex() {
        return columnIndex;
    }

    public void SetColumnIndex(int value) {
        columnIndex = value;
    }

    public float GetOffsetX() {
        return offsetX;
    }

    public void SetOffsetX(float value) {
        offsetX = value;
    }

    public float GetOffsetY() {
        return offsetY;
    }

    public void SetOffsetY(float value) {
        offsetY = value;
    }

    public int GetFlags() {
        return flags;
    }

    public void SetFlags(int value) {
        flags = value;
    }

    public int GetKind() {
        return kind;
    }

    public void SetKind(int value) {
        kind = value;
    }

    public int GetLevel() {
        return level;
    }

    public void SetLevel(int value) {
        level = value;
    }

    public float GetScaleX() {
        return scaleX;
    }

    public void SetScaleX(float value) {
        scaleX = value;
    }

    public float GetScaleY() {
        return scaleY;
    }

    public void SetScaleY(float value) {
        scaleY = value;
    }

    public SessionCache GetStyle() {
        return style;
    }

    public void SetStyle(SessionCache value) {
        style = value;
    }

    /// <summary>
    /// The kind rounded up to a multiple of four, so a kind of 5 gives 8.
    /// </summary>
    public int GetAlignedKind() {
        return AlignTo4(GetKind());
    }

    public bool IsReady() {
        return false;
    }

    /// <summary>
    /// Adds 3, clears the low two bits by shifting right then left: 5 gives 8, 8 gives 8, 0 gives
    /// 0. The right shift is arithmetic, so -5 gives -4. A value within 3 of int.MaxValue wraps
    /// negative in an unchecked context.
    /// </summary>
    public static int AlignTo4(int value) {
        return value + 3 >> 2 << 2;
    }

    public static int Passthrough(int value) {
        return value;
    }

    /// <summary>
    /// Only flags, payload and header change; indices, offsets, scales, kind, level and style keep
    /// their values.
    /// </summary>
    public void Reset(int newFlags) {
        SetFlags(newFlags);
        SetPayload(null);
        SetHeader(null);
    }
}
/// <summary>
/// Writes circle entities by adding the circle fields after the fields common to all entities.
/// </summary>
internal class CadCircleHandler : EntityWriterBase2 {
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer) {
        base.WriteCommonFields(entity, writer);
        WriteCircle((CadCircle)entity, writer);
    }

    /// <summary>
    /// Fields are written in this order: the group-100 subclass marker, optional color number and
    /// line type, thickness, center as three coordinate groups, radius, and optional extrusion
    /// direction.
    /// </summary>
    protected internal void WriteCircle(CadCircle circle, CadFileWriter writer) {
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319506));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, circle.ColorNumber);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, circle.LineTypeText);
        // NaN marks a thickness that was never set, so its group is left out instead of written as
        // NaN.
        if (!double.IsNaN(circle.ThicknessValue)) {
            writer.WriteAttribute(CadEntityAttribute.Cad039, circle.ThicknessValue, false);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, circle.CenterPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad040, circle.Radius, false);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, circle.ExtrusionDirection);
    }
}

/// <summary>
/// Keeps two hashtables in step through Register: name to an int array of groups, and group to an
/// ArrayList of names.
/// </summary>
internal abstract class TwoWayGroupIndex {
    private System.Collections.Hashtable groupsByName;
    private System.Collections.Hashtable namesByGroup;
    public TwoWayGroupIndex() {
        groupsByName = new System.Collections.Hashtable();
        namesByGroup = new System.Collections.Hashtable();
    }

    /// <summary>
    /// An unknown name gives group 0. A name registered with an empty array throws
    /// IndexOutOfRangeException here.
    /// </summary>
    public virtual int GetFirstGroup(string name) {
        return (!groupsByName.ContainsKey(name)) ? 0 : ((int[])groupsByName[name])[0];
    }

    public virtual int[] GetGroups(string name) {
        // An unknown name gives a one-element array holding 0, matching GetFirstGroup. A known
        // name returns the stored array itself, so changes made by the caller show in the index.
        return (!groupsByName.ContainsKey(name)) ? new int[1] : ((int[])groupsByName[name]);
    }

    /// <summary>
    /// An unknown group gives the same fixed resource text that GetNames returns for it.
    /// </summary>
    public virtual string GetFirstName(int group) {
        return (!namesByGroup.ContainsKey(group)) ? ResourceStrings2.GetString(-923455290) : ((string)((System.Collections.ArrayList)namesByGroup[group])[0]);
    }

    public virtual string[] GetNames(int group) {
        return (!namesByGroup.ContainsKey(group)) ? new string[1] { ResourceStrings2.GetString(-923455290) } : ((string[])((System.Collections.ArrayList)namesByGroup[group]).ToArray(typeof(string)));
    }

    /// <summary>
    /// Registering a name again replaces its array in the first table, but the second table keeps
    /// the name under its earlier groups. A group listed twice in the array adds the name twice to
    /// that group's list.
    /// </summary>
    internal void Register(string name, int[] groups) {
        groupsByName[name] = groups;
        foreach (int key in groups) {
            if (!namesByGroup.ContainsKey(key)) {
                namesByGroup.Add(key, new System.Collections.ArrayList());
            }
            ((System.Collections.ArrayList)namesByGroup[key]).Add(name);
        }
    }

    /// <summary>
    /// Only groups named in some Register call appear, in Hashtable enumeration order rather than
    /// insertion order.
    /// </summary>
    internal int[] GetGroupIds() {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        foreach (int key in namesByGroup.Keys) {
            arrayList.Add(key);
        }
        return (int[])arrayList.ToArray(typeof(int));
    }
}
/// <summary>
/// Lazily filled list of items read from a document source, with a cursor that lands only on
/// entries whose flags equal depth. While currentIndex is -1 the list has not been filled, and most
/// readers call Fill first.
/// </summary>
internal class EntryList3 : IItemSet, ICounterState {
    protected IDocumentSource source;
    protected System.Collections.IList entries;
    protected System.Collections.IDictionary overrides;
    protected OrderedHashtable excludedKeys;
    protected int depth;
    protected bool useDepthFilter;
    protected int savedIndex;
    protected int currentIndex = -1;
    public EntryList3() {
        depth = 0;
        entries = new System.Collections.ArrayList(500);
    }

    public EntryList3(IDocumentSource source)
        : this() {
        this.source = source;
    }

    public EntryList3(IDocumentSource source, int depth)
        : this(source) {
        this.depth = depth;
    }

    /// <summary>
    /// Offset 1 is the current entry, and each further step moves to the next entry with matching
    /// flags. With the cursor at 4 and offset 3, i becomes SkipForward(5), then SkipForward of that
    /// plus one. Offset 0 gives null and negative offsets search backward.
    /// </summary>
    public virtual IIdentityProperties GetItemAt(int offset) {
        if (currentIndex == -1) {
            Fill();
        }
        if (offset == 0) {
            return null;
        }
        if (offset < 0) {
            return GetEntryBackward(-offset);
        }
        // This early check counts raw positions, so it can return the end marker only when even
        // unskipped stepping would pass the end; skipping can still run off the end, which the
        // later check handles.
        if (currentIndex + offset - 1 >= entries.Count) {
            return ParseSentinels.EndOfInput;
        }
        int i = currentIndex;
        int step = 1;
        while (step < offset) {
            i = SkipForward(i + 1);
            step++;
        }
        if (i >= entries.Count) {
            return ParseSentinels.EndOfInput;
        }
        return (IIdentityProperties)entries[i];
    }

    public virtual IIdentityProperties GetItemBefore(int index) {
        return (IIdentityProperties)entries[index];
    }

    public virtual IDocumentSource GetStatistics() {
        return source;
    }

    /// <summary>
    /// Also puts the list back into the unfilled state, so the next read refills from the new
    /// source. Overrides, excluded keys and the depth filter setting are kept.
    /// </summary>
    public virtual void SetSource(IDocumentSource source) {
        this.source = source;
        entries.Clear();
        currentIndex = -1;
        depth = 0;
    }

    public virtual string GetLabel() {
        return GetStatistics().GetSourceName();
    }

    /// <summary>
    /// Concatenates entry names from first to last by raw position with no separator. The last
    /// position is clamped to the list; a first position past the end yields empty text.
    /// </summary>
    public virtual string GetRangeLabel(int first, int last) {
        if (first < 0 || last < 0) {
            return string.Empty;
        }
        if (currentIndex == -1) {
            Fill();
        }
        if (last >= entries.Count) {
            last = entries.Count - 1;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = first; i <= last; i++) {
            IIdentityProperties item = (IIdentityProperties)entries[i];
            stringBuilder.Append(item.GetName());
        }
        return stringBuilder.ToString();
    }

    public virtual string GetRangeLabel(IIdentityProperties first, IIdentityProperties last) {
        if (first == null || last == null) {
            return string.Empty;
        }
        return GetRangeLabel(first.GetIndex(), last.GetIndex());
    }

    /// <summary>
    /// Steps the cursor to the next entry with matching flags. If called before any fill, it moves
    /// currentIndex from -1 to 0, after which the lazy checks no longer call Fill.
    /// </summary>
    public virtual void Reset() {
        if (currentIndex < entries.Count) {
            currentIndex++;
            currentIndex = SkipForward(currentIndex);
        }
    }

    /// <summary>
    /// Offset 0, or a backward offset past the first match, makes GetItemAt return null, and GetId
    /// then throws NullReferenceException.
    /// </summary>
    public virtual int Advance(int offset) {
        return GetItemAt(offset).GetId();
    }

    /// <summary>
    /// Saves the cursor so the parameterless SetPosition can return to it.
    /// </summary>
    public virtual int GetPosition() {
        if (currentIndex == -1) {
            Fill();
        }
        savedIndex = GetLength();
        return savedIndex;
    }

    /// <summary>
    /// Returns the cursor position; the entry count comes from GetIndex instead.
    /// </summary>
    public virtual int GetLength() {
        return currentIndex;
    }

    public virtual void SetPosition(int index) {
        MoveTo(index);
    }

    public virtual void SetPosition() {
        MoveTo(savedIndex);
    }

    public virtual void Reset5() {
        currentIndex = 0;
        savedIndex = 0;
    }

    public virtual void SetLimit(int limit) {
    }

    /// <summary>
    /// Sets the cursor without range checking or skipping to an entry with matching flags.
    /// </summary>
    public virtual void MoveTo(int index) {
        currentIndex = index;
    }

    public virtual int GetIndex() {
        return entries.Count;
    }

    /// <summary>
    /// Reads items until the source returns null or an item whose id is -1. Override flags are
    /// applied first, so the exclusion and depth checks see the overridden flags. Kept items get
    /// their list position as index. The cursor then lands on the first match: with flags 1, 0, 0
    /// and depth 0 it becomes 1.
    /// </summary>
    protected virtual void Fill() {
        int count = 0;
        IIdentityProperties item = source.GetDocument();
        while (item != null && item.GetId() != -1) {
            bool skip = false;
            if (overrides != null) {
                object obj = overrides[item.GetId()];
                if (obj != null) {
                    item.SetFlags((int)obj);
                }
            }
            if (excludedKeys != null && excludedKeys.Contains(item.GetId().ToString())) {
                skip = true;
            }
            else if (useDepthFilter && item.GetFlags() != depth) {
                skip = true;
            }
            if (!skip) {
                item.SetIndex(count);
                entries.Add(item);
                count++;
            }
            item = source.GetDocument();
        }
        currentIndex = 0;
        currentIndex = SkipForward(currentIndex);
    }

    /// <summary>
    /// Returns entries.Count when no later entry has flags equal to depth.
    /// </summary>
    protected virtual int SkipForward(int index) {
        int num = entries.Count;
        int result = index;
        while (result < num && ((IIdentityProperties)entries[result]).GetFlags() != depth) {
            result++;
        }
        return result;
    }

    /// <summary>
    /// Returns -1 when no earlier entry has flags equal to depth.
    /// </summary>
    protected virtual int SkipBackward(int index) {
        int result = index;
        while (result >= 0 && ((IIdentityProperties)entries[result]).GetFlags() != depth) {
            result--;
        }
        return result;
    }

    /// <summary>
    /// Overrides take effect only when Fill next runs; entries already loaded keep their flags.
    /// </summary>
    public virtual void SetOverride(int key, int flags) {
        if (overrides == null) {
            overrides = new System.Collections.Hashtable();
        }
        overrides[key] = flags;
    }

    /// <summary>
    /// Keys are stored as strings because Fill looks them up by the string form of each id.
    /// </summary>
    public virtual void ExcludeKey(int key) {
        if (excludedKeys == null) {
            excludedKeys = new OrderedHashtable();
        }
        excludedKeys.Add(key.ToString(), key);
    }

    public virtual void SetFilterByDepth(bool value) {
        useDepthFilter = value;
    }

    public virtual System.Collections.IList GetEntries() {
        if (currentIndex == -1) {
            Fill();
        }
        return entries;
    }

    public virtual System.Collections.IList GetEntries(int first, int last) {
        return GetEntries(first, last, (BitSet2)null);
    }

    /// <summary>
    /// Positions are clamped to the list: with 10 entries, first -3 and last 100 scan 0 to 9. A
    /// filter keeps only entries whose id bit is set. An empty result is returned as null rather
    /// than an empty list.
    /// </summary>
    public virtual System.Collections.IList GetEntries(int first, int last, BitSet2 filter) {
        if (currentIndex == -1) {
            Fill();
        }
        if (last >= entries.Count) {
            last = entries.Count - 1;
        }
        if (first < 0) {
            first = 0;
        }
        if (first > last) {
            return null;
        }
        System.Collections.IList iList = new System.Collections.ArrayList();
        for (int i = first; i <= last; i++) {
            IIdentityProperties item = (IIdentityProperties)entries[i];
            if (filter == null || filter.Get(item.GetId())) {
                iList.Add(item);
            }
        }
        if (iList.Count == 0) {
            iList = null;
        }
        return iList;
    }

    public virtual System.Collections.IList GetEntries(int first, int last, System.Collections.IList ids) {
        return GetEntries(first, last, new BitSet2(ids));
    }

    public virtual System.Collections.IList GetEntries(int first, int last, int id) {
        return GetEntries(first, last, BitSet2.Of(id));
    }

    /// <summary>
    /// Moves back offset times, each time to the previous entry with matching flags. The
    /// raw-position check comes first, and a search that runs past the start also gives null.
    /// </summary>
    protected virtual IIdentityProperties GetEntryBackward(int offset) {
        if (currentIndex == -1) {
            Fill();
        }
        if (offset == 0) {
            return null;
        }
        if (currentIndex - offset < 0) {
            return null;
        }
        int num = currentIndex;
        int i = 1;
        while (i <= offset) {
            num = SkipBackward(num - 1);
            i++;
        }
        if (num < 0) {
            return null;
        }
        return (IIdentityProperties)entries[num];
    }

    public override string ToString() {
        if (currentIndex == -1) {
            Fill();
        }
        return GetRangeLabel(0, entries.Count - 1);
    }
}
/// <summary>
/// Resolve ignores the settings and bounds, passes the stored tolerance, image and color to
/// ShapeCodecBase.Apply, and returns the same tolerance object.
/// </summary>
internal sealed class RegionResolver : ShapeCodecBase {
    private CadRasterImage2 image;
    private ToleranceValue tolerance;
    private ArgbColor3 color;
    public RegionResolver(CadRasterImage2 image, ToleranceValue tolerance, ArgbColor3 color) {
        this.image = image;
        this.tolerance = tolerance;
        this.color = color;
    }

    public override ToleranceValue Resolve(RenderSettings2 settings, ZenviNor.Rectangle bounds) {
        ShapeCodecBase.Apply(tolerance, image, color);
        return tolerance;
    }
}
/// <summary>
/// Sorts ascending by PrimaryKey, then by SecondaryKey. It uses only comparisons, so (1,5) against
/// (1,3) gives 1 and equal pairs give 0.
/// </summary>
internal sealed class SortItemComparer : System.Collections.Generic.IComparer<VisitableNode> {
    public int Compare(VisitableNode x, VisitableNode y) {
        if (x.PrimaryKey >= y.PrimaryKey) {
            if (x.PrimaryKey <= y.PrimaryKey) {
                if (x.SecondaryKey >= y.SecondaryKey) {
                    if (x.SecondaryKey <= y.SecondaryKey) {
                        return 0;
                    }
                    return 1;
                }
                return -1;
            }
            return 1;
        }
        return -1;
    }
}
/// <summary>
/// Starts with a layout sized from a named paper size. Each Paint queues one committed
/// AttributeBuilder in itemCache, adding layout details only when the painted size changes.
/// </summary>
internal sealed class ActionHandler2 : DocumentTableBase {
    private FloatPoint lastSize;
    private GridLayout renderTarget;
    private int lastPrecision;
    private bool firstPaint;
    public ActionHandler2(IRenderContext context)
        : base(context) {
        // Forces the first Paint to rebuild the layout and record style and visibility even when
        // its size equals the paper size.
        firstPaint = true;
        ScaledItem paper = PaperSizeRegistry.FindPaperSize(ResourceStrings2.GetString(-923294195), 0);
        float width = paper.GetAlpha();
        float height = paper.GetHeight();
        lastSize = new FloatPoint(width, height);
        CreateLayout((int)paper.GetAlpha(), (int)paper.GetHeight());
    }
    /// <summary>
    /// A builder is queued on every call, with priority 0, even if neither size nor precision
    /// changed.
    /// </summary>
    public void Paint(ToleranceValue value) {
        AttributeBuilder builder = new AttributeBuilder();
        if (!lastSize.Equals(value.GetUnit()) || firstPaint) {
            FloatPoint size = value.GetUnit();
            int width = (int)size.GetX();
            FloatPoint size2 = value.GetUnit();
            CreateLayout(width, (int)size2.GetY());
            builder.SetStyleIndex(renderTarget.GetEffect().GetIndex());
            if (renderTarget.GetEffect().IsVisible()) {
                builder.SetVisibility(1);
            }
            else {
                builder.SetVisibility(0);
            }
            lastSize = value.GetUnit();
            if (firstPaint) {
                firstPaint = false;
            }
        }
        // lastPrecision starts at 0, so a first paint with precision 0 writes no precision.
        if (lastPrecision != value.GetPrecision()) {
            builder.SetPrecision(value.GetPrecision());
            lastPrecision = value.GetPrecision();
        }
        builder.SetPriority(0f);
        builder.IsCommitted = true;
        itemCache.Add(builder);
    }

    /// <summary>
    /// Float sizes are cut to int before the call, so a width of 210.9 picks the marker for 210.
    /// The marker is chosen from the width-to-height ratio.
    /// </summary>
    private void CreateLayout(int width, int height) {
        CadStyleRecord style = MarkerCatalog.FindMarkerByRatio(width, height);
        renderTarget = new GridLayout(style);
    }

    public FloatPoint GetLastSize() {
        return lastSize;
    }

    public GridLayout GetRenderTarget() {
        return renderTarget;
    }
}
