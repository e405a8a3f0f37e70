/// <summary>
/// Holds a fixed set of nullable integer, floating-point and boolean settings, three lists of
/// doubles, and one value each of the types BindingTarget and NameWrapper. Each setting can be
/// reached in two ways: through a typed public pair of read and write methods, or through an
/// object-based getter and setter. The constructor adds every object-based pair to the inherited
/// adhe collection as delegates bound to this instance. Each entry also carries the setting's
/// declared type and two strings from StringTable. Both paths share the same backing fields, so a
/// write through one is seen by the other, and no setting is validated or given a default.
/// </summary>
internal sealed class SettingsRecord : SettingsBase
{
    /// <summary>
    /// Every field keeps its language default, so each value-type setting starts as an empty
    /// nullable and each reference-typed one starts as a null reference. A read before any write
    /// returns null.
    /// </summary>
    private int? threshold;
    private double? ratio;
    private double? scale;
    private double? offset;
    private double? weight;
    private double? tolerance;
    private int? depth;
    private double? gain;
    private int? width;
    private bool? enabled;
    private int? height;
    private int? margin;
    private int? padding;
    private int? limit;
    private double? delay;
    private bool? visible;
    private double? rate;
    /// <summary>
    /// The three lists are never allocated here. Samples(), Readings() and Trail() return null
    /// until a list is passed in. The setter keeps the caller's own list instance, so later changes
    /// the caller makes to that list show up through this record.
    /// </summary>
    private System.Collections.Generic.List<double> samples;
    private System.Collections.Generic.List<double> readings;
    private System.Collections.Generic.List<double> trail;
    private int? priority;
    private bool? locked;
    private int? index;
    private bool? flagged;
    private int? start;
    private int? end;
    private bool? active;
    private bool? hidden;
    private double? bias;
    /// <summary>
    /// Extent and placement hold references that are stored exactly as given, with no copy.
    /// </summary>
    private BindingTarget extent;
    private int? minimum;
    private int? maximum;
    private NameWrapper placement;
    private int? count;
    private bool? sticky;
    private int? columns;
    private int? rows;
    /// <summary>
    /// Adds one BindingDescriptor per backing field, thirty-seven in all, in the same order as the
    /// fields are declared. Each descriptor gets method-group delegates for reading and writing,
    /// the typeof of the field, and a two-element string array. Because the delegates capture this
    /// instance, reading through a descriptor later returns what the record holds at that moment,
    /// not the value it had at construction.
    /// </summary>
    public SettingsRecord()
    {
        // The typeof argument is kept equal to the cast in the matching Set method, here int?. A
        // descriptor whose type disagreed with its setter would let a caller pass a value of the
        // advertised type that the setter then rejects with InvalidCastException.
        adhe.Add(new BindingDescriptor(GetThreshold, SetThreshold, typeof(int?), new[] { StringTable.DecodeString(2109651311), StringTable.DecodeString(2109500516) }));
        adhe.Add(new BindingDescriptor(GetRatio, SetRatio, typeof(double?), new[] { StringTable.DecodeString(2109651075), StringTable.DecodeString(2109497394) }));
        adhe.Add(new BindingDescriptor(GetScale, SetScale, typeof(double?), new[] { StringTable.DecodeString(2109651125), StringTable.DecodeString(2109652216) }));
        adhe.Add(new BindingDescriptor(GetOffset, SetOffset, typeof(double?), new[] { StringTable.DecodeString(2109651115), StringTable.DecodeString(2109651978) }));
        adhe.Add(new BindingDescriptor(GetWeight, SetWeight, typeof(double?), new[] { StringTable.DecodeString(2109651163), StringTable.DecodeString(2109649586) }));
        adhe.Add(new BindingDescriptor(GetTolerance, SetTolerance, typeof(double?), new[] { StringTable.DecodeString(2109651145), StringTable.DecodeString(2109652018) }));
        adhe.Add(new BindingDescriptor(GetDepth, SetDepth, typeof(int?), new[] { StringTable.DecodeString(2109649185), StringTable.DecodeString(2109652026) }));
        adhe.Add(new BindingDescriptor(GetGain, SetGain, typeof(double?), new[] { StringTable.DecodeString(2109645859), StringTable.DecodeString(2109649389) }));
        adhe.Add(new BindingDescriptor(GetWidth, SetWidth, typeof(int?), new[] { StringTable.DecodeString(2109652869), StringTable.DecodeString(2109649653) }));
        // Boolean settings are registered as bool?, matching the unboxing cast in SetEnabled and
        // the other bool? setters.
        adhe.Add(new BindingDescriptor(GetEnabled, SetEnabled, typeof(bool?), new[] { StringTable.DecodeString(2109651198), StringTable.DecodeString(2109649232) }));
        adhe.Add(new BindingDescriptor(GetHeight, SetHeight, typeof(int?), new[] { StringTable.DecodeString(2109650962), StringTable.DecodeString(2109649829) }));
        adhe.Add(new BindingDescriptor(GetMargin, SetMargin, typeof(int?), new[] { StringTable.DecodeString(2109650955), StringTable.DecodeString(2109649402) }));
        adhe.Add(new BindingDescriptor(GetPadding, SetPadding, typeof(int?), new[] { StringTable.DecodeString(2109651003), StringTable.DecodeString(2109649240) }));
        adhe.Add(new BindingDescriptor(GetLimit, SetLimit, typeof(int?), new[] { StringTable.DecodeString(2109650984), StringTable.DecodeString(2109649217) }));
        adhe.Add(new BindingDescriptor(GetDelay, SetDelay, typeof(double?), new[] { StringTable.DecodeString(2109651009), StringTable.DecodeString(2109649230) }));
        adhe.Add(new BindingDescriptor(GetVisible, SetVisible, typeof(bool?), new[] { StringTable.DecodeString(2109649271), StringTable.DecodeString(2109649042) }));
        adhe.Add(new BindingDescriptor(GetRate, SetRate, typeof(double?), new[] { StringTable.DecodeString(2109649051), StringTable.DecodeString(2109649079) }));
        // List-valued settings are registered with the closed type List<double>. Their setters
        // cast by reference conversion, so null passes through, while a different list type such
        // as List<int> throws InvalidCastException.
        adhe.Add(new BindingDescriptor(GetSamples, SetSamples, typeof(System.Collections.Generic.List<double>), new[] { StringTable.DecodeString(2109651020), StringTable.DecodeString(2109649084) }));
        adhe.Add(new BindingDescriptor(GetReadings, SetReadings, typeof(System.Collections.Generic.List<double>), new[] { StringTable.DecodeString(2109651042), StringTable.DecodeString(2109649173) }));
        adhe.Add(new BindingDescriptor(GetTrail, SetTrail, typeof(System.Collections.Generic.List<double>), new[] { StringTable.DecodeString(2109652886), StringTable.DecodeString(2109649061) }));
        adhe.Add(new BindingDescriptor(GetPriority, SetPriority, typeof(int?), new[] { StringTable.DecodeString(2109649106), StringTable.DecodeString(2109649100) }));
        adhe.Add(new BindingDescriptor(GetLocked, SetLocked, typeof(bool?), new[] { StringTable.DecodeString(2109652923), StringTable.DecodeString(2109649141) }));
        adhe.Add(new BindingDescriptor(GetIndex, SetIndex, typeof(int?), new[] { StringTable.DecodeString(2109649122), StringTable.DecodeString(2109649132) }));
        adhe.Add(new BindingDescriptor(GetFlagged, SetFlagged, typeof(bool?), new[] { StringTable.DecodeString(2109648917), StringTable.DecodeString(2109648904) }));
        adhe.Add(new BindingDescriptor(GetStart, SetStart, typeof(int?), new[] { StringTable.DecodeString(2109648945), StringTable.DecodeString(2109648938) }));
        adhe.Add(new BindingDescriptor(GetEnd, SetEnd, typeof(int?), new[] { StringTable.DecodeString(2109652954), StringTable.DecodeString(2109648979) }));
        adhe.Add(new BindingDescriptor(GetActive, SetActive, typeof(bool?), new[] { StringTable.DecodeString(2109648984), StringTable.DecodeString(2109649014) }));
        adhe.Add(new BindingDescriptor(GetHidden, SetHidden, typeof(bool?), new[] { StringTable.DecodeString(2109652937), StringTable.DecodeString(2109649023) }));
        adhe.Add(new BindingDescriptor(GetBias, SetBias, typeof(double?), new[] { StringTable.DecodeString(2109648996), StringTable.DecodeString(2109650846) }));
        adhe.Add(new BindingDescriptor(GetExtent, SetExtent, typeof(BindingTarget), new[] { StringTable.DecodeString(2109650823), StringTable.DecodeString(2109654484) }));
        adhe.Add(new BindingDescriptor(GetMinimum, SetMinimum, typeof(int?), new[] { StringTable.DecodeString(2109650874), StringTable.DecodeString(2109645905) }));
        adhe.Add(new BindingDescriptor(GetMaximum, SetMaximum, typeof(int?), new[] { string.Empty, StringTable.DecodeString(2109650899) }));
        adhe.Add(new BindingDescriptor(GetPlacement, SetPlacement, typeof(NameWrapper), new[] { string.Empty, StringTable.DecodeString(2109650904) }));
        adhe.Add(new BindingDescriptor(GetCount, SetCount, typeof(int?), new[] { string.Empty, StringTable.DecodeString(2109650881) }));
        adhe.Add(new BindingDescriptor(GetSticky, SetSticky, typeof(bool?), new[] { string.Empty, StringTable.DecodeString(2109650894) }));
        adhe.Add(new BindingDescriptor(GetColumns, SetColumns, typeof(int?), new[] { string.Empty, StringTable.DecodeString(2109650935) }));
        adhe.Add(new BindingDescriptor(GetRows, SetRows, typeof(int?), new[] { string.Empty, StringTable.DecodeString(2109650940) }));
    }
    /// <summary>
    /// Each setting is a pair of overloads sharing one name. The parameterless form returns the
    /// field, and the one-argument form overwrites it. Passing null is accepted and is the only way
    /// to clear a setting back to its initial state.
    /// </summary>
    public int? Threshold() => threshold;
    public void Threshold(int? a) => threshold = a;

