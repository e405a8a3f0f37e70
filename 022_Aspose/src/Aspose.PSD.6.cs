/// <summary>
/// Provides independent internal building blocks for image handling: a text layer base with
/// defaults for text updates and layer name padding, a polygon fill, a byte-counting stream wrapper
/// with an optional read cap, an integer-to-string table filled from octal codes, convolution
/// kernels, record containers, bases for vector path editing and JPEG entropy coding, a solid
/// brush, a fill layer resource factory and a raster image wrapper. None of these types calls
/// another defined alongside it, and they share no state, though several take exception messages or
/// table keys from StringTable.DecodeString. Most state is plain fields behind Get/Set pairs. In
/// LimitedStream and RasterImageWrapper, a flag decides whether the wrapped stream or image is
/// closed along with the wrapper. TextLayerBase, VectorPathEditorBase and JpegCodecBase leave their
/// core work to subclasses through abstract members.
/// </summary>
internal abstract class TextLayerBase : ITextLayer {
    private PsdLayerDocument owner;
    private Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
    /// <summary>
    /// Set by the constructor scan and left null when the layer has no such resource, in which case
    /// SetLayerName does nothing.
    /// </summary>
    private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LuniResource luniResource;
    public TextLayerBase(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, PsdLayerDocument owner) {
        this.layer = layer;
        this.owner = owner;
        // Every resource is visited and each match overwrites the field, so if a layer holds
        // several LuniResource entries the last one is kept.
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in layer.Resources) {
            if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LuniResource) {
                luniResource = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LuniResource)resource;
            }
        }
    }

    /// <summary>
    /// Strips at most one trailing NUL from InnerText, so "Hi\0" gives "Hi" and "Hi\0\0" gives
    /// "Hi\0"; the length check lets an empty InnerText pass through unchanged.
    /// </summary>
    public virtual string Text {
        get {
            string text = InnerText;
            if (text.Length > 0 && text[text.Length - 1].Equals('\0')) {
                text = text.Substring(0, text.Length - 1);
            }
            return text;
        }
    }

    public PsdLayerDocument GetOwner() {
        return owner;
    }

    public void SetOwner(PsdLayerDocument value) {
        owner = value;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.Layer GetLayer() {
        return layer;
    }

    public void SetLayer(Aspose.PSD.FileFormats.Psd.Layers.Layer value) {
        layer = value;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LuniResource GetLuniResource() {
        return luniResource;
    }

    /// <summary>
    /// Replaces the resource that SetLayerName writes to; setting null turns renaming into a no-op.
    /// </summary>
    public void SetLuniResource(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LuniResource value) {
        luniResource = value;
    }

    /// <summary>
    /// Each shorter UpdateText overload ends in the abstract four-argument one, filling gaps with
    /// Point(-1, -1) for the position, Font.Size for the size and TextColor for the color, all read
    /// at the moment of the call.
    /// </summary>
    public void UpdateText(string text) {
        UpdateText(text, new Aspose.PSD.Point(-1, -1), Font.Size, TextColor);
    }

    public void UpdateText(string text, float fontSize) {
        UpdateText(text, new Aspose.PSD.Point(-1, -1), fontSize, TextColor);
    }

    public void UpdateText(string text, Aspose.PSD.Color color) {
        UpdateText(text, new Aspose.PSD.Point(-1, -1), Font.Size, color);
    }

    public void UpdateText(string text, float fontSize, Aspose.PSD.Color color) {
        UpdateText(text, new Aspose.PSD.Point(-1, -1), fontSize, color);
    }

    /// <summary>
    /// Overloads that take a position pass it through unchanged and default only the size or the
    /// color.
    /// </summary>
    public void UpdateText(string text, Aspose.PSD.Point position, float fontSize) {
        UpdateText(text, position, fontSize, TextColor);
    }

    public void UpdateText(string text, Aspose.PSD.Point position, Aspose.PSD.Color color) {
        UpdateText(text, position, Font.Size, color);
    }

    public void UpdateText(string text, Aspose.PSD.Point position) {
        UpdateText(text, position, Font.Size, TextColor);
    }

    /// <summary>
    /// Pads an odd-length name with one '\0' so the stored name always has an even length: "abc"
    /// becomes "abc\0" while "ab" is stored as is. The value must not be null when a resource is
    /// present, since its Length is read.
    /// </summary>
    protected void SetLayerName(string value) {
        if (GetLuniResource() != null) {
            string name = value;
            if (name.Length % 2 == 1) {
                name = name + "\0";
            }
            GetLuniResource().Name = name;
        }
    }

    public abstract Aspose.PSD.Font Font {
        get;
    }

    public abstract Aspose.PSD.Color TextColor {
        get;
    }

    public abstract string InnerText {
        get;
    }

    public abstract void SetInnerText(string text);

    internal abstract Aspose.PSD.StringFormat GetStringFormat();

    /// <summary>
    /// Every convenience overload funnels here, so an implementation receives Point(-1, -1)
    /// whenever the caller gave no position.
    /// </summary>
    public abstract void UpdateText(string text, Aspose.PSD.Point position, float fontSize, Aspose.PSD.Color color);
}

/// <summary>
/// Fills a single polygon described by a point array and a fill rule; equality and hashing take
/// both fields into account together with the base class part.
/// </summary>
internal sealed class PolygonFill : BrushItem {
    private Aspose.PSD.PointF[] points;
    private Aspose.PSD.FillMode fillMode;

    public PolygonFill() {
    }

    public Aspose.PSD.PointF[] GetPoints() {
        return points;
    }

    public void SetPoints(Aspose.PSD.PointF[] value) {
        points = value;
    }

    public Aspose.PSD.FillMode GetFillMode() {
        return fillMode;
    }

    public void SetFillMode(Aspose.PSD.FillMode value) {
        fillMode = value;
    }

    protected override void DrawPolygon(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush) {
        // The library FillMode is cast straight to the GDI+ FillMode, so the two enums must share
        // numeric values; the points are converted to GDI points on every draw.
        graphics.FillPolygon(brush, Aspose.PSD.Extensions.PointExtensions.ToGdiPoints(points), (System.Drawing.Drawing2D.FillMode)fillMode);
    }

    protected bool IsEqualTo(PolygonFill other) {
        // All three tests must hold: zmk on the other object, an element-by-element comparison of
        // the point arrays through ArrayHelper.ArraysEqual, and equal fill modes.
        return zmk(other) && ArrayHelper.ArraysEqual<Aspose.PSD.PointF>(points, other.points) && fillMode == other.fillMode;
    }

    public override bool Equals(object obj) {
        if (object.ReferenceEquals(null, obj)) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        // Exact runtime type comparison, so a PolygonFill never equals an object of a different
        // BrushItem type.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsEqualTo((PolygonFill)obj);
    }

    public override int GetHashCode() {
        // Starting from the base hash, each field is folded in as hash * 397 ^ value, first the
        // point array hash and then the fill mode's numeric value.
        int hash = base.GetHashCode();
        hash = hash * 397 ^ ArrayHelper.GetArrayHashCode(points);
        hash = hash * 397 ^ (int)fillMode;
        return hash;
    }
}

/// <summary>
/// Forward-only stream wrapper that passes every byte read or written through a Crc32 object and
/// uses that object's byte count as the position. Reads can be capped at a fixed limit, with -99
/// kept as the marker for no limit.
/// </summary>
internal sealed class LimitedStream : System.IO.Stream, System.IDisposable {
    private System.IO.Stream stream;
    private Crc32 crc;
    private bool leaveOpen;
    /// <summary>
    /// -99 means unlimited; the constructors that take a limit reject negative values, so a real
    /// limit cannot collide with the marker.
    /// </summary>
    private long limit = -99L;

    private LimitedStream(bool leaveOpen, long limit, System.IO.Stream stream) {
        this.stream = stream;
        crc = new Crc32();
        this.limit = limit;
        this.leaveOpen = leaveOpen;
    }

    /// <summary>
    /// Without a limit, reads go on until the inner stream ends, and Close leaves the inner stream
    /// open.
    /// </summary>
    public LimitedStream(System.IO.Stream stream) : this(true, -99L, stream) {
    }

    public LimitedStream(System.IO.Stream stream, bool leaveOpen) : this(leaveOpen, -99L, stream) {
    }

    /// <summary>
    /// A limit of zero is accepted and makes every Read return 0 at once.
    /// </summary>
    public LimitedStream(System.IO.Stream stream, long limit) : this(true, limit, stream) {
        if (limit < 0L) {
            throw new System.ArgumentException(StringTable.DecodeString(2109575233));
        }
    }

    public LimitedStream(System.IO.Stream stream, long limit, bool leaveOpen) : this(leaveOpen, limit, stream) {
        if (limit < 0L) {
            throw new System.ArgumentException(StringTable.DecodeString(2109575233));
        }
    }

    /// <summary>
    /// Counts bytes from both Read and Write, since both feed the same Crc32 object.
    /// </summary>
    public long GetBytesCount() {
        return crc.ByteCount();
    }

    /// <summary>
    /// Returns crc.Value() taken over every byte read or written so far.
    /// </summary>
    public int GetPartialCount() {
        return crc.Value();
    }

    public bool GetLeaveOpen() {
        return leaveOpen;
    }

    public void SetLeaveOpen(bool value) {
        leaveOpen = value;
    }

    /// <summary>
    /// With a limit, the request is clipped to what remains. For example, with limit 10, 7 bytes
    /// already read and count 8, toRead is 3, and the next call returns 0 without touching the
    /// inner stream.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count) {
        int toRead = count;
        long remaining;
        if (limit != -99L) {
            if (crc.ByteCount() >= limit) {
                return 0;
            }
            remaining = limit - crc.ByteCount();
            if (remaining < count) {
                toRead = (int)remaining;
            }
        }
        int read = stream.Read(buffer, offset, toRead);
        // Only the bytes actually delivered are counted, so short reads from the inner stream keep
        // Position exact.
        if (read > 0) {
            crc.Update(buffer, offset, read);
        }
        return read;
    }

    /// <summary>
    /// Writes ignore the limit; they are counted and then forwarded unchanged.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count) {
        if (count > 0) {
            crc.Update(buffer, offset, count);
        }
        stream.Write(buffer, offset, count);
    }

    public override bool CanRead {
        get {
            return stream.CanRead;
        }
    }

    /// <summary>
    /// Position comes from the counted bytes, so the wrapper offers no seeking; Seek, SetLength and
    /// the Position setter all throw NotSupportedException.
    /// </summary>
    public override bool CanSeek {
        get {
            return false;
        }
    }

    public override bool CanWrite {
        get {
            return stream.CanWrite;
        }
    }

    public override void Flush() {
        stream.Flush();
    }

    /// <summary>
    /// With a limit, Length reports the limit even when the inner stream holds fewer bytes; without
    /// one, Length is taken from the inner stream.
    /// </summary>
    public override long Length {
        get {
            if (limit == -99L) {
                return stream.Length;
            }
            return limit;
        }
    }

    public override long Position {
        get {
            return crc.ByteCount();
        }
        set {
            throw new System.NotSupportedException();
        }
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value) {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Because the class lists IDisposable again, a using block maps to this method, while a call
    /// through a Stream-typed reference goes to Stream.Dispose instead.
    /// </summary>
    public new void Dispose() {
        Close();
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The inner stream is closed only when leaveOpen is false; the constructors without that flag
    /// pass true, so by default the caller keeps ownership of the inner stream.
    /// </summary>
    public override void Close() {
        base.Close();
        if (!leaveOpen) {
            stream.Close();
        }
    }
}

/// <summary>
/// Dictionary from integer codes to strings whose own indexer returns null for an absent code
/// instead of throwing KeyNotFoundException.
/// </summary>
internal sealed class CodeStringMap : System.Collections.Generic.Dictionary<int, string> {
    public CodeStringMap() {}

    /// <summary>
    /// Assigns through the base indexer, so a repeated code replaces the earlier value rather than
    /// throwing as Dictionary.Add would.
    /// </summary>
    public void AddEntry(int code, string value) {
        base[code] = value;
    }

    /// <summary>
    /// Hides the base indexer rather than overriding it, so lookups made through a
    /// Dictionary&lt;int, string&gt; reference still throw for missing keys.
    /// </summary>
    public new string this[int code] {
        get {
            if (!ContainsKey(code)) {
                return null;
            }
            return base[code];
        }
        set {
            base[code] = value;
        }
    }

    /// <summary>
    /// Fills the table from pairs of strings, the first of each pair being an octal code. Entries
    /// are added in order, so a later pair with the same code replaces an earlier one.
    /// </summary>
    public void PopulateEntries() {
        AddOctalEntry(StringTable.DecodeString(2109591857), StringTable.DecodeString(2109493917));
        AddOctalEntry(StringTable.DecodeString(2109591871), StringTable.DecodeString(2109495079));
        AddOctalEntry(StringTable.DecodeString(2109591845), StringTable.DecodeString(2109489834));
        AddOctalEntry(StringTable.DecodeString(2109591891), StringTable.DecodeString(2109492864));
        AddOctalEntry(StringTable.DecodeString(2109591897), StringTable.DecodeString(2109498448));
        AddOctalEntry(StringTable.DecodeString(2109591879), StringTable.DecodeString(2109493893));
        AddOctalEntry(StringTable.DecodeString(2109591885), StringTable.DecodeString(2109492837));
        AddOctalEntry(StringTable.DecodeString(2109591931), StringTable.DecodeString(2109501865));
        AddOctalEntry(StringTable.DecodeString(2109591905), StringTable.DecodeString(2109492608));
        AddOctalEntry(StringTable.DecodeString(2109591919), StringTable.DecodeString(2109501799));
        AddOctalEntry(StringTable.DecodeString(2109591701), StringTable.DecodeString(2109489954));
        AddOctalEntry(StringTable.DecodeString(2109591683), StringTable.DecodeString(2109490159));
        AddOctalEntry(StringTable.DecodeString(2109591689), StringTable.DecodeString(2109492257));
        AddOctalEntry(StringTable.DecodeString(2109591735), StringTable.DecodeString(2109495106));
        AddOctalEntry(StringTable.DecodeString(2109591741), StringTable.DecodeString(2109490002));
        AddOctalEntry(StringTable.DecodeString(2109591723), StringTable.DecodeString(2109504217));
        AddOctalEntry(StringTable.DecodeString(2109591761), StringTable.DecodeString(2109493901));
        AddOctalEntry(StringTable.DecodeString(2109591775), StringTable.DecodeString(2109495160));
        AddOctalEntry(StringTable.DecodeString(2109591749), StringTable.DecodeString(2109495119));
        AddOctalEntry(StringTable.DecodeString(2109591795), StringTable.DecodeString(2109493941));
        AddOctalEntry(StringTable.DecodeString(2109591801), StringTable.DecodeString(2109490065));
        AddOctalEntry(StringTable.DecodeString(2109591783), StringTable.DecodeString(2109489200));
        AddOctalEntry(StringTable.DecodeString(2109591789), StringTable.DecodeString(2109501857));
        AddOctalEntry(StringTable.DecodeString(2109591579), StringTable.DecodeString(2109493949));
        AddOctalEntry(StringTable.DecodeString(2109591553), StringTable.DecodeString(2109490166));
        AddOctalEntry(StringTable.DecodeString(2109591567), StringTable.DecodeString(2109489813));
        AddOctalEntry(StringTable.DecodeString(2109591605), StringTable.DecodeString(2109501517));
        AddOctalEntry(StringTable.DecodeString(2109591587), StringTable.DecodeString(2109493925));
        AddOctalEntry(StringTable.DecodeString(2109591593), StringTable.DecodeString(2109489797));
        AddOctalEntry(StringTable.DecodeString(2109591639), StringTable.DecodeString(2109493933));
        AddOctalEntry(StringTable.DecodeString(2109591645), StringTable.DecodeString(2109493821));
        AddOctalEntry(StringTable.DecodeString(2109591627), StringTable.DecodeString(2109495184));
        AddOctalEntry(StringTable.DecodeString(2109591665), StringTable.DecodeString(2109494932));
        AddOctalEntry(StringTable.DecodeString(2109591679), StringTable.DecodeString(2109496360));
        AddOctalEntry(StringTable.DecodeString(2109591653), StringTable.DecodeString(2109493998));
        AddOctalEntry(StringTable.DecodeString(2109593491), StringTable.DecodeString(2109493680));
        AddOctalEntry(StringTable.DecodeString(2109593497), StringTable.DecodeString(2109496430));
        AddOctalEntry(StringTable.DecodeString(2109593479), StringTable.DecodeString(2109493908));
        AddOctalEntry(StringTable.DecodeString(2109593485), StringTable.DecodeString(2109489874));
        AddOctalEntry(StringTable.DecodeString(2109593531), StringTable.DecodeString(2109493963));
        AddOctalEntry(StringTable.DecodeString(2109593505), StringTable.DecodeString(2109493653));
        AddOctalEntry(StringTable.DecodeString(2109593519), StringTable.DecodeString(2109493861));
        AddOctalEntry(StringTable.DecodeString(2109593557), StringTable.DecodeString(2109493635));
        AddOctalEntry(StringTable.DecodeString(2109593539), StringTable.DecodeString(2109493973));
        AddOctalEntry(StringTable.DecodeString(2109593545), StringTable.DecodeString(2109494011));
        AddOctalEntry(StringTable.DecodeString(2109593591), StringTable.DecodeString(2109495210));
        AddOctalEntry(StringTable.DecodeString(2109593597), StringTable.DecodeString(2109493494));
        AddOctalEntry(StringTable.DecodeString(2109593579), StringTable.DecodeString(2109492872));
        AddOctalEntry(StringTable.DecodeString(2109593361), StringTable.DecodeString(2109495054));
        AddOctalEntry(StringTable.DecodeString(2109593375), StringTable.DecodeString(2109495292));
        AddOctalEntry(StringTable.DecodeString(2109593349), StringTable.DecodeString(2109493718));
        AddOctalEntry(StringTable.DecodeString(2109593395), StringTable.DecodeString(2109495196));
        AddOctalEntry(StringTable.DecodeString(2109593401), StringTable.DecodeString(2109494052));
        AddOctalEntry(StringTable.DecodeString(2109593383), StringTable.DecodeString(2109494148));
        AddOctalEntry(StringTable.DecodeString(2109593389), StringTable.DecodeString(2109493504));
        AddOctalEntry(StringTable.DecodeString(2109593435), StringTable.DecodeString(2109489978));
        AddOctalEntry(StringTable.DecodeString(2109593409), StringTable.DecodeString(2109493424));
        AddOctalEntry(StringTable.DecodeString(2109593423), StringTable.DecodeString(2109493437));
        AddOctalEntry(StringTable.DecodeString(2109593461), StringTable.DecodeString(2109495238));
        AddOctalEntry(StringTable.DecodeString(2109593443), StringTable.DecodeString(2109496333));
        AddOctalEntry(StringTable.DecodeString(2109593449), StringTable.DecodeString(2109495254));
        AddOctalEntry(StringTable.DecodeString(2109593239), StringTable.DecodeString(2109494941));
        AddOctalEntry(StringTable.DecodeString(2109593245), StringTable.DecodeString(2109493797));
        AddOctalEntry(StringTable.DecodeString(2109593227), StringTable.DecodeString(2109494029));
        AddOctalEntry(StringTable.DecodeString(2109593265), StringTable.DecodeString(2109493328));
        AddOctalEntry(StringTable.DecodeString(2109593279), StringTable.DecodeString(2109495098));
        AddOctalEntry(StringTable.DecodeString(2109593253), StringTable.DecodeString(2109493383));
        AddOctalEntry(StringTable.DecodeString(2109593299), StringTable.DecodeString(2109494095));
        AddOctalEntry(StringTable.DecodeString(2109593305), StringTable.DecodeString(2109496544));
        AddOctalEntry(StringTable.DecodeString(2109593287), StringTable.DecodeString(2109493665));
        AddOctalEntry(StringTable.DecodeString(2109593293), StringTable.DecodeString(2109489805));
        AddOctalEntry(StringTable.DecodeString(2109593339), StringTable.DecodeString(2109493393));
        AddOctalEntry(StringTable.DecodeString(2109593313), StringTable.DecodeString(2109494252));
        AddOctalEntry(StringTable.DecodeString(2109593327), StringTable.DecodeString(2109493406));
        AddOctalEntry(StringTable.DecodeString(2109593109), StringTable.DecodeString(2109493733));
        AddOctalEntry(StringTable.DecodeString(2109593091), StringTable.DecodeString(2109494241));
        AddOctalEntry(StringTable.DecodeString(2109593097), StringTable.DecodeString(2109493708));
        AddOctalEntry(StringTable.DecodeString(2109593143), StringTable.DecodeString(2109490044));
        AddOctalEntry(StringTable.DecodeString(2109593149), StringTable.DecodeString(2109494995));
        AddOctalEntry(StringTable.DecodeString(2109593131), StringTable.DecodeString(2109493348));
        AddOctalEntry(StringTable.DecodeString(2109593169), StringTable.DecodeString(2109494139));
        AddOctalEntry(StringTable.DecodeString(2109593183), StringTable.DecodeString(2109493588));
        AddOctalEntry(StringTable.DecodeString(2109593157), StringTable.DecodeString(2109493311));
        AddOctalEntry(StringTable.DecodeString(2109593203), StringTable.DecodeString(2109493576));
        AddOctalEntry(StringTable.DecodeString(2109593209), StringTable.DecodeString(2109493628));
        AddOctalEntry(StringTable.DecodeString(2109593191), StringTable.DecodeString(2109490088));
        AddOctalEntry(StringTable.DecodeString(2109593197), StringTable.DecodeString(2109495278));
        AddOctalEntry(StringTable.DecodeString(2109592987), StringTable.DecodeString(2109494192));
        AddOctalEntry(StringTable.DecodeString(2109592961), StringTable.DecodeString(2109493805));
        AddOctalEntry(StringTable.DecodeString(2109592975), StringTable.DecodeString(2109489962));
        AddOctalEntry(StringTable.DecodeString(2109593013), StringTable.DecodeString(2109490151));
        AddOctalEntry(StringTable.DecodeString(2109592995), StringTable.DecodeString(2109492265));
        AddOctalEntry(StringTable.DecodeString(2109593001), StringTable.DecodeString(2109494080));
        AddOctalEntry(StringTable.DecodeString(2109593047), StringTable.DecodeString(2109494924));
        AddOctalEntry(StringTable.DecodeString(2109593053), StringTable.DecodeString(2109490118));
        AddOctalEntry(StringTable.DecodeString(2109593035), StringTable.DecodeString(2109495225));
        AddOctalEntry(StringTable.DecodeString(2109593073), StringTable.DecodeString(2109502539));
        AddOctalEntry(StringTable.DecodeString(2109593087), StringTable.DecodeString(2109494073));
        AddOctalEntry(StringTable.DecodeString(2109593061), StringTable.DecodeString(2109496348));
        AddOctalEntry(StringTable.DecodeString(2109592851), StringTable.DecodeString(2109493845));
        AddOctalEntry(StringTable.DecodeString(2109592857), StringTable.DecodeString(2109494954));
        AddOctalEntry(StringTable.DecodeString(2109592839), StringTable.DecodeString(2109495069));
        AddOctalEntry(StringTable.DecodeString(2109592845), StringTable.DecodeString(2109494209));
        AddOctalEntry(StringTable.DecodeString(2109592891), StringTable.DecodeString(2109495084));
        AddOctalEntry(StringTable.DecodeString(2109592865), StringTable.DecodeString(2109495137));
        AddOctalEntry(StringTable.DecodeString(2109592879), StringTable.DecodeString(2109494969));
        AddOctalEntry(StringTable.DecodeString(2109592917), StringTable.DecodeString(2109493853));
        AddOctalEntry(StringTable.DecodeString(2109592899), StringTable.DecodeString(2109493446));
        AddOctalEntry(StringTable.DecodeString(2109592905), StringTable.DecodeString(2109496393));
        AddOctalEntry(StringTable.DecodeString(2109592951), StringTable.DecodeString(2109496441));
        AddOctalEntry(StringTable.DecodeString(2109592957), StringTable.DecodeString(2109496382));
        AddOctalEntry(StringTable.DecodeString(2109592939), StringTable.DecodeString(2109494205));
        AddOctalEntry(StringTable.DecodeString(2109592721), StringTable.DecodeString(2109493421));
        AddOctalEntry(StringTable.DecodeString(2109592735), StringTable.DecodeString(2109493315));
        AddOctalEntry(StringTable.DecodeString(2109592709), StringTable.DecodeString(2109494169));
        AddOctalEntry(StringTable.DecodeString(2109592755), StringTable.DecodeString(2109492329));
        AddOctalEntry(StringTable.DecodeString(2109592761), StringTable.DecodeString(2109494117));
        AddOctalEntry(StringTable.DecodeString(2109592743), StringTable.DecodeString(2109493361));
        AddOctalEntry(StringTable.DecodeString(2109592749), StringTable.DecodeString(2109496557));
        AddOctalEntry(StringTable.DecodeString(2109592795), StringTable.DecodeString(2109493268));
        AddOctalEntry(StringTable.DecodeString(2109592769), StringTable.DecodeString(2109493537));
        AddOctalEntry(StringTable.DecodeString(2109592783), StringTable.DecodeString(2109493259));
        AddOctalEntry(StringTable.DecodeString(2109592821), StringTable.DecodeString(2109493773));
        AddOctalEntry(StringTable.DecodeString(2109592803), StringTable.DecodeString(2109496408));
        AddOctalEntry(StringTable.DecodeString(2109592809), StringTable.DecodeString(2109493475));
        AddOctalEntry(StringTable.DecodeString(2109592599), StringTable.DecodeString(2109493555));
        AddOctalEntry(StringTable.DecodeString(2109592605), StringTable.DecodeString(2109493829));
        AddOctalEntry(StringTable.DecodeString(2109592587), StringTable.DecodeString(2109495281));
        AddOctalEntry(StringTable.DecodeString(2109592625), StringTable.DecodeString(2109489826));
        AddOctalEntry(StringTable.DecodeString(2109592639), StringTable.DecodeString(2109493526));
        AddOctalEntry(StringTable.DecodeString(2109592613), StringTable.DecodeString(2109494096));
        AddOctalEntry(StringTable.DecodeString(2109592659), StringTable.DecodeString(2109494017));
        AddOctalEntry(StringTable.DecodeString(2109592665), StringTable.DecodeString(2109494043));
        AddOctalEntry(StringTable.DecodeString(2109592647), StringTable.DecodeString(2109494190));
        AddOctalEntry(StringTable.DecodeString(2109592653), StringTable.DecodeString(2109496564));
        AddOctalEntry(StringTable.DecodeString(2109592699), StringTable.DecodeString(2109493725));
        AddOctalEntry(StringTable.DecodeString(2109592673), StringTable.DecodeString(2109493837));
        AddOctalEntry(StringTable.DecodeString(2109592687), StringTable.DecodeString(2109494261));
        AddOctalEntry(StringTable.DecodeString(2109582229), StringTable.DecodeString(2109495181));
        AddOctalEntry(StringTable.DecodeString(2109582211), StringTable.DecodeString(2109494223));
        AddOctalEntry(StringTable.DecodeString(2109582217), StringTable.DecodeString(2109490126));
        AddOctalEntry(StringTable.DecodeString(2109582263), StringTable.DecodeString(2109493788));
        AddOctalEntry(StringTable.DecodeString(2109582269), StringTable.DecodeString(2109490029));
        AddOctalEntry(StringTable.DecodeString(2109582251), StringTable.DecodeString(2109489948));
        AddOctalEntry(StringTable.DecodeString(2109582289), StringTable.DecodeString(2109493877));
        AddOctalEntry(StringTable.DecodeString(2109582303), StringTable.DecodeString(2109489821));
        AddOctalEntry(StringTable.DecodeString(2109582277), StringTable.DecodeString(2109493759));
        AddOctalEntry(StringTable.DecodeString(2109582323), StringTable.DecodeString(2109493885));
        AddOctalEntry(StringTable.DecodeString(2109582329), StringTable.DecodeString(2109494234));
    }

    /// <summary>
    /// Parses the code in base 8, so "101" gives 65 and "17" gives 15; a string containing the
    /// digit 8 or 9 makes Convert.ToInt32 throw FormatException.
    /// </summary>
    protected void AddOctalEntry(string octalCode, string value) {
        int code = System.Convert.ToInt32(octalCode, 8);
        base[code] = value;
    }
}

/// <summary>
/// Fixed convolution kernels plus helpers to build a Gaussian kernel and to sum any kernel. The
/// fixed kernels are not normalized, so a caller divides by their sum where brightness must be
/// kept.
/// </summary>
internal static class ConvolutionKernels {
    /// <summary>
    /// A center weight of 5 with four -1 neighbours; the weights sum to 1, so flat regions keep
    /// their value while differences from the neighbours are amplified.
    /// </summary>
    internal static readonly double[,] LaplacianKernel = new double[,] {
        {0d, -1d, 0d},
        {-1d, 5d, -1d},
        {0d, -1d, 0d}
    };

    /// <summary>
    /// Sixteen border cells of -1, eight inner ring cells of 2 and a center of 8; the weights sum
    /// to 8.
    /// </summary>
    internal static readonly double[,] LaplacianOfGaussianKernel = new double[,] {
        {-1d, -1d, -1d, -1d, -1d},
        {-1d, 2d, 2d, 2d, -1d},
        {-1d, 2d, 8d, 2d, -1d},
        {-1d, 2d, 2d, 2d, -1d},
        {-1d, -1d, -1d, -1d, -1d}
    };

    /// <summary>
    /// The weights sum to 159 (row sums 17, 38, 49, 38 and 17), which is what SumKernel returns for
    /// this kernel and the divisor that keeps overall brightness unchanged.
    /// </summary>
    internal static readonly double[,] SmoothingKernel = new double[,] {
        {2d, 4d, 5d, 4d, 2d},
        {4d, 9d, 12d, 9d, 4d},
        {5d, 12d, 15d, 12d, 5d},
        {4d, 9d, 12d, 9d, 4d},
        {2d, 4d, 5d, 4d, 2d}
    };

    internal static double[,] CreateGaussianKernel(int size, double sigma, out double sum) {
        // An even size is raised to the next odd one so the kernel has a center cell: 4 becomes 5
        // with half 2, and 0 becomes 1, a single cell of weight 1.
        if (size % 2 == 0) {
            size++;
        }
        int half = size >> 1;
        // The value is -1/(2σ²) and is used as the exponent scale. The kernel is not normalized,
        // so callers divide by the returned sum. A sigma of zero makes the factor infinite.
        double factor = -1d / (sigma * sigma * 2d);
        sum = 0d;
        double[,] kernel = new double[size, size];
        for (int row = 0; row < size; row++) {
            double dy = row - half;
            double dySquared = dy * dy;
            for (int column = 0; column < size; column++) {
                double dx = column - half;
                // Each weight is exp(factor * (dx² + dy²)) for the cell's offset from the center.
                // With size 3 and sigma 1, the center is 1, the four edge cells are about 0.6065
                // and the corners about 0.3679, giving a sum of about 4.898. The grid is
                // symmetric, so indexing column first yields the same array as indexing row first.
                kernel[column, row] = System.Math.Exp(factor * (dx * dx + dySquared));
                sum = sum + kernel[column, row];
            }
        }
        return kernel;
    }

    /// <summary>
    /// Adds every cell across both dimensions; a kernel whose weights cancel gives 0, which a
    /// caller must not divide by.
    /// </summary>
    internal static double SumKernel(double[,] kernel) {
        double sum = 0d;
        for (int i = 0; i < kernel.GetLength(0); i++) {
            for (int j = 0; j < kernel.GetLength(1); j++) {
                sum += kernel[i, j];
            }
        }
        return sum;
    }
}

/// <summary>
/// Plain holder for four unsigned values and an array of ChainNode entries, set and read through
/// paired accessors that do no checking.
/// </summary>
internal sealed class RecordHeader {
    private uint firstValue;
    private uint secondValue;
    private uint thirdValue;
    private ChainNode[] entries;
    private uint fourthValue;

    public RecordHeader() {}

    public uint GetFirstValue() {
        return firstValue;
    }

    public void SetFirstValue(uint value) {
        firstValue = value;
    }

    public uint GetSecondValue() {
        return secondValue;
    }

    public void SetSecondValue(uint value) {
        secondValue = value;
    }

    public uint GetThirdValue() {
        return thirdValue;
    }

    public void SetThirdValue(uint value) {
        thirdValue = value;
    }

    public ChainNode[] GetEntries() {
        return entries;
    }

    public void SetEntries(ChainNode[] value) {
        entries = value;
    }

    public uint GetFourthValue() {
        return fourthValue;
    }

    public void SetFourthValue(uint value) {
        fourthValue = value;
    }
}

/// <summary>
/// Record that reads a list of segments of one type: a list of offsets is read at acnf, then one T
/// is created per offset and given its range.
/// </summary>
internal sealed class RecordList<T> : RecordBase where T : RangeSegment, new() {
    private System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

    internal RecordList(long start, long length) : base(start, length) {}

    public int GetCount() {
        return items.Count;
    }

    public T this[int index] {
        get {
            return items[index];
        }
    }

    public T[] ToArray() {
        return items.ToArray();
    }

    internal override void ReadEntries(BigEndianReader2 reader) {
        // The reader is moved to acnf before RecordBase.acng reads the offsets, so the result does
        // not depend on where the reader was left.
        reader.SetPosition((long)acnf);
        System.Collections.Generic.List<ushort> offsets = RecordBase.acng(reader);
        for (int i = 0; i < offsets.Count; i++) {
            // The new() constraint lets Activator create each item. Every item receives the same
            // acnf value, its own offset and the shared reader.
            T item = System.Activator.CreateInstance<T>();
            item.SetRange((long)acnf, offsets[i], reader);
            // Items are appended in offset order; ReadEntries never clears the list, so a second
            // call adds another full set.
            items.Add(item);
        }
    }
}

/// <summary>
/// Base for editors that change the vector paths of a TiffImage: a subclass supplies a per-knot
/// action, and the paths are read from the document's tags, edited in place and passed back.
/// </summary>
internal abstract class VectorPathEditorBase {
    private TiffImage document;

    protected VectorPathEditorBase(TiffImage document) {
        // A null document is rejected here, so every later GetDocument call returns a value.
        if (document == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109701081));
        }
        SetDocument(document);
    }

    protected TiffImage GetDocument() {
        return document;
    }

    private void SetDocument(TiffImage value) {
        document = value;
    }

    /// <summary>
    /// Reads the path list with GetTags, runs the action on each Bezier knot, and then passes that
    /// same edited list back through SetTags.
    /// </summary>
    protected void ApplyToKnots(System.Action<Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord> action) {
        // Checked before GetTags, so a null action leaves the document untouched.
        if (action == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109701060));
        }
        System.Collections.Generic.List<VectorPathData> paths = GetDocument().GetTags();
        ApplyToKnots(paths, action);
        GetDocument().SetTags(paths);
    }

    /// <summary>
    /// The transformer is restored when the callback returns, whether normally or by an
    /// exception.
    /// </summary>
    protected void RunWithoutActiveState(CompletionCallback callback) {
        IImageTransformer transformer = GetDocument().aohv();
        // The value returned by aohv() is saved first, and aohv is then given null while the
        // callback runs.
        GetDocument().aohv((IImageTransformer)null);
        try {
            callback.Invoke();
        } finally {
            GetDocument().aohv(transformer);
        }
    }

    private void ApplyToKnots(System.Collections.Generic.IEnumerable<VectorPathData> paths, System.Action<Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord> action) {
        foreach (VectorPathData path in paths) {
            // Paths whose Records() is null are skipped, and records of other types are passed
            // over, so the action sees only BezierKnotRecord instances, in path order and then
            // record order.
            if (path.Records() != null) {
                foreach (Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord record in path.Records()) {
                    if (record is Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord) {
                        action.Invoke((Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord)record);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Base for JPEG entropy coders that process blocks of coefficients for a frame through a
/// BitWriter, plus a static builder that turns symbol counts into a Huffman table.
/// </summary>
internal abstract class JpegCodecBase {
    private JpegFrame source;
    protected BitWriter writer;
    private bool finished;

    /// <summary>
    /// Both collaborators are required; null for either one throws ArgumentNullException before any
    /// field is set.
    /// </summary>
    protected JpegCodecBase(JpegFrame source, BitWriter writer) {
        if (source == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109614919));
        }
        if (writer == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109614962));
        }
        this.SetSource(source);
        this.writer = writer;
    }

    protected static int FirstSlot = 11;
    protected static int SecondSlot = 10;
    protected static int ThirdSlot = 15;
    protected static int FourthSlot = 14;

    public bool IsFinished() {
        return finished;
    }

    public void SetFinished(bool value) {
        finished = value;
    }

    public JpegFrame GetSource() {
        return source;
    }

    public void SetSource(JpegFrame value) {
        source = value;
    }

    /// <summary>
    /// Builds code lengths by repeatedly merging the two rarest symbols, limits the lengths to 16
    /// bits, and lists the symbols by length. It changes the caller's array, which needs at least
    /// 257 entries: entry 256 is overwritten with 1, and the counts are merged away during the
    /// build.
    /// </summary>
    internal static Aspose.PSD.FileFormats.Jpeg.EntropyTable BuildEntropyTable(long[] frequencies) {
        int i, j;
        Aspose.PSD.FileFormats.Jpeg.EntropyTable table = new Aspose.PSD.FileFormats.Jpeg.EntropyTable();
        // bits[n] counts the codes of length n, codeSizes[s] holds the code length of symbol s,
        // and others[s] links s to the next symbol in the same merged subtree, with -1 ending the
        // chain.
        byte[] bits = new byte[33];
        int[] codeSizes = new int[257];
        int[] others = new int[257];
        for (i = 0; i < 257; i++) {
            others[i] = -1;
        }
        // Symbol 256 is a pseudo-symbol with count 1; it takes part in the merging, but it is left
        // out of the final symbol list, and one code of the longest length is dropped for it
        // further down.
        frequencies[256] = 1L;
        while (true) {
            int first = -1;
            long smallest = long.MaxValue;
            // Finds the smallest nonzero count; because the test is <=, the highest index wins
            // ties, so the pseudo-symbol 256 is picked first among counts of 1.
            for (i = 0; i <= 256; i++) {
                if (frequencies[i] != 0L && frequencies[i] <= smallest) {
                    smallest = frequencies[i];
                    first = i;
                }
            }
            int second = -1;
            smallest = long.MaxValue;
            for (i = 0; i <= 256; i++) {
                if (frequencies[i] != 0L && frequencies[i] <= smallest && i != first) {
                    smallest = frequencies[i];
                    second = i;
                }
            }
            // Only one subtree is left, so the tree is complete.
            if (second < 0) {
                break;
            }
            // Merging two subtrees makes every symbol in both one bit longer, which is done by
            // walking each chain; the second chain is then attached to the end of the first.
            // Example: with counts of 1 for symbol 0 and for the pseudo-symbol, first is 256 and
            // second is 0, both get length 1, and the next pass finds no second symbol and stops.
            frequencies[first] += frequencies[second];
            frequencies[second] = 0L;
            codeSizes[first]++;
            while (others[first] >= 0) {
                first = others[first];
                codeSizes[first]++;
            }
            others[first] = second;
            codeSizes[second]++;
            while (others[second] >= 0) {
                second = others[second];
                codeSizes[second]++;
            }
        }
        // Tallies how many symbols have each code length; symbols with a count of zero never got a
        // length and are left out.
        for (i = 0; i <= 256; i++) {
            if (codeSizes[i] != 0) {
                bits[codeSizes[i]]++;
            }
        }
        // Each code longer than 16 bits is removed this way: two codes at length i become one at
        // i-1, and one shorter code at j is split into two at j+1. The number of codes and the
        // Kraft sum are unchanged, so the lengths still form a complete prefix code.
        for (i = 32; i > 16; i--) {
            while (bits[i] > 0) {
                j = i - 2;
                while (bits[j] == 0) {
                    j--;
                }
                bits[i] -= 2;
                bits[i - 1]++;
                bits[j + 1] += 2;
                bits[j]--;
            }
        }
        // The for loop leaves i at 16, and this finds the longest length still in use so that the
        // pseudo-symbol's code can be removed from it. In the two-symbol example, i drops to 1 and
        // bits[1] goes from 2 to 1.
        while (bits[i] == 0) {
            i--;
        }
        bits[i]--;
        table.SetBits(bits);
        int position = 0;
        // Symbols are listed by ascending code length, and by value within a length. Because j
        // stops at 255, the pseudo-symbol never appears; the two-symbol example yields the single
        // value 0 with a 1-bit code.
        for (i = 1; i <= 32; i++) {
            for (j = 0; j <= 255; j++) {
                if (codeSizes[j] == i) {
                    table.GetHuffVal()[position] = (byte)j;
                    position++;
                }
            }
        }
        // The derived lookup tables are built only after both the bits and the values are in
        // place.
        table.BuildDerivedTables();
        return table;
    }

    public abstract void EncodeBlocks(short[][] blocks);

    public abstract void DecodeBlocks(short[][] blocks);

    public abstract void ResetState();

    public abstract void Flush();
}

/// <summary>
/// Brush of kind Solid holding one RgbColor; the constructor goes through SetBrush, so a null color
/// is rejected at construction just as it is on later sets.
/// </summary>
internal sealed class SolidFillBrush : BrushBase {
    private RgbColor color;

    public SolidFillBrush(RgbColor color) : base(BrushKind.Solid) {
        SetBrush(color);
    }

    public RgbColor GetBrush() {
        return color;
    }

    public void SetBrush(RgbColor value) {
        if (value == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109498660));
        }
        color = value;
    }
}

