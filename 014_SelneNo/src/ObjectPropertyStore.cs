/*
 * A typed bag of 37 optional settings. Each setting is a private field with a public Get and Set
 * pair, plus an ActionBinding appended to the inherited entries list. A binding carries an
 * object-returning getter, an object-taking setter, the declared type and two names, so code
 * walking entries can read and write any setting without knowing which one it is. Value-type
 * settings read as null until set; the three lists, codec and source are references that stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;
internal sealed class ObjectPropertyStore : PropertyContainer {
    /// <summary>
    /// Nullable fields start as null, and GetX returns that until SetX stores a value; setting null
    /// clears the field again.
    /// </summary>
    private int? alignment;
    private double? opacity;
    private double? scale;
    private double? rotation;
    private double? offset;
    private double? spacing;
    private int? thickness;
    private double? tolerance;
    private int? quality;
    private bool? visible;
    private int? level;
    private int? index;
    private int? size;
    private int? order;
    private double? angle;
    private bool? locked;
    private double? weight;
    /// <summary>
    /// The lists are stored and returned by reference, so a caller that edits a list returned by
    /// GetSamples edits what this object holds.
    /// </summary>
    private List<double> samples;
    private List<double> coordinates;
    private List<double> values;
    private int? mode;
    private bool? enabled;
    private int? flags;
    private bool? reversed;
    private int? channel;
    private int? stride;
    private bool? smooth;
    private bool? hidden;
    private double? ratio;
    /// <summary>
    /// codec and source are kept as the references given, with no copying, and their bindings
    /// declare NullableSettings and ImageSource2 as the types.
    /// </summary>
    private NullableSettings codec;
    private int? phase;
    private int? step;
    private ImageSource2 source;
    private int? cursor;
    private bool? dirty;
    private int? padding;
    private int? bias;
    /// <summary>
    /// Bindings are appended in field order, alignment first and bias last. Each binding's
    /// delegates are bound to this instance, so every object builds its own 37 entries, and reads
    /// and writes through them reach these fields.
    /// </summary>
    public ObjectPropertyStore() {
        // typeof(int?) records the nullable type, but a stored value actually boxes as a plain
        // int, and an unset one as a null reference.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetAlignmentBoxed), new System.Action<object>(SetAlignmentBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739646),
            StringTable.GetString(1522932355)
        }));
        // In every binding, the declared type matches both the getter's return type and the
        // setter's cast. A value read from an entry can therefore be written back through that
        // same entry without a cast failure.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetOpacityBoxed), new System.Action<object>(SetOpacityBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739626),
            StringTable.GetString(1522928618)
        }));
        // The lambda form acts like a Boxed helper: GetScale returns double?, and converting it to
        // object gives null when unset or a boxed double otherwise.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetScale()), new System.Action<object>(SetScaleBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739584),
            StringTable.GetString(1522929846)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetRotation()), new System.Action<object>(SetRotationBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739314),
            StringTable.GetString(1522685393)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetOffset()), new System.Action<object>(SetOffsetBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739298),
            StringTable.GetString(1522683104)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSpacingBoxed), new System.Action<object>(SetSpacingBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739292),
            StringTable.GetString(1522687968)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetThicknessBoxed), new System.Action<object>(SetThicknessBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522737412),
            StringTable.GetString(1522738390)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetToleranceBoxed), new System.Action<object>(SetToleranceBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522739344),
            StringTable.GetString(1522737459)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetQualityBoxed), new System.Action<object>(SetQualityBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739330),
            StringTable.GetString(1522738762)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetVisible()), new System.Action<object>(SetVisibleBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522739279),
            StringTable.GetString(1522687784)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetLevel()), new System.Action<object>(SetLevelBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739259),
            StringTable.GetString(1522739027)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetIndexBoxed), new System.Action<object>(SetIndexBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739218),
            StringTable.GetString(1522737498)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetSize()), new System.Action<object>(SetSizeBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739202),
            StringTable.GetString(1522737653)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetOrderBoxed), new System.Action<object>(SetOrderBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522739453),
            StringTable.GetString(1522737660)
        }));
        // The setter is an inline lambda with the same unboxing cast as the helpers, so a boxed
        // int such as 5 throws InvalidCastException rather than becoming 5.0.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetAngleBoxed), new System.Action<object>(value => SetAngle((double?)value)), typeof(double?), new string[]{
            StringTable.GetString(1522739412),
            StringTable.GetString(1522737639)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetLockedBoxed), new System.Action<object>(SetLockedBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522737646),
            StringTable.GetString(1522737603)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetWeightBoxed), new System.Action<object>(value => SetWeight((double?)value)), typeof(double?), new string[]{
            StringTable.GetString(1522737610),
            StringTable.GetString(1522737582)
        }));
        // For list settings, the getter hands out the stored list itself, and the setter's cast
        // accepts null or a List<double>; any other object throws InvalidCastException.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSamplesBoxed), new System.Action<object>(SetSamplesBoxed), typeof(List<double>), new string[]{
            StringTable.GetString(1522739417),
            StringTable.GetString(1522737553)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetCoordinatesBoxed), new System.Action<object>(SetCoordinatesBoxed), typeof(List<double>), new string[]{
            StringTable.GetString(1522739403),
            StringTable.GetString(1522737560)
        }));
        // As with samples and coordinates, an unset values setting reads as null, not as an empty
        // list.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetValuesBoxed), new System.Action<object>(SetValuesBoxed), typeof(List<double>), new string[]{
            StringTable.GetString(1522739367),
            StringTable.GetString(1522737539)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetMode()), new System.Action<object>(SetModeBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522737546),
            StringTable.GetString(1522737256)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetEnabledBoxed), new System.Action<object>(SetEnabledBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522740092),
            StringTable.GetString(1522737235)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetFlagsBoxed), new System.Action<object>(SetFlagsBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522737242),
            StringTable.GetString(1522737224)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetReversed()), new System.Action<object>(SetReversedBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522737203),
            StringTable.GetString(1522737196)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetChannelBoxed), new System.Action<object>(SetChannelBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522737175),
            StringTable.GetString(1522737154)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetStride()), new System.Action<object>(SetStrideBoxed), typeof(int?), new string[]{
            StringTable.GetString(1522740061),
            StringTable.GetString(1522737397)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetSmooth()), new System.Action<object>(SetSmoothBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522737404),
            StringTable.GetString(1522737366)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetHiddenBoxed), new System.Action<object>(SetHiddenBoxed), typeof(bool?), new string[]{
            StringTable.GetString(1522740046),
            StringTable.GetString(1522737369)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetRatioBoxed), new System.Action<object>(SetRatioBoxed), typeof(double?), new string[]{
            StringTable.GetString(1522737344),
            StringTable.GetString(1522737342)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetCodecBoxed), new System.Action<object>(SetCodecBoxed), typeof(NullableSettings), new string[]{
            StringTable.GetString(1522737313),
            StringTable.GetString(1522731000)
        }));
        // From here to the end, each name array leaves the first slot as string.Empty and fills
        // only the second; every earlier binding fills both slots.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetPhase()), new System.Action<object>(SetPhaseBoxed), typeof(int?), new string[]{
            string.Empty,
            StringTable.GetString(1522737298)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetStepBoxed), new System.Action<object>(SetStepBoxed), typeof(int?), new string[]{
            string.Empty,
            StringTable.GetString(1522737285)
        }));
        // The setter is an inline lambda casting to ImageSource2, so any other object throws
        // InvalidCastException.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSourceBoxed), new System.Action<object>(value => SetSource((ImageSource2)value)), typeof(ImageSource2), new string[]{
            string.Empty,
            StringTable.GetString(1522737292)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetCursorBoxed), new System.Action<object>(SetCursorBoxed), typeof(int?), new string[]{
            string.Empty,
            StringTable.GetString(1522738039)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetDirtyBoxed), new System.Action<object>(SetDirtyBoxed), typeof(bool?), new string[]{
            string.Empty,
            StringTable.GetString(1522738046)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetPadding()), new System.Action<object>(SetPaddingBoxed), typeof(int?), new string[]{
            string.Empty,
            StringTable.GetString(1522738017)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetBias()), new System.Action<object>(SetBiasBoxed), typeof(int?), new string[]{
            string.Empty,
            StringTable.GetString(1522738024)
        }));
    }
    /// <summary>
    /// The public accessors read and write fields directly with no checks, so any value, whether
    /// negative, NaN or null, is stored as given and returned unchanged.
    /// </summary>
    public int? GetAlignment() {
        return alignment;
    }
    /// <summary>
    /// Direct calls and the alignment binding's setter both end here, so a later write through
    /// either path overwrites the earlier one.
    /// </summary>
    public void SetAlignment(int? value) {
        alignment = value;
    }
    public double? GetOpacity() {
        return opacity;
    }
    public void SetOpacity(double? value) {
        opacity = value;
    }
    public double? GetScale() {
        return scale;
    }
    public void SetScale(double? value) {
        scale = value;
    }
    public double? GetRotation() {
        return rotation;
    }
    public void SetRotation(double? value) {
        rotation = value;
    }
    public double? GetOffset() {
        return offset;
    }
    public void SetOffset(double? value) {
        offset = value;
    }
    public double? GetSpacing() {
        return spacing;
    }
    public void SetSpacing(double? value) {
        spacing = value;
    }
    public int? GetThickness() {
        return thickness;
    }
    public void SetThickness(int? value) {
        thickness = value;
    }
    public double? GetTolerance() {
        return tolerance;
    }
    public void SetTolerance(double? value) {
        tolerance = value;
    }
    public int? GetQuality() {
        return quality;
    }
    public void SetQuality(int? value) {
        quality = value;
    }
    public bool? GetVisible() {
        return visible;
    }
    public void SetVisible(bool? value) {
        visible = value;
    }
    public int? GetLevel() {
        return level;
    }
    public void SetLevel(int? value) {
        level = value;
    }
    public int? GetIndex() {
        return index;
    }
    public void SetIndex(int? value) {
        index = value;
    }
    public int? GetSize() {
        return size;
    }
    public void SetSize(int? value) {
        size = value;
    }
    public int? GetOrder() {
        return order;
    }
    public void SetOrder(int? value) {
        order = value;
    }
    public double? GetAngle() {
        return angle;
    }
    public void SetAngle(double? value) {
        angle = value;
    }
    public bool? GetLocked() {
        return locked;
    }
    public void SetLocked(bool? value) {
        locked = value;
    }
    public double? GetWeight() {
        return weight;
    }
    public void SetWeight(double? value) {
        weight = value;
    }
    /// <summary>
    /// Returns the stored list, not a copy; it is null until SetSamples or the samples binding
    /// assigns one.
    /// </summary>
    public List<double> GetSamples() {
        return samples;
    }
    /// <summary>
    /// Keeps the caller's list, so later edits through the caller's reference show up in
    /// GetSamples.
    /// </summary>
    public void SetSamples(List<double> value) {
        samples = value;
    }
    public List<double> GetCoordinates() {
        return coordinates;
    }
    public void SetCoordinates(List<double> value) {
        coordinates = value;
    }
    public List<double> GetValues() {
        return values;
    }
    public void SetValues(List<double> value) {
        values = value;
    }
    public int? GetMode() {
        return mode;
    }
    public void SetMode(int? value) {
        mode = value;
    }
    public bool? GetEnabled() {
        return enabled;
    }
    public void SetEnabled(bool? value) {
        enabled = value;
    }
    public int? GetFlags() {
        return flags;
    }
    public void SetFlags(int? value) {
        flags = value;
    }
    public bool? GetReversed() {
        return reversed;
    }
    public void SetReversed(bool? value) {
        reversed = value;
    }
    public int? GetChannel() {
        return channel;
    }
    public void SetChannel(int? value) {
        channel = value;
    }
    public int? GetStride() {
        return stride;
    }
    public void SetStride(int? value) {
        stride = value;
    }
    public bool? GetSmooth() {
        return smooth;
    }
    public void SetSmooth(bool? value) {
        smooth = value;
    }
    public bool? GetHidden() {
        return hidden;
    }
    public void SetHidden(bool? value) {
        hidden = value;
    }
    public double? GetRatio() {
        return ratio;
    }
    public void SetRatio(double? value) {
        ratio = value;
    }
    public NullableSettings GetCodec() {
        return codec;
    }
    /// <summary>
    /// Stores the given NullableSettings as is; the codec binding reaches this method through
    /// SetCodecBoxed.
    /// </summary>
    public void SetCodec(NullableSettings value) {
        codec = value;
    }
    public int? GetPhase() {
        return phase;
    }
    public void SetPhase(int? value) {
        phase = value;
    }
    public int? GetStep() {
        return step;
    }
    public void SetStep(int? value) {
        step = value;
    }
    /// <summary>
    /// Returns the same ImageSource2 reference that was passed to SetSource, so the holder and the
    /// caller share it.
    /// </summary>
    public ImageSource2 GetSource() {
        return source;
    }
    public void SetSource(ImageSource2 value) {
        source = value;
    }
    public int? GetCursor() {
        return cursor;
    }
    public void SetCursor(int? value) {
        cursor = value;
    }
    public bool? GetDirty() {
        return dirty;
    }
    public void SetDirty(bool? value) {
        dirty = value;
    }
    public int? GetPadding() {
        return padding;
    }
    public void SetPadding(int? value) {
        padding = value;
    }
    public int? GetBias() {
        return bias;
    }
    public void SetBias(int? value) {
        bias = value;
    }
    /// <summary>
    /// These private helpers adapt the typed accessors to the object-based delegates the bindings
    /// hold. Getters box the nullable result, and setters unbox it by casting.
    /// </summary>
    private object GetAlignmentBoxed() {
        return GetAlignment();
    }
    /// <summary>
    /// Unboxing to int? accepts only null or a boxed int. For example, null clears the field, a
    /// boxed 3 stores 3, and a boxed long or a string throws InvalidCastException.
    /// </summary>
    private void SetAlignmentBoxed(object value) {
        SetAlignment((int?)value);
    }
    private object GetOpacityBoxed() {
        return GetOpacity();
    }
    /// <summary>
    /// Needs a boxed double: 0.5 stores 0.5, but a boxed int 1 throws InvalidCastException, because
    /// unboxing does not convert between numeric types.
    /// </summary>
    private void SetOpacityBoxed(object value) {
        SetOpacity((double?)value);
    }
    /// <summary>
    /// Scale, rotation, offset, visible, level, size, mode, reversed, stride, smooth, phase,
    /// padding and bias have setter helpers only; their getter delegates are lambdas in the
    /// constructor.
    /// </summary>
    private void SetScaleBoxed(object value) {
        SetScale((double?)value);
    }
    private void SetRotationBoxed(object value) {
        SetRotation((double?)value);
    }
    private void SetOffsetBoxed(object value) {
        SetOffset((double?)value);
    }
    private object GetSpacingBoxed() {
        return GetSpacing();
    }
    private void SetSpacingBoxed(object value) {
        SetSpacing((double?)value);
    }
    private object GetThicknessBoxed() {
        return GetThickness();
    }
    private void SetThicknessBoxed(object value) {
        SetThickness((int?)value);
    }
    private object GetToleranceBoxed() {
        return GetTolerance();
    }
    private void SetToleranceBoxed(object value) {
        SetTolerance((double?)value);
    }
    private object GetQualityBoxed() {
        return GetQuality();
    }
    private void SetQualityBoxed(object value) {
        SetQuality((int?)value);
    }
    /// <summary>
    /// Unboxing to bool? accepts only null or a boxed bool; a boxed int such as 1 is not read as
    /// true and throws InvalidCastException.
    /// </summary>
    private void SetVisibleBoxed(object value) {
        SetVisible((bool?)value);
    }
    private void SetLevelBoxed(object value) {
        SetLevel((int?)value);
    }
    /// <summary>
    /// With index set to 7 this returns a boxed int 7, which can be unboxed with (int) or (int?);
    /// with index unset it returns null.
    /// </summary>
    private object GetIndexBoxed() {
        return GetIndex();
    }
    private void SetIndexBoxed(object value) {
        SetIndex((int?)value);
    }
    private void SetSizeBoxed(object value) {
        SetSize((int?)value);
    }
    private object GetOrderBoxed() {
        return GetOrder();
    }
    private void SetOrderBoxed(object value) {
        SetOrder((int?)value);
    }
    /// <summary>
    /// Angle, weight and source have getter helpers only; their setters are inline lambdas in the
    /// constructor that use the same casts.
    /// </summary>
    private object GetAngleBoxed() {
        return GetAngle();
    }
    private object GetLockedBoxed() {
        return GetLocked();
    }
    private void SetLockedBoxed(object value) {
        SetLocked((bool?)value);
    }
    private object GetWeightBoxed() {
        return GetWeight();
    }
    private object GetSamplesBoxed() {
        return GetSamples();
    }
    /// <summary>
    /// The cast is a reference conversion, so the given list is stored as is and null clears the
    /// setting.
    /// </summary>
    private void SetSamplesBoxed(object value) {
        SetSamples((List<double>)value);
    }
    private object GetCoordinatesBoxed() {
        return GetCoordinates();
    }
    private void SetCoordinatesBoxed(object value) {
        SetCoordinates((List<double>)value);
    }
    private object GetValuesBoxed() {
        return GetValues();
    }
    private void SetValuesBoxed(object value) {
        SetValues((List<double>)value);
    }
    private void SetModeBoxed(object value) {
        SetMode((int?)value);
    }
    /// <summary>
    /// An unset value comes back as null. Casting the result with (bool) then throws
    /// NullReferenceException, whereas casting with (bool?) yields null.
    /// </summary>
    private object GetEnabledBoxed() {
        return GetEnabled();
    }
    private void SetEnabledBoxed(object value) {
        SetEnabled((bool?)value);
    }
    private object GetFlagsBoxed() {
        return GetFlags();
    }
    private void SetFlagsBoxed(object value) {
        SetFlags((int?)value);
    }
    private void SetReversedBoxed(object value) {
        SetReversed((bool?)value);
    }
    private object GetChannelBoxed() {
        return GetChannel();
    }
    private void SetChannelBoxed(object value) {
        SetChannel((int?)value);
    }
    private void SetStrideBoxed(object value) {
        SetStride((int?)value);
    }
    private void SetSmoothBoxed(object value) {
        SetSmooth((bool?)value);
    }
    private object GetHiddenBoxed() {
        return GetHidden();
    }
    private void SetHiddenBoxed(object value) {
        SetHidden((bool?)value);
    }
    private object GetRatioBoxed() {
        return GetRatio();
    }
    private void SetRatioBoxed(object value) {
        SetRatio((double?)value);
    }
    private object GetCodecBoxed() {
        return GetCodec();
    }
    /// <summary>
    /// Casts to NullableSettings, so an object of another type throws InvalidCastException.
    /// </summary>
    private void SetCodecBoxed(object value) {
        SetCodec((NullableSettings)value);
    }
    private void SetPhaseBoxed(object value) {
        SetPhase((int?)value);
    }
    private object GetStepBoxed() {
        return GetStep();
    }
    private void SetStepBoxed(object value) {
        SetStep((int?)value);
    }
    private object GetSourceBoxed() {
        return GetSource();
    }
    private object GetCursorBoxed() {
        return GetCursor();
    }
    private void SetCursorBoxed(object value) {
        SetCursor((int?)value);
    }
    private object GetDirtyBoxed() {
        return GetDirty();
    }
    private void SetDirtyBoxed(object value) {
        SetDirty((bool?)value);
    }
    private void SetPaddingBoxed(object value) {
        SetPadding((int?)value);
    }
    private void SetBiasBoxed(object value) {
        SetBias((int?)value);
    }
}