    public double? Ratio() => ratio;
    public void Ratio(double? a) => ratio = a;

    public double? Scale() => scale;
    public void Scale(double? a) => scale = a;

    public double? Offset() => offset;
    public void Offset(double? a) => offset = a;

    public double? Weight() => weight;
    public void Weight(double? a) => weight = a;

    public double? Tolerance() => tolerance;
    public void Tolerance(double? a) => tolerance = a;

    public int? Depth() => depth;
    public void Depth(int? a) => depth = a;

    public double? Gain() => gain;
    public void Gain(double? a) => gain = a;

    public int? Width() => width;
    public void Width(int? a) => width = a;

    public bool? Enabled() => enabled;
    public void Enabled(bool? a) => enabled = a;

    public int? Height() => height;
    public void Height(int? a) => height = a;

    public int? Margin() => margin;
    public void Margin(int? a) => margin = a;

    public int? Padding() => padding;
    public void Padding(int? a) => padding = a;

    public int? Limit() => limit;
    public void Limit(int? a) => limit = a;

    public double? Delay() => delay;
    public void Delay(double? a) => delay = a;

    public bool? Visible() => visible;
    public void Visible(bool? a) => visible = a;

    public double? Rate() => rate;
    public void Rate(double? a) => rate = a;

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that adds to or removes from it
    /// changes this record's contents directly.
    /// </summary>
    public System.Collections.Generic.List<double> Samples() => samples;
    public void Samples(System.Collections.Generic.List<double> a) => samples = a;