internal sealed class FillLayerFactory2 {
    public FillLayerFactory2() {}

    internal static Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] CreateFillResources(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType fillType) {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>();
        // The fill resource always comes first, followed by a LuniResource with an empty name, an
        // LnsrResource and then the default resources. An unsupported fill type throws before
        // anything is added.
        resources.Add(CreateFillResource(fillType));
        resources.Add(LayerResourceFactory.CreateLuniResource(string.Empty));
        resources.Add(LayerResourceFactory.CreateLnsrResource(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LnsrResourceType.Cont));
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(0));
        return resources.ToArray();
    }

    /// <summary>
    /// Maps each supported fill type to its resource: a solid color fill starts as black, a
    /// gradient fill uses the GdFlResource defaults, and a pattern fill copies Name and PatternId
    /// from what PattResourceData.amyo returns for null settings.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FillLayerResource CreateFillResource(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType fillType) {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FillLayerResource resource;
        if (fillType == Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color) {
            resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SoCoResource(Aspose.PSD.Color.Black);
        } else if (fillType == Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Gradient) {
            resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.GdFlResource();
        } else if (fillType == Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Pattern) {
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PattResourceData pattern = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PattResourceData.amyo((Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IPatternFillSettings)null);
            resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource(pattern.Name, pattern.PatternId);
        } else {
            // Any other fill type throws PsdImageArgumentException, with the type's name placed
            // between two fixed parts of the message.
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageArgumentException(StringTable.DecodeString(2109616152) + fillType.ToString() + StringTable.DecodeString(2109493170));
        }
        return resource;
    }
}

