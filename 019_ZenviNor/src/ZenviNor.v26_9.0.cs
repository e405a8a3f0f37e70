/// <summary>
/// Holds a mix of small helpers. TrackedInstance stamps each new object with an id from a static
/// counter and keeps three settable values. StringKey orders and compares keys by ordinal text.
/// ColorConversion converts gray, RGB, CMYK and HSV component arrays, and returns null when the
/// input is short or not numeric. MeshBuilder5 collects primitives and writes them into a new mesh,
/// and CreateBuilders hands back a lazy, single-use sequence of builders. ArcCalculator turns two
/// points on an ellipse's bounds into a start angle and sweep in degrees, and BatchedEnumerator
/// walks a chunked buffer backwards, reloading a segment at chunk boundaries.
/// </summary>
internal sealed class TrackedInstance {
    private static int nextInstanceId;
    /// <summary>
    /// Taken from the static counter before it is incremented, so the first instance gets 0, the
    /// next 1, and so on. The counter is never reset.
    /// </summary>
    private readonly int instanceId;
    private RoundedPoint2D baseValue;
    private RoundedPoint2D overlayValue;
    private TreeLink maskValue;
    internal TrackedInstance() {
        int id = nextInstanceId;
        nextInstanceId = id + 1;
        instanceId = id;
    }
    internal RoundedPoint2D GetBaseValue() {
        return baseValue;
    }
    internal void SetBaseValue(RoundedPoint2D value) {
        baseValue = value;
    }
    internal RoundedPoint2D GetOverlayValue() {
        return overlayValue;
    }
    internal void SetOverlayValue(RoundedPoint2D value) {
        overlayValue = value;
    }
    internal TreeLink GetMaskValue() {
        return maskValue;
    }
    internal void SetMaskValue(TreeLink value) {
        maskValue = value;
    }
    internal int GetInstanceId() {
        return instanceId;
    }
    /// <summary>
    /// The id is unique for each instance, so it spreads well as a hash. Equals is not overridden,
    /// so equality stays by reference.
    /// </summary>
    public override int GetHashCode() {
        return instanceId;
    }
}
internal sealed class StringKey : TypedValue {
    /// <summary>
    /// Kept as a char array. GetText builds a new string from it on every call, so callers can't
    /// change the stored text.
    /// </summary>
    private readonly char[] text;
    public StringKey() {
        text = System.Array.Empty<char>();
    }
    internal StringKey(string value) {
        text = value.ToCharArray();
    }
    /// <summary>
    /// Compares text content, so two separate keys with the same characters are equal. Any other
    /// TypedValue, or null, gives false.
    /// </summary>
    public override bool Equals(TypedValue other) {
        StringKey key = other as StringKey;
        if (key == null) {
            return false;
        }
        return GetText() == key.GetText();
    }
    /// <summary>
    /// Throws for anything that is not a StringKey. Ordinal ordering compares raw char codes, so
    /// "B" sorts before "a".
    /// </summary>
    public override int CompareTo(TypedValue other) {
        if (!(other is StringKey)) {
            throw new System.Exception(ResourceStrings2.GetString(-923442192));
        }
        return string.Compare(GetText(), ((StringKey)other).GetText(), System.StringComparison.Ordinal);
    }
    public override int GetHashCode() {
        return GetText().GetHashCode();
    }
    internal string GetText() {
        return new string(text);
    }
    internal override string GetStringValue() {
        return GetText();
    }
    /// <summary>
    /// GetText returns a fresh string, which gives the copy its own char array.
    /// </summary>
    internal override TypedValue Copy() {
        return new StringKey(GetText());
    }
    /// <summary>
    /// When GetTypeInfo() is nonzero the bare text is returned. Otherwise the text is wrapped
    /// between two resource strings.
    /// </summary>
    protected override string FormatText() {
        if (GetTypeInfo() != 0) {
            return GetText();
        }
        return ResourceStrings2.GetString(-923326331) + GetText() + ResourceStrings2.GetString(-923316977);
    }
}
internal static class ColorConversion {
    /// <summary>
    /// Only opacity, RGB and CMYK inputs are handled. Any other type, HSV included, yields null,
    /// and an OpacityValue's components pass through unchanged.
    /// </summary>
    internal static TypedValue[] ToGray(IDocumentPart color) {
        if (color is OpacityValue) {
            return color.GetComponents();
        }
        if (color is RgbRatioColor) {
            return RgbToGray(color.GetComponents());
        }
        if (color is CmykColor4) {
            return CmykToGray(color.GetComponents());
        }
        return null;
    }
    internal static TypedValue[] ToHsv(IDocumentPart color) {
        // BarycentricWeights components are treated as HSV already, so they are returned as they
        // are.
        if (color is BarycentricWeights) {
            return color.GetComponents();
        }
        if (color is RgbRatioColor) {
            return RgbToHsv(color.GetComponents());
        }
        if (color is CmykColor4) {
            // No direct CMYK-to-HSV formula exists here, so the value goes through RGB first. A
            // null from CmykToRgb becomes a null from RgbToHsv.
            return RgbToHsv(CmykToRgb(color.GetComponents()));
        }
        if (color is OpacityValue) {
            return RgbToHsv(GrayToRgb(color.GetComponents()));
        }
        return null;
    }
    internal static TypedValue[] ToRgb(IDocumentPart color) {
        if (color is BarycentricWeights) {
            return HsvToRgb(color.GetComponents());
        }
        if (color is RgbRatioColor) {
            return color.GetComponents();
        }
        if (color is CmykColor4) {
            return CmykToRgb(color.GetComponents());
        }
        if (color is OpacityValue) {
            return GrayToRgb(color.GetComponents());
        }
        return null;
    }
    /// <summary>
    /// Only RGB, CMYK and opacity inputs are handled, so an HSV input returns null.
    /// </summary>
    internal static TypedValue[] ToCmyk(IDocumentPart color) {
        if (color is RgbRatioColor) {
            return RgbToCmyk(color.GetComponents());
        }
        if (color is CmykColor4) {
            return color.GetComponents();
        }
        if (color is OpacityValue) {
            return GrayToCmyk(color.GetComponents());
        }
        return null;
    }
    /// <summary>
    /// Gives one RGB channel from hue, saturation and value, each in 0..1. The offset picks the
    /// channel: 5 for red, 3 for green, 1 for blue. Example with hue 0, s 1, v 1: red k=5,
    /// min(5,-1) clamps to 0, channel 1; green k=3, min(3,1)=1, channel 0. Results outside 0..1
    /// throw.
    /// </summary>
    internal static double HsvChannel(int offset, double hue, double saturation, double value) {
        double k = (offset + hue * 6d) % 6d;
        double channel = value * (1d - saturation * System.Math.Max(0d, System.Math.Min(System.Math.Min(k, 4d - k), 1d)));
        if (channel < 0d || channel > 1d) {
            throw new System.Exception(ResourceStrings2.GetString(-923446637));
        }
        return channel;
    }
    /// <summary>
    /// The three colour inks are 0 and black is 1 - gray, so gray 0.25 gives (0,0,0,0.75). Only the
    /// first component is read.
    /// </summary>
    private static TypedValue[] GrayToCmyk(TypedValue[] components) {
        if (components == null || components.Length == 0) {
            return null;
        }
        double gray;
        if (!TypedValue.TryGetDouble(components[0], out gray)) {
            return null;
        }
        return new TypedValue[]{new DoubleValue(0d), new DoubleValue(0d), new DoubleValue(0d), new DoubleValue(1d - gray)};
    }
    /// <summary>
    /// Black is 1 minus the largest channel. Each ink is then the channel's shortfall scaled by the
    /// remaining range and floored at 0. Example: (1, 0.5, 0) gives black 0, cyan 0, magenta 0.5,
    /// yellow 1. Components beyond the third are ignored.
    /// </summary>
    private static TypedValue[] RgbToCmyk(TypedValue[] components) {
        if (components == null || components.Length < 3) {
            return null;
        }
        double red;
        if (!TypedValue.TryGetDouble(components[0], out red)) {
            return null;
        }
        double green;
        if (!TypedValue.TryGetDouble(components[1], out green)) {
            return null;
        }
        double blue;
        if (!TypedValue.TryGetDouble(components[2], out blue)) {
            return null;
        }
        double black = 1d - Max(new double[]{red, green, blue});
        double cyan = Max(new double[]{0d, (1d - red - black) / (1d - black)});
        double magenta = Max(new double[]{0d, (1d - green - black) / (1d - black)});
        double yellow = Max(new double[]{0d, (1d - blue - black) / (1d - black)});
        return new TypedValue[]{new DoubleValue(cyan), new DoubleValue(magenta), new DoubleValue(yellow), new DoubleValue(black)};
    }
    /// <summary>
    /// Builds red, green and blue in that order by calling HsvChannel with offsets 5, 3 and 1.
    /// </summary>
    private static TypedValue[] HsvToRgb(TypedValue[] components) {
        if (components == null || components.Length < 3) {
            return null;
        }
        double hue;
        if (!TypedValue.TryGetDouble(components[0], out hue)) {
            return null;
        }
        double saturation;
        if (!TypedValue.TryGetDouble(components[1], out saturation)) {
            return null;
        }
        double value;
        if (!TypedValue.TryGetDouble(components[2], out value)) {
            return null;
        }
        return new TypedValue[]{new DoubleValue(HsvChannel(5, hue, saturation, value)), new DoubleValue(HsvChannel(3, hue, saturation, value)), new DoubleValue(HsvChannel(1, hue, saturation, value))};
    }
    /// <summary>
    /// All three values are in 0..1, and value is the largest channel. Hue picks its formula by
    /// which channel equals the maximum, within 1e-06, and red wins a tie. Example: (1, 0.5, 0) has
    /// max 1, min 0, delta 1, hue (0.5-0)/1/6 ≈ 0.083, saturation 1, value 1.
    /// </summary>
    private static TypedValue[] RgbToHsv(TypedValue[] components) {
        if (components == null || components.Length < 3) {
            return null;
        }
        double red;
        if (!TypedValue.TryGetDouble(components[0], out red)) {
            return null;
        }
        double green;
        if (!TypedValue.TryGetDouble(components[1], out green)) {
            return null;
        }
        double blue;
        if (!TypedValue.TryGetDouble(components[2], out blue)) {
            return null;
        }
        double max = Max(new double[]{red, green, blue});
        double min = Min(new double[]{red, green, blue});
        double delta = max - min;
        double epsilon = 1e-06;
        double hue;
        // A gray input has no defined hue, so hue is fixed at 0 instead of dividing by a near-zero
        // delta.
        if (System.Math.Abs(delta) < epsilon) {
            hue = 0d;
        } else if (System.Math.Abs(max - red) < epsilon) {
            hue = (green - blue) / delta % 6d / 6d;
        } else if (System.Math.Abs(max - green) < epsilon) {
            hue = ((blue - red) / delta + 2d) / 6d;
        } else {
            hue = ((red - green) / delta + 4d) / 6d;
        }
        double saturation;
        // Black gives saturation 0, which avoids dividing by zero.
        if (System.Math.Abs(max) < epsilon) {
            saturation = 0d;
        } else {
            saturation = delta / max;
        }
        return new TypedValue[]{new DoubleValue(hue), new DoubleValue(saturation), new DoubleValue(max)};
    }
    private static TypedValue[] CmykToRgb(TypedValue[] components) {
        if (components == null || components.Length < 4) {
            return null;
        }
        double cyan;
        if (!TypedValue.TryGetDouble(components[0], out cyan)) {
            return null;
        }
        double magenta;
        if (!TypedValue.TryGetDouble(components[1], out magenta)) {
            return null;
        }
        double yellow;
        if (!TypedValue.TryGetDouble(components[2], out yellow)) {
            return null;
        }
        double black;
        if (!TypedValue.TryGetDouble(components[3], out black)) {
            return null;
        }
        // Each channel is 1 minus its ink plus black, with the sum capped at 1 so the channel
        // never goes below 0. Example: cyan 0.2 and black 0.5 give red 0.3.
        return new TypedValue[]{new DoubleValue(1d - Min(new double[]{1d, cyan + black})), new DoubleValue(1d - Min(new double[]{1d, magenta + black})), new DoubleValue(1d - Min(new double[]{1d, yellow + black}))};
    }
    private static TypedValue[] GrayToRgb(TypedValue[] components) {
        if (components == null || components.Length == 0) {
            return null;
        }
        double gray;
        if (!TypedValue.TryGetDouble(components[0], out gray)) {
            return null;
        }
        return new TypedValue[]{new DoubleValue(gray), new DoubleValue(gray), new DoubleValue(gray)};
    }
    private static TypedValue[] RgbToGray(TypedValue[] components) {
        if (components == null || components.Length < 3) {
            return null;
        }
        double red;
        if (!TypedValue.TryGetDouble(components[0], out red)) {
            return null;
        }
        double green;
        if (!TypedValue.TryGetDouble(components[1], out green)) {
            return null;
        }
        double blue;
        if (!TypedValue.TryGetDouble(components[2], out blue)) {
            return null;
        }
        // A weighted luminance with weights 0.3, 0.59 and 0.11, which sum to 1. Example: (1, 0, 0)
        // gives 0.3.
        return new TypedValue[]{new DoubleValue(0.3 * red + 0.59 * green + 0.11 * blue)};
    }
    private static TypedValue[] CmykToGray(TypedValue[] components) {
        if (components == null || components.Length < 4) {
            return null;
        }
        double cyan;
        if (!TypedValue.TryGetDouble(components[0], out cyan)) {
            return null;
        }
        double magenta;
        if (!TypedValue.TryGetDouble(components[1], out magenta)) {
            return null;
        }
        double yellow;
        if (!TypedValue.TryGetDouble(components[2], out yellow)) {
            return null;
        }
        double black;
        if (!TypedValue.TryGetDouble(components[3], out black)) {
            return null;
        }
        // The inks are weighted like the RGB luminance and black is added. The total is capped at
        // 1 and then inverted, so full coverage gives 0.
        return new TypedValue[]{new DoubleValue(1d - Min(new double[]{1d, 0.3 * cyan + 0.59 * magenta + 0.11 * yellow + black}))};
    }
    private static double Max(double[] values) {
        return EnumerableIterators.Max(values);
    }
    private static double Min(double[] values) {
        return EnumerableIterators.Min(values);
    }
}
internal sealed class KeyedFilter : FontSource {
    private System.Nullable<AlgorithmKind> kind;
    private string name;
    public override string GetName() {
        return name;
    }
    /// <summary>
    /// A missing kind matches nothing and Any matches every option set. Otherwise the result
    /// depends on the options' format equalling the kind.
    /// </summary>
    public override bool Matches(RenderOptions4 options) {
        if (!kind.HasValue) {
            return false;
        }
        if (kind == AlgorithmKind.Any) {
            return true;
        }
        return options.GetFormat() == kind;
    }
}
/// <summary>
/// Pairs a connection node with an integer index into it, as a plain value type.
/// </summary>
internal struct IndexedSource<T0, T1, T2, T3> where T1 : struct, IVectorTransform where T2 : struct, IVertexBuffer where T3 : struct, ISkinWeights {
    internal ConnectionNodeBase<T0, T1, T2, T3> source;
    internal int index;
    public IndexedSource(ConnectionNodeBase<T0, T1, T2, T3> source, int index) {
        this.source = source;
        this.index = index;
    }
}
internal sealed partial class MeshBuilder5<T0> : ZenviNor.FileFormats.GLB.Geometry.BaseBuilder {
    /// <summary>
    /// Primitives are kept in the order they were added, which is the order BuildMesh writes them
    /// to the mesh.
    /// </summary>
    private readonly System.Collections.Generic.List<PrimitiveBuilder<T0>> primitives = new System.Collections.Generic.List<PrimitiveBuilder<T0>>();
    private MeshBuilder5(string name, ZenviNor.FileFormats.GLB.IO.JsonContent extras) : base(name, extras) {
    }
    /// <summary>
    /// Evaluates nothing at call time. It only stores the arguments on an enumerator in its
    /// not-yet-enumerated state, and work starts when the result is enumerated.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<MeshBuilder5<T0>> CreateBuilders(System.Collections.Generic.IEnumerable<IMeshBuilder<T0>> meshes, ZenviNor.FileFormats.GLB.Scenes.SceneBuilderSchema2Settings settings) {
        MeshBuilder5<T0>.SceneEnumerator enumerator = new MeshBuilder5<T0>.SceneEnumerator(-2);
        enumerator.MeshesArgument = meshes;
        enumerator.SettingsArgument = settings;
        return enumerator;
    }
    /// <summary>
    /// Every call adds a new primitive, even for a material already in use, and returns it so the
    /// caller can fill it.
    /// </summary>
    public PrimitiveBuilder<T0> AddPrimitive(T0 material, int verticesPerPrimitive) {
        PrimitiveBuilder<T0> primitive = new PrimitiveBuilder<T0>(material, verticesPerPrimitive);
        primitives.Add(primitive);
        return primitive;
    }
    /// <summary>
    /// With no primitives, null is returned and nothing is added to root. Otherwise the mesh is
    /// created, this builder's properties are copied onto it, and each primitive is appended in
    /// order before the morph weights are cleared.
    /// </summary>
    public ZenviNor.FileFormats.GLB.Mesh BuildMesh(ZenviNor.FileFormats.GLB.GlbData root, System.Converter<T0, ZenviNor.FileFormats.GLB.Material> materialEvaluator) {
        if (primitives.Count == 0) {
            return null;
        }
        ZenviNor.FileFormats.GLB.Mesh mesh = root.CreateMesh(null);
        CopyPropertiesTo(mesh);
        foreach (PrimitiveBuilder<T0> primitive in primitives) {
            primitive.AddToMesh(mesh, materialEvaluator);
        }
        mesh.SetMorphWeights((System.Collections.Generic.IReadOnlyList<float>)null);
        return mesh;
    }
    /// <summary>
    /// Holds one shared instance and static delegate slots. HasVertices keeps meshes with at least
    /// one vertex, and SelectPrimitives exposes a builder's primitive list.
    /// </summary>
    [System.Serializable]
    private sealed class DelegateCache {
        public static Converter2<IMeshData<T0>, bool> VertexFilter;
        public static Converter2<MeshBuilder5<T0>, System.Collections.Generic.IEnumerable<PrimitiveBuilder<T0>>> PrimitiveSelector;
        public static readonly MeshBuilder5<T0>.DelegateCache Instance = new MeshBuilder5<T0>.DelegateCache();
        internal bool HasVertices(IMeshData<T0> mesh) {
            return mesh.Vertices.Count > 0;
        }
        internal System.Collections.Generic.IEnumerable<PrimitiveBuilder<T0>> SelectPrimitives(MeshBuilder5<T0> builder) {
            return builder.primitives;
        }
    }
    private sealed partial class SceneEnumerator : System.Collections.Generic.IEnumerable<MeshBuilder5<T0>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<MeshBuilder5<T0>>, System.IDisposable, System.Collections.IEnumerator {
        /// <summary>
        /// -2 means the object was created but not yet handed out by GetEnumerator, 0 means ready
        /// to start, and -1 means finished or disposed.
        /// </summary>
        private int state;
        private MeshBuilder5<T0> current;
        /// <summary>
        /// Recorded so that only the creating thread may reuse this object as its own enumerator.
        /// </summary>
        private int initialThreadId;
        private System.Collections.Generic.IEnumerable<IMeshBuilder<T0>> meshes;
        /// <summary>
        /// The public argument fields keep the values given by CreateBuilders. GetEnumerator copies
        /// them into the private fields, so each enumerator starts from the same inputs.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IMeshBuilder<T0>> MeshesArgument;
        private ZenviNor.FileFormats.GLB.Scenes.SceneBuilderSchema2Settings settings;
        public ZenviNor.FileFormats.GLB.Scenes.SceneBuilderSchema2Settings SettingsArgument;
        private EncodingSettings encodingSettings;
        private ZenviNor.FileFormats.GLB.EncodingType encoding;
        private System.Collections.Generic.IEnumerator<IMeshBuilder<T0>> meshEnumerator;
        [System.Diagnostics.DebuggerHidden]
        public SceneEnumerator(int state) {
            this.state = state;
            initialThreadId = System.Environment.CurrentManagedThreadId;
        }
        /// <summary>
        /// Marks the enumerator as finished before disposing the inner one. A mesh enumerator that
        /// was never started is null and is skipped.
        /// </summary>
        private void DisposeMeshEnumerator() {
            state = -1;
            if (meshEnumerator != null) {
                meshEnumerator.Dispose();
            }
        }
        MeshBuilder5<T0> System.Collections.Generic.IEnumerator<MeshBuilder5<T0>>.Current {
            [System.Diagnostics.DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// Rewinding is not supported. Call GetEnumerator again to enumerate again.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        void System.Collections.IEnumerator.Reset() {
            throw new System.NotSupportedException();
        }
        object System.Collections.IEnumerator.Current {
            [System.Diagnostics.DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// The first call on the creating thread reuses this object. Any later call, or a call from
        /// another thread, gets a fresh enumerator at state 0, so two enumerations never share
        /// position.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        System.Collections.Generic.IEnumerator<MeshBuilder5<T0>> System.Collections.Generic.IEnumerable<MeshBuilder5<T0>>.GetEnumerator() {
            MeshBuilder5<T0>.SceneEnumerator enumerator;
            if (state == -2 && initialThreadId == System.Environment.CurrentManagedThreadId) {
                state = 0;
                enumerator = this;
            } else {
                enumerator = new MeshBuilder5<T0>.SceneEnumerator(0);
            }
            enumerator.meshes = MeshesArgument;
            enumerator.settings = SettingsArgument;
            return enumerator;
        }
        [System.Diagnostics.DebuggerHidden]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return ((System.Collections.Generic.IEnumerable<MeshBuilder5<T0>>)this).GetEnumerator();
        }
    }
}
/// <summary>
/// Wraps one affine matrix as content and reports its kind as Matrix.
/// </summary>
[System.Serializable]
internal sealed class OwnerLink : ContentBase {
    private AffineMatrix7 matrix;
    public OwnerLink(AffineMatrix7 matrix) {
        this.matrix = matrix;
    }
    public override object GetContent() {
        return matrix;
    }
    public override ValueKind8 GetMetadata() {
        return ValueKind8.Matrix;
    }
}
internal sealed class ArcCalculator {
    /// <summary>
    /// Uses the shortest direction, so the sweep lies between -180 and 180 degrees.
    /// </summary>
    public EllipseArcConverter ComputeArc(FloatRect bounds, Vector3D2 startPoint, Vector3D2 endPoint) {
        return ComputeArc(bounds, startPoint, endPoint, ArcDirection.Shortest);
    }
    public EllipseArcConverter ComputeArc(FloatRect bounds, Vector3D2 startPoint, Vector3D2 endPoint, ArcDirection direction) {
        // The ellipse center is the middle of the bounds. Both angles are measured from it with
        // Atan2, which returns radians in -π..π.
        FloatPoint halfSize = new FloatPoint(bounds.GetWidth() / 2f, bounds.GetHeight() / 2f);
        Vector3D2 center = new Vector3D2((double)(bounds.GetX() + halfSize.GetX()), (double)(bounds.GetY() + halfSize.GetY()));
        double startAngle = System.Math.Atan2(startPoint.GetY() - center.GetY(), startPoint.GetX() - center.GetX());
        double endAngle = System.Math.Atan2(endPoint.GetY() - center.GetY(), endPoint.GetX() - center.GetX());
        double sweepAngle = GetSweepAngle(startAngle, endAngle, direction);
        // The start angle is converted only after the sweep is found, because GetSweepAngle works
        // in radians.
        startAngle = AngleConversion.RadiansToDegrees(startAngle);
        return new EllipseArcConverter(bounds, startAngle, sweepAngle);
    }
    private static double GetSweepAngle(double startAngle, double endAngle, ArcDirection direction) {
        double sweep = GetRawSweep(startAngle, endAngle, direction);
        // Start and end at the same angle yield a full 360-degree sweep, not an empty arc.
        if (sweep == 0d) {
            return 360d;
        }
        if (direction == ArcDirection.Shortest) {
            sweep = NormalizeAngle(sweep);
        }
        return AngleConversion.RadiansToDegrees(sweep);
    }
    /// <summary>
    /// Moves the angle into -π..π by adding or subtracting one turn. Example: start 170° and end
    /// -170° give a raw -340°, which becomes +20°.
    /// </summary>
    private static double NormalizeAngle(double angle) {
        if (angle > 3.141592653589793) {
            angle -= 6.283185307179586;
        } else if (angle < -3.141592653589793) {
            angle += 6.283185307179586;
        }
        return angle;
    }
    /// <summary>
    /// CounterClockwise lifts the end angle by one turn so the sweep is not negative. Clockwise
    /// lifts the start angle instead so it is not positive. Shortest leaves the raw difference for
    /// NormalizeAngle.
    /// </summary>
    private static double GetRawSweep(double startAngle, double endAngle, ArcDirection direction) {
        switch (direction) {
        case ArcDirection.CounterClockwise:
            if (endAngle < startAngle) {
                endAngle += 6.283185307179586;
            }
            break;
        case ArcDirection.Clockwise:
            if (endAngle > startAngle) {
                startAngle += 6.283185307179586;
            }
            break;
        }
        return endAngle - startAngle;
    }
}
/// <summary>
/// Keeps an image, a palette and the part of the image that lies inside the clip rectangle.
/// </summary>
[System.Serializable]
internal sealed class ClippedRegion : PathEntity {
    private readonly CadRasterImage2 image;
    private readonly ZenviNor.RectangleF clipRect;
    private readonly GraphicsRecorder palette;
    private ClippedRegion(CadRasterImage2 image, ZenviNor.RectangleF clipRect, WrapMode wrapMode, GraphicsRecorder palette) {
        if (image == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697952));
        }
        if (palette == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697931));
        }
        // The stored rectangle is this intersection, not the requested one, so ClipRect never
        // reaches outside the image bounds. A clip with no overlap has zero width or height and
        // throws.
        ZenviNor.RectangleF intersection = ZenviNor.RectangleF.Intersect((ZenviNor.RectangleF)image.GetBounds(), clipRect);
        if (intersection.Width == 0f || intersection.Height == 0f) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923697926));
        }
        this.image = image;
        this.clipRect = intersection;
        this.palette = palette;
        SetBrush(wrapMode);
    }
    public CadRasterImage2 Source() {
        return image;
    }
    public GraphicsRecorder Palette() {
        return palette;
    }
    public ZenviNor.RectangleF ClipRect() {
        return clipRect;
    }
    /// <summary>
    /// The image was taken in the constructor, so releasing this region also disposes the image.
    /// The base class releases its own resources afterwards.
    /// </summary>
    protected override void ReleaseManagedResources() {
        System.IDisposable disposable = image;
        if (disposable != null) {
            disposable.Dispose();
        }
        base.ReleaseManagedResources();
    }
}
internal sealed class XyPosition : ElementHolder2 {
    private float x;
    private float y;
    /// <summary>
    /// The base is built with the REAL32_XY context, and the print command goes into the inherited
    /// command field.
    /// </summary>
    public XyPosition(PrintCommand printCommand, float x, float y) : base(ConvertContext.REAL32_XY) {
        command = printCommand;
        this.x = x;
        this.y = y;
    }
    public float GetX() {
        return x;
    }
    public void SetX(float value) {
        x = value;
    }
    public float GetY() {
        return y;
    }
    public void SetY(float value) {
        y = value;
    }
}
internal sealed partial class BatchedEnumerator<T0> : RingEnumerator<T0> {
    /// <summary>
    /// Sets the start position and loads its segment at once, so Current is ready before the first
    /// MoveNext.
    /// </summary>
    public BatchedEnumerator(ChunkedBuffer<T0> buffer, long startIndex, bool leaveOpen) : this(buffer, leaveOpen) {
        SetIndex(startIndex);
        LoadSegment();
    }
    public override bool MoveNext() {
        // The walk runs downward, so index 0 means every element has been visited.
        if (GetIndex() <= 0L) {
            return false;
        }
        long index = GetIndex();
        SetIndex(index - 1L);
        // Reloads the segment on the first step from the end, when the step crossed a chunk
        // boundary, or on reaching index 0. Example: with chunk size 4, moving from 8 to 7 gives
        // 7 / 4 = 1 and 8 / 4 = 2, which differ, so the segment loads.
        if (index == ring.GetLength() || GetIndex() == 0L || GetIndex() / ring.ChunkSize != (GetIndex() + 1L) / ring.ChunkSize) {
            LoadSegment();
        }
        return true;
    }
    /// <summary>
    /// Moves the index back to the end and drops the loaded buffer. The next MoveNext then meets
    /// the first-step condition and loads a fresh segment.
    /// </summary>
    public override void Reset() {
        SetIndex(ring.GetLength());
        SetBuffer(null);
    }
}