    public System.Collections.Generic.List<double> Readings() => readings;
    public void Readings(System.Collections.Generic.List<double> a) => readings = a;

    public System.Collections.Generic.List<double> Trail() => trail;
    public void Trail(System.Collections.Generic.List<double> a) => trail = a;

    public int? Priority() => priority;
    public void Priority(int? a) => priority = a;

    public bool? Locked() => locked;
    public void Locked(bool? a) => locked = a;

    public int? Index() => index;
    public void Index(int? a) => index = a;

    public bool? Flagged() => flagged;
    public void Flagged(bool? a) => flagged = a;

    public int? Start() => start;
    public void Start(int? a) => start = a;

    public int? End() => end;
    public void End(int? a) => end = a;

    public bool? Active() => active;
    public void Active(bool? a) => active = a;

    public bool? Hidden() => hidden;
    public void Hidden(bool? a) => hidden = a;

    public double? Bias() => bias;
    public void Bias(double? a) => bias = a;

    public BindingTarget Extent() => extent;
    public void Extent(BindingTarget a) => extent = a;

    /// <summary>
    /// Minimum and maximum are stored independently, and nothing enforces minimum &lt;= maximum.
    /// The same holds for start and end, and for width, height, rows and columns, none of which are
    /// checked for sign.
    /// </summary>
    public int? Minimum() => minimum;
    public void Minimum(int? a) => minimum = a;

    public int? Maximum() => maximum;
    public void Maximum(int? a) => maximum = a;

    public NameWrapper Placement() => placement;
    public void Placement(NameWrapper a) => placement = a;

    public int? Count() => count;
    public void Count(int? a) => count = a;

    public bool? Sticky() => sticky;
    public void Sticky(bool? a) => sticky = a;

    public int? Columns() => columns;
    public void Columns(int? a) => columns = a;

    public int? Rows() => rows;
    public void Rows(int? a) => rows = a;

    /// <summary>
    /// Untyped getter handed to the threshold descriptor. Boxing an int? yields a null reference
    /// when the field is empty and a boxed int otherwise. So a stored 5 comes back as (object)5,
    /// never as a boxed Nullable, and callers can test for null directly.
    /// </summary>
    private object GetThreshold() => Threshold();
    /// <summary>
    /// The (int?) cast unboxes. A null becomes an empty int?, and a boxed int is stored. Any other
    /// boxed type, including a boxed long or short, throws InvalidCastException, because unboxing
    /// requires the exact underlying type.
    /// </summary>
    private void SetThreshold(object a) => Threshold((int?)a);