/// <summary>
/// Has no message and no inner exception; its type alone marks the failure.
/// </summary>
internal sealed class ImageProcessingException : System.Exception {
    public ImageProcessingException() {}
}

/// <summary>
/// Exposes a RasterImage through the ARGB32 pixel loader and raw data loader interfaces by
/// forwarding every call. It records whether it owns the image, so disposal closes the image only
/// when it is owned.
/// </summary>
internal sealed class RasterImageWrapper : Aspose.PSD.DisposableObject, Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader {
    private Aspose.PSD.RasterImage image;
    private bool disposeImage;

    /// <summary>
    /// An image loaded from a stream or a file path is owned by the wrapper and is disposed along
    /// with it.
    /// </summary>
    public RasterImageWrapper(System.IO.Stream stream) {
        Initialize(Aspose.PSD.Image.Load(stream), true);
    }

    public RasterImageWrapper(string filePath) {
        Initialize(Aspose.PSD.Image.Load(filePath), true);
    }

    /// <summary>
    /// An image passed in directly is not owned by default, and the caller stays responsible for
    /// disposing it.
    /// </summary>
    public RasterImageWrapper(Aspose.PSD.RasterImage image) : this(image, false) {}

    public RasterImageWrapper(Aspose.PSD.RasterImage image, bool disposeImage) {
        Initialize(image, disposeImage);
    }

    public Aspose.PSD.RasterImage GetImage() {
        return image;
    }

    public bool IsRawDataAvailable {
        get {
            return image.IsRawDataAvailable;
        }
    }

    public Aspose.PSD.RawDataSettings RawDataSettings {
        get {
            return image.RawDataSettings;
        }
    }

    public void LoadRawData(Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.IPartialRawDataLoader rawDataLoader) {
        image.LoadRawData(rectangle, rawDataSettings, rawDataLoader);
    }

    public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader partialPixelLoader) {
        image.LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
    }

    /// <summary>
    /// The image is disposed before the base cleanup runs, and only when the wrapper owns it.
    /// </summary>
    protected override void ReleaseManagedResources() {
        if (disposeImage) {
            image.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private void Initialize(Aspose.PSD.Image source, bool dispose) {
        // A null source throws ArgumentException rather than ArgumentNullException.
        if (source == null) {
            throw new System.ArgumentException(StringTable.DecodeString(2109673544));
        }
        try {
            // A source that is not a RasterImage is rejected. When the wrapper was meant to own
            // it, the catch disposes it before rethrowing, so a loaded image that cannot be
            // wrapped does not stay open.
            Aspose.PSD.RasterImage raster = source as Aspose.PSD.RasterImage;
            if (raster == null) {
                throw new System.ArgumentException(StringTable.DecodeString(2109673588));
            }
            image = raster;
            disposeImage = dispose;
        } catch {
            if (dispose) {
                source.Dispose();
            }
            throw;
        }
    }
}