    private object GetRatio() => Ratio();
    /// <summary>
    /// The same unboxing rule applies to double?. SetRatio((object)2.0) stores 2.0, but
    /// SetRatio((object)2) throws, because a boxed int cannot be unboxed as double even though int
    /// converts to double implicitly in typed code.
    /// </summary>
    private void SetRatio(object a) => Ratio((double?)a);

    private object GetScale() => Scale();
    private void SetScale(object a) => Scale((double?)a);

    private object GetOffset() => Offset();
    private void SetOffset(object a) => Offset((double?)a);

    private object GetWeight() => Weight();
    private void SetWeight(object a) => Weight((double?)a);

    private object GetTolerance() => Tolerance();
    private void SetTolerance(object a) => Tolerance((double?)a);

    private object GetDepth() => Depth();
    private void SetDepth(object a) => Depth((int?)a);

    private object GetGain() => Gain();
    private void SetGain(object a) => Gain((double?)a);

    private object GetWidth() => Width();
    private void SetWidth(object a) => Width((int?)a);

    private object GetEnabled() => Enabled();
    /// <summary>
    /// bool? setters accept only null or a boxed bool. A boxed 0 or 1 throws InvalidCastException
    /// rather than mapping to false or true.
    /// </summary>
    private void SetEnabled(object a) => Enabled((bool?)a);

    private object GetHeight() => Height();
    private void SetHeight(object a) => Height((int?)a);

    private object GetMargin() => Margin();
    private void SetMargin(object a) => Margin((int?)a);

    private object GetPadding() => Padding();
    private void SetPadding(object a) => Padding((int?)a);

    private object GetLimit() => Limit();
    private void SetLimit(object a) => Limit((int?)a);

    private object GetDelay() => Delay();
    private void SetDelay(object a) => Delay((double?)a);

    private object GetVisible() => Visible();
    private void SetVisible(object a) => Visible((bool?)a);

    private object GetRate() => Rate();
    private void SetRate(object a) => Rate((double?)a);

    private object GetSamples() => Samples();
    /// <summary>
    /// Unlike the nullable setters, this cast does not unbox. It checks that the object is a
    /// List&lt;double&gt; and stores that same reference.
    /// </summary>
    private void SetSamples(object a) => Samples((System.Collections.Generic.List<double>)a);

    private object GetReadings() => Readings();
    private void SetReadings(object a) => Readings((System.Collections.Generic.List<double>)a);

    private object GetTrail() => Trail();
    private void SetTrail(object a) => Trail((System.Collections.Generic.List<double>)a);

    private object GetPriority() => Priority();
    private void SetPriority(object a) => Priority((int?)a);

    private object GetLocked() => Locked();
    private void SetLocked(object a) => Locked((bool?)a);

    private object GetIndex() => Index();
    private void SetIndex(object a) => Index((int?)a);

    private object GetFlagged() => Flagged();
    private void SetFlagged(object a) => Flagged((bool?)a);

    private object GetStart() => Start();
    private void SetStart(object a) => Start((int?)a);

    private object GetEnd() => End();
    private void SetEnd(object a) => End((int?)a);

    private object GetActive() => Active();
    private void SetActive(object a) => Active((bool?)a);

    private object GetHidden() => Hidden();
    private void SetHidden(object a) => Hidden((bool?)a);

    private object GetBias() => Bias();
    private void SetBias(object a) => Bias((double?)a);

    private object GetExtent() => Extent();
    /// <summary>
    /// The cast is the only check on values written through the extent descriptor. Whatever object
    /// passes it is stored as is, with no copy.
    /// </summary>
    private void SetExtent(object a) => Extent((BindingTarget)a);

    private object GetMinimum() => Minimum();
    private void SetMinimum(object a) => Minimum((int?)a);

    private object GetMaximum() => Maximum();
    private void SetMaximum(object a) => Maximum((int?)a);

    private object GetPlacement() => Placement();
    private void SetPlacement(object a) => Placement((NameWrapper)a);

    private object GetCount() => Count();
    private void SetCount(object a) => Count((int?)a);

    private object GetSticky() => Sticky();
    private void SetSticky(object a) => Sticky((bool?)a);

    private object GetColumns() => Columns();
    private void SetColumns(object a) => Columns((int?)a);

    /// <summary>
    /// Last pair in the registration order. Adding a setting means adding five things: a field, a
    /// public overload pair, a private Get/Set pair here, and a descriptor in the constructor. The
    /// typeof, the field type and the cast in the setter must all stay in step.
    /// </summary>
    private object GetRows() => Rows();
    private void SetRows(object a) => Rows((int?)a);
}
