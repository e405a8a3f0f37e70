/*
 * Holds 81 nullable settings (29 of type int?, 18 of type double? and 34 of type bool?) and
 * publishes each through the inherited entries collection, so callers can reach them either
 * through typed methods or generically. The constructor appends one ActionBinding per field, in
 * the same numeric order as the fields. Each binding wraps a getter lambda that boxes the field to
 * object and a setter lambda that unboxes an object back to the field's nullable type. Each
 * binding also carries that nullable Type and two strings. Both access paths go through the same
 * public Get and Set methods, so they always read and write the same storage.
 */
using System;

/// <summary>
/// Sealed and internal, so its set of bindings is fixed by the constructor below and cannot be
/// extended by subclasses. The entries list it fills is declared in PropertyContainer, so the order
/// and contents seen through the base class come from the Add calls here, appended after anything
/// the base constructor may already hold.
/// </summary>
internal sealed class NullableSettings : PropertyContainer
{
    /// <summary>
    /// Every field is a Nullable value and starts as null, because the constructor never assigns
    /// one. Null here means the setting has never been given a value, which stays distinct from 0,
    /// 0.0 or false until a setter stores something.
    /// </summary>
    private int? intSetting01;
    /// <summary>
    /// Double-typed settings accept any double the caller supplies, including NaN, infinities and
    /// negative values, because the setters below store the argument with no range or finiteness
    /// check.
    /// </summary>
    private double? doubleSetting02;
    /// <summary>
    /// A bool? has three states, null, false and true. Code that tests it with GetValueOrDefault()
    /// or == true treats null the same as false, while HasValue tells the two apart.
    /// </summary>
    private bool? flagSetting03;
    private bool? flagSetting04;
    private bool? flagSetting05;
    private double? doubleSetting06;
    private double? doubleSetting07;
    private double? doubleSetting08;
    /// <summary>
    /// Int-typed settings cover the full Int32 range plus null, and nothing in this class clamps or
    /// validates them.
    /// </summary>
    private int? intSetting09;
    private double? doubleSetting10;
    private double? doubleSetting11;
    private int? intSetting12;
    private int? intSetting13;
    private int? intSetting14;
    private int? intSetting15;
    private int? intSetting16;
    private int? intSetting17;
    private double? doubleSetting18;
    private bool? flagSetting19;
    private bool? flagSetting20;
    private bool? flagSetting21;
    private bool? flagSetting22;
    private bool? flagSetting23;
    private bool? flagSetting24;
    private bool? flagSetting25;
    private bool? flagSetting26;
    private bool? flagSetting27;
    private bool? flagSetting28;
    private bool? flagSetting29;
    private bool? flagSetting30;
    private int? intSetting31;
    private bool? flagSetting32;
    private bool? flagSetting33;
    private bool? flagSetting34;
    private bool? flagSetting35;
    private int? intSetting36;
    private double? doubleSetting37;
    private int? intSetting38;
    private int? intSetting39;
    private int? intSetting40;
    private bool? flagSetting41;
    private int? intSetting42;
    private int? intSetting43;
    private int? intSetting44;
    private int? intSetting45;
    private int? intSetting46;
    private int? intSetting47;
    private int? intSetting48;
    private double? doubleSetting49;
    private double? doubleSetting50;
    private int? intSetting51;
    private bool? flagSetting52;
    private bool? flagSetting53;
    private bool? flagSetting54;
    private bool? flagSetting55;
    private bool? flagSetting56;
    private bool? flagSetting57;
    private int? intSetting58;
    private int? intSetting59;
    private double? doubleSetting60;
    private double? doubleSetting61;
    private double? doubleSetting62;
    /// <summary>
    /// This field and the ones after it are the settings whose bindings pass string.Empty as the
    /// first string instead of a StringTable lookup; their storage and accessors work exactly like
    /// the earlier ones.
    /// </summary>
    private int? intSetting63;
    private int? intSetting64;
    private int? intSetting65;
    private int? intSetting66;
    private double? doubleSetting67;
    private double? doubleSetting68;
    private bool? flagSetting69;
    private bool? flagSetting70;
    private bool? flagSetting71;
    private bool? flagSetting72;
    private bool? flagSetting73;
    private bool? flagSetting74;
    private int? intSetting75;
    private double? doubleSetting76;
    private double? doubleSetting77;
    private bool? flagSetting78;
    private int? intSetting79;
    private double? doubleSetting80;
    private bool? flagSetting81;

    /// <summary>
    /// Runs 81 Add calls in a fixed sequence: 01 to 81 in field order. A binding's position
    /// relative to the others therefore follows its setting number. For example, setting 05 is
    /// always the fifth binding this constructor appends. Reordering or inserting lines here
    /// changes those positions for any code that walks entries by index. Every
    /// StringTable.GetString call runs once, when the object is constructed. The resulting strings
    /// are stored in each binding's array rather than looked up again later.
    /// </summary>
    public NullableSettings()
    {
        // Worked trace for an int? binding. If intSetting01 is null, the getter lambda boxes it to
        // a null object reference. If it holds 7, the lambda yields a boxed int 7, not a boxed
        // int?. In the setter, (int?)value turns a null object into null and a boxed int 7 into 7.
        // A boxed long or double throws InvalidCastException, because unboxing does no numeric
        // conversion.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting01()), new Action<object>(value => SetIntSetting01((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522740218), StringTable.GetString(1522932355) }));
        // For a double? binding, the setter's (double?)value cast accepts only null or a boxed
        // double. Passing a boxed int such as 3 throws InvalidCastException instead of widening to
        // 3.0, so callers of the generic setter must box an actual double.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting02()), new Action<object>(value => SetDoubleSetting02((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522740207), StringTable.GetString(1522928618) }));
        // For a bool? binding, a stored false comes back from the getter as a boxed false, a
        // non-null object. Only an unset field comes back as a null reference. Code reading
        // through the binding must compare the unboxed value, not test the object for null, to
        // detect false.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting03()), new Action<object>(value => SetFlagSetting03((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522740121), StringTable.GetString(1522929846) }));
        // The typeof argument matches the cast inside the setter lambda on every line of this
        // constructor. A caller that converts input to the advertised Type before invoking the
        // setter will therefore pass the unbox. Changing one without the other breaks that
        // agreement.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting04()), new Action<object>(value => SetFlagSetting04((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522740110), StringTable.GetString(1522685393) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting05()), new Action<object>(value => SetFlagSetting05((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522739344), StringTable.GetString(1522683104) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting06()), new Action<object>(value => SetDoubleSetting06((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522740168), StringTable.GetString(1522687968) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting07()), new Action<object>(value => SetDoubleSetting07((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522737954), StringTable.GetString(1522738390) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting08()), new Action<object>(value => SetDoubleSetting08((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522737944), StringTable.GetString(1522737459) }));
        // Each lambda captures this, so the binding reads and writes this particular instance. As
        // long as entries holds the binding, the instance stays reachable through the captured
        // reference.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting09()), new Action<object>(value => SetIntSetting09((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522740158), StringTable.GetString(1522738762) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting10()), new Action<object>(value => SetDoubleSetting10((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522740188), StringTable.GetString(1522687784) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting11()), new Action<object>(value => SetDoubleSetting11((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522738164), StringTable.GetString(1522739027) }));
        // The bindings call the public Get and Set methods rather than touching fields directly.
        // Any logic later added to a setter, such as validation, will also run for writes made
        // through the binding.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting12()), new Action<object>(value => SetIntSetting12((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522738156), StringTable.GetString(1522737498) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting13()), new Action<object>(value => SetIntSetting13((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522739787), StringTable.GetString(1522737653) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting14()), new Action<object>(value => SetIntSetting14((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522739723), StringTable.GetString(1522737660) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting15()), new Action<object>(value => SetIntSetting15((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522738141), StringTable.GetString(1522737639) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting16()), new Action<object>(value => SetIntSetting16((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522738120), StringTable.GetString(1522737603) }));
        // The two strings for a binding come from separate StringTable.GetString calls with their
        // own keys. The array always has two elements, and nothing here checks that the returned
        // strings are unique across bindings.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting17()), new Action<object>(value => SetIntSetting17((int?)value)), typeof(int?), new string[] { StringTable.GetString(1523040930), StringTable.GetString(1522737582) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting18()), new Action<object>(value => SetDoubleSetting18((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522738092), StringTable.GetString(1522737553) }));
        // This is the start of the longest run of consecutive bool? bindings, flags 19 through 30.
        // Their setters accept only null or a boxed bool, so a boxed int such as 1 or 0 throws
        // instead of becoming true or false.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting19()), new Action<object>(value => SetFlagSetting19((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522738074), StringTable.GetString(1522737560) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting20()), new Action<object>(value => SetFlagSetting20((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522738058), StringTable.GetString(1522737539) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting21()), new Action<object>(value => SetFlagSetting21((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737769), StringTable.GetString(1522737256) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting22()), new Action<object>(value => SetFlagSetting22((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737731), StringTable.GetString(1522737235) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting23()), new Action<object>(value => SetFlagSetting23((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737722), StringTable.GetString(1522737224) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting24()), new Action<object>(value => SetFlagSetting24((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737707), StringTable.GetString(1522737196) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting25()), new Action<object>(value => SetFlagSetting25((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737691), StringTable.GetString(1522737154) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting26()), new Action<object>(value => SetFlagSetting26((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737672), StringTable.GetString(1522737397) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting27()), new Action<object>(value => SetFlagSetting27((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737916), StringTable.GetString(1522737366) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting28()), new Action<object>(value => SetFlagSetting28((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737890), StringTable.GetString(1522737880) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting29()), new Action<object>(value => SetFlagSetting29((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737859), StringTable.GetString(1522737829) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting30()), new Action<object>(value => SetFlagSetting30((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522737836), StringTable.GetString(1522737369) }));
        // A single int? binding sits between the flag runs. Position in this list and element type
        // are independent, so code that walks entries must read each binding's Type instead of
        // assuming a pattern.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting31()), new Action<object>(value => SetIntSetting31((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522737820), StringTable.GetString(1522737806) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting32()), new Action<object>(value => SetFlagSetting32((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752881), StringTable.GetString(1522737342) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting33()), new Action<object>(value => SetFlagSetting33((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752875), StringTable.GetString(1522731000) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting34()), new Action<object>(value => SetFlagSetting34((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752860), StringTable.GetString(1522737298) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting35()), new Action<object>(value => SetFlagSetting35((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752834), StringTable.GetString(1522737285) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting36()), new Action<object>(value => SetIntSetting36((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752823), StringTable.GetString(1522752815) }));
        // The one double? binding inside this stretch. Its getter returns a boxed double, so code
        // that casts every getter result to int? would fail here with InvalidCastException.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting37()), new Action<object>(value => SetDoubleSetting37((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522752790), StringTable.GetString(1522737292) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting38()), new Action<object>(value => SetIntSetting38((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752794), StringTable.GetString(1522738039) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting39()), new Action<object>(value => SetIntSetting39((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522753010), StringTable.GetString(1522738046) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting40()), new Action<object>(value => SetIntSetting40((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752995), StringTable.GetString(1522738017) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting41()), new Action<object>(value => SetFlagSetting41((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752960), StringTable.GetString(1522738024) }));
        // This run of seven consecutive int? bindings covers settings 42 through 48. They follow
        // the same boxing and unboxing rules as setting 01, including null passing through both
        // directions unchanged.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting42()), new Action<object>(value => SetIntSetting42((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752956), StringTable.GetString(1522975334) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting43()), new Action<object>(value => SetIntSetting43((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752917), StringTable.GetString(1522752896) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting44()), new Action<object>(value => SetIntSetting44((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752907), StringTable.GetString(1522975298) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting45()), new Action<object>(value => SetIntSetting45((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752610), StringTable.GetString(1522975292) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting46()), new Action<object>(value => SetIntSetting46((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752580), StringTable.GetString(1522752569) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting47()), new Action<object>(value => SetIntSetting47((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752544), StringTable.GetString(1522752538) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting48()), new Action<object>(value => SetIntSetting48((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752525), StringTable.GetString(1522752736) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting49()), new Action<object>(value => SetDoubleSetting49((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522752747), StringTable.GetString(1522752729) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting50()), new Action<object>(value => SetDoubleSetting50((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522752704), StringTable.GetString(1522975404) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting51()), new Action<object>(value => SetIntSetting51((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522752689), StringTable.GetString(1522752676) }));
        // Its first-string key falls outside the range used by its neighbours. It is still a plain
        // StringTable lookup, like the other entries before the empty-name group.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting52()), new Action<object>(value => SetFlagSetting52((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522739717), StringTable.GetString(1522975390) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting53()), new Action<object>(value => SetFlagSetting53((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752687), StringTable.GetString(1522752668) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting54()), new Action<object>(value => SetFlagSetting54((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522752647), StringTable.GetString(1522753398) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting55()), new Action<object>(value => SetFlagSetting55((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522753401), StringTable.GetString(1522753385) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting56()), new Action<object>(value => SetFlagSetting56((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522753360), StringTable.GetString(1522990406) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting57()), new Action<object>(value => SetFlagSetting57((bool?)value)), typeof(bool?), new string[] { StringTable.GetString(1522753356), StringTable.GetString(1522753338) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting58()), new Action<object>(value => SetIntSetting58((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522753325), StringTable.GetString(1522975337) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting59()), new Action<object>(value => SetIntSetting59((int?)value)), typeof(int?), new string[] { StringTable.GetString(1522753299), StringTable.GetString(1522753280) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting60()), new Action<object>(value => SetDoubleSetting60((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522753291), StringTable.GetString(1522975323) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting61()), new Action<object>(value => SetDoubleSetting61((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522753531), StringTable.GetString(1522975285) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting62()), new Action<object>(value => SetDoubleSetting62((double?)value)), typeof(double?), new string[] { StringTable.GetString(1522753514), StringTable.GetString(1522975271) }));
        // From here to the last Add, each binding's array has string.Empty as its first element
        // instead of a StringTable result. Only the second element comes from the table. Any code
        // that reads the first element gets a zero-length string for these 19 bindings, and the
        // array still has two elements.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting63()), new Action<object>(value => SetIntSetting63((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522753473) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting64()), new Action<object>(value => SetIntSetting64((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522753480) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting65()), new Action<object>(value => SetIntSetting65((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522975383) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting66()), new Action<object>(value => SetIntSetting66((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522753459) }));
        // The getter, setter and Type of this double? binding work exactly as in the earlier
        // double? entries. The empty first string changes only what the array carries.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting67()), new Action<object>(value => SetDoubleSetting67((double?)value)), typeof(double?), new string[] { string.Empty, StringTable.GetString(1522975361) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting68()), new Action<object>(value => SetDoubleSetting68((double?)value)), typeof(double?), new string[] { string.Empty, StringTable.GetString(1522990451) }));
        // Empty-name flag bindings, settings 69 through 74. The same three-state rule applies: a
        // stored false unboxes as false, and only an unset flag yields null.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting69()), new Action<object>(value => SetFlagSetting69((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522990445) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting70()), new Action<object>(value => SetFlagSetting70((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522990431) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting71()), new Action<object>(value => SetFlagSetting71((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753466) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting72()), new Action<object>(value => SetFlagSetting72((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753453) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting73()), new Action<object>(value => SetFlagSetting73((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753428) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting74()), new Action<object>(value => SetFlagSetting74((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753439) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting75()), new Action<object>(value => SetIntSetting75((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522753414) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting76()), new Action<object>(value => SetDoubleSetting76((double?)value)), typeof(double?), new string[] { string.Empty, StringTable.GetString(1522753417) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting77()), new Action<object>(value => SetDoubleSetting77((double?)value)), typeof(double?), new string[] { string.Empty, StringTable.GetString(1522753136) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting78()), new Action<object>(value => SetFlagSetting78((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753147) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetIntSetting79()), new Action<object>(value => SetIntSetting79((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522753122) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetDoubleSetting80()), new Action<object>(value => SetDoubleSetting80((double?)value)), typeof(double?), new string[] { string.Empty, StringTable.GetString(1522753109) }));
        // This is the last binding appended, so it sits after all the others this constructor
        // adds. A new setting added below it keeps every existing binding's relative position
        // unchanged.
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetFlagSetting81()), new Action<object>(value => SetFlagSetting81((bool?)value)), typeof(bool?), new string[] { string.Empty, StringTable.GetString(1522753116) }));
    }

    /// <summary>
    /// Each Get method returns the field as is, null included, and each Set method overwrites it,
    /// null included. There is no change notification, no validation and no locking. If two threads
    /// call the same setter at once, the last write wins. Calling a setter with null resets a
    /// setting to the unset state it had after construction.
    /// </summary>
    public int? GetIntSetting01() { return intSetting01; }
    /// <summary>
    /// Stores the argument with no range check. Any int, including int.MinValue or a negative
    /// number, is kept as is and returned unchanged by the matching getter.
    /// </summary>
    public void SetIntSetting01(int? value) { intSetting01 = value; }

    /// <summary>
    /// Returns null until SetDoubleSetting02 or its binding's setter stores a value. A stored NaN
    /// is returned as NaN, and NaN compares unequal even to itself.
    /// </summary>
    public double? GetDoubleSetting02() { return doubleSetting02; }
    public void SetDoubleSetting02(double? value) { doubleSetting02 = value; }

    /// <summary>
    /// The typed getter returns bool?, with null still distinct from false. Boxing happens only
    /// when the value is read through the binding's getter lambda.
    /// </summary>
    public bool? GetFlagSetting03() { return flagSetting03; }
    public void SetFlagSetting03(bool? value) { flagSetting03 = value; }

    public bool? GetFlagSetting04() { return flagSetting04; }
    public void SetFlagSetting04(bool? value) { flagSetting04 = value; }

    public bool? GetFlagSetting05() { return flagSetting05; }
    /// <summary>
    /// Setting null through this method or through the binding leaves the field in the same state.
    /// Both paths end in this assignment.
    /// </summary>
    public void SetFlagSetting05(bool? value) { flagSetting05 = value; }

    public double? GetDoubleSetting06() { return doubleSetting06; }
    public void SetDoubleSetting06(double? value) { doubleSetting06 = value; }

    public double? GetDoubleSetting07() { return doubleSetting07; }
    public void SetDoubleSetting07(double? value) { doubleSetting07 = value; }

    public double? GetDoubleSetting08() { return doubleSetting08; }
    public void SetDoubleSetting08(double? value) { doubleSetting08 = value; }

    public int? GetIntSetting09() { return intSetting09; }
    /// <summary>
    /// Called directly, this setter takes an int? and needs no cast. Called through the binding,
    /// the object argument is unboxed first, so an invalid boxed type throws before this method
    /// runs and the field keeps its previous value.
    /// </summary>
    public void SetIntSetting09(int? value) { intSetting09 = value; }

    public double? GetDoubleSetting10() { return doubleSetting10; }
    public void SetDoubleSetting10(double? value) { doubleSetting10 = value; }

    public double? GetDoubleSetting11() { return doubleSetting11; }
    public void SetDoubleSetting11(double? value) { doubleSetting11 = value; }

    public int? GetIntSetting12() { return intSetting12; }
    public void SetIntSetting12(int? value) { intSetting12 = value; }

    public int? GetIntSetting13() { return intSetting13; }
    public void SetIntSetting13(int? value) { intSetting13 = value; }

    public int? GetIntSetting14() { return intSetting14; }
    public void SetIntSetting14(int? value) { intSetting14 = value; }

    public int? GetIntSetting15() { return intSetting15; }
    public void SetIntSetting15(int? value) { intSetting15 = value; }

    public int? GetIntSetting16() { return intSetting16; }
    public void SetIntSetting16(int? value) { intSetting16 = value; }

    public int? GetIntSetting17() { return intSetting17; }
    public void SetIntSetting17(int? value) { intSetting17 = value; }

    /// <summary>
    /// Like every double setter here, this stores the exact double passed. Nothing rounds it or
    /// converts it from another unit.
    /// </summary>
    public double? GetDoubleSetting18() { return doubleSetting18; }
    public void SetDoubleSetting18(double? value) { doubleSetting18 = value; }

    public bool? GetFlagSetting19() { return flagSetting19; }
    public void SetFlagSetting19(bool? value) { flagSetting19 = value; }

    public bool? GetFlagSetting20() { return flagSetting20; }
    public void SetFlagSetting20(bool? value) { flagSetting20 = value; }

    public bool? GetFlagSetting21() { return flagSetting21; }
    public void SetFlagSetting21(bool? value) { flagSetting21 = value; }

    public bool? GetFlagSetting22() { return flagSetting22; }
    public void SetFlagSetting22(bool? value) { flagSetting22 = value; }

    public bool? GetFlagSetting23() { return flagSetting23; }
    public void SetFlagSetting23(bool? value) { flagSetting23 = value; }

    public bool? GetFlagSetting24() { return flagSetting24; }
    public void SetFlagSetting24(bool? value) { flagSetting24 = value; }

    public bool? GetFlagSetting25() { return flagSetting25; }
    public void SetFlagSetting25(bool? value) { flagSetting25 = value; }

    public bool? GetFlagSetting26() { return flagSetting26; }
    public void SetFlagSetting26(bool? value) { flagSetting26 = value; }

    public bool? GetFlagSetting27() { return flagSetting27; }
    public void SetFlagSetting27(bool? value) { flagSetting27 = value; }

    public bool? GetFlagSetting28() { return flagSetting28; }
    public void SetFlagSetting28(bool? value) { flagSetting28 = value; }

    public bool? GetFlagSetting29() { return flagSetting29; }
    public void SetFlagSetting29(bool? value) { flagSetting29 = value; }

    public bool? GetFlagSetting30() { return flagSetting30; }
    public void SetFlagSetting30(bool? value) { flagSetting30 = value; }

    /// <summary>
    /// The int? accessor pair sitting between the flag runs. Its getter returns null until set, so
    /// callers must handle HasValue or use GetValueOrDefault() with their own default.
    /// </summary>
    public int? GetIntSetting31() { return intSetting31; }
    public void SetIntSetting31(int? value) { intSetting31 = value; }

    public bool? GetFlagSetting32() { return flagSetting32; }
    public void SetFlagSetting32(bool? value) { flagSetting32 = value; }

    public bool? GetFlagSetting33() { return flagSetting33; }
    public void SetFlagSetting33(bool? value) { flagSetting33 = value; }

    public bool? GetFlagSetting34() { return flagSetting34; }
    public void SetFlagSetting34(bool? value) { flagSetting34 = value; }

    public bool? GetFlagSetting35() { return flagSetting35; }
    public void SetFlagSetting35(bool? value) { flagSetting35 = value; }

    public int? GetIntSetting36() { return intSetting36; }
    public void SetIntSetting36(int? value) { intSetting36 = value; }

    /// <summary>
    /// Accessors for the lone double? setting among the flags. Through the binding, its value is
    /// boxed as double, not int, which matters to code that switches on the runtime type of getter
    /// results.
    /// </summary>
    public double? GetDoubleSetting37() { return doubleSetting37; }
    public void SetDoubleSetting37(double? value) { doubleSetting37 = value; }

    public int? GetIntSetting38() { return intSetting38; }
    public void SetIntSetting38(int? value) { intSetting38 = value; }

    public int? GetIntSetting39() { return intSetting39; }
    public void SetIntSetting39(int? value) { intSetting39 = value; }

    public int? GetIntSetting40() { return intSetting40; }
    public void SetIntSetting40(int? value) { intSetting40 = value; }

    public bool? GetFlagSetting41() { return flagSetting41; }
    public void SetFlagSetting41(bool? value) { flagSetting41 = value; }

    /// <summary>
    /// Setters 42 to 48 behave identically: each replaces only its own field. Setting one never
    /// alters another, because there is no shared state between them.
    /// </summary>
    public int? GetIntSetting42() { return intSetting42; }
    public void SetIntSetting42(int? value) { intSetting42 = value; }

    public int? GetIntSetting43() { return intSetting43; }
    public void SetIntSetting43(int? value) { intSetting43 = value; }

    public int? GetIntSetting44() { return intSetting44; }
    public void SetIntSetting44(int? value) { intSetting44 = value; }

    public int? GetIntSetting45() { return intSetting45; }
    public void SetIntSetting45(int? value) { intSetting45 = value; }

    public int? GetIntSetting46() { return intSetting46; }
    public void SetIntSetting46(int? value) { intSetting46 = value; }

    public int? GetIntSetting47() { return intSetting47; }
    public void SetIntSetting47(int? value) { intSetting47 = value; }

    public int? GetIntSetting48() { return intSetting48; }
    public void SetIntSetting48(int? value) { intSetting48 = value; }

    /// <summary>
    /// Returns the stored double? unchanged. If the setting was never written, the result is null
    /// rather than 0.0, so arithmetic on it with nullable operators yields null.
    /// </summary>
    public double? GetDoubleSetting49() { return doubleSetting49; }
    public void SetDoubleSetting49(double? value) { doubleSetting49 = value; }

    public double? GetDoubleSetting50() { return doubleSetting50; }
    public void SetDoubleSetting50(double? value) { doubleSetting50 = value; }

    public int? GetIntSetting51() { return intSetting51; }
    public void SetIntSetting51(int? value) { intSetting51 = value; }

    public bool? GetFlagSetting52() { return flagSetting52; }
    public void SetFlagSetting52(bool? value) { flagSetting52 = value; }

    public bool? GetFlagSetting53() { return flagSetting53; }
    public void SetFlagSetting53(bool? value) { flagSetting53 = value; }

    public bool? GetFlagSetting54() { return flagSetting54; }
    public void SetFlagSetting54(bool? value) { flagSetting54 = value; }

    public bool? GetFlagSetting55() { return flagSetting55; }
    public void SetFlagSetting55(bool? value) { flagSetting55 = value; }

    /// <summary>
    /// Flag accessors keep whatever was last written. Writing the same value twice has no effect
    /// beyond the second assignment, because nothing tracks changes.
    /// </summary>
    public bool? GetFlagSetting56() { return flagSetting56; }
    public void SetFlagSetting56(bool? value) { flagSetting56 = value; }

    public bool? GetFlagSetting57() { return flagSetting57; }
    public void SetFlagSetting57(bool? value) { flagSetting57 = value; }

    public int? GetIntSetting58() { return intSetting58; }
    public void SetIntSetting58(int? value) { intSetting58 = value; }

    public int? GetIntSetting59() { return intSetting59; }
    public void SetIntSetting59(int? value) { intSetting59 = value; }

    public double? GetDoubleSetting60() { return doubleSetting60; }
    public void SetDoubleSetting60(double? value) { doubleSetting60 = value; }

    public double? GetDoubleSetting61() { return doubleSetting61; }
    public void SetDoubleSetting61(double? value) { doubleSetting61 = value; }

    public double? GetDoubleSetting62() { return doubleSetting62; }
    public void SetDoubleSetting62(double? value) { doubleSetting62 = value; }

    /// <summary>
    /// First of the accessor pairs whose bindings carry an empty first string. The methods behave
    /// exactly like earlier ones, so direct callers see no difference from the other settings.
    /// </summary>
    public int? GetIntSetting63() { return intSetting63; }
    public void SetIntSetting63(int? value) { intSetting63 = value; }

    public int? GetIntSetting64() { return intSetting64; }
    public void SetIntSetting64(int? value) { intSetting64 = value; }

    public int? GetIntSetting65() { return intSetting65; }
    public void SetIntSetting65(int? value) { intSetting65 = value; }

    public int? GetIntSetting66() { return intSetting66; }
    public void SetIntSetting66(int? value) { intSetting66 = value; }

    /// <summary>
    /// Double accessors in the empty-name group. Because the binding setter unboxes strictly, a
    /// caller writing through it must supply a boxed double. For example, 1.5 is accepted, while a
    /// boxed float 1.5f throws.
    /// </summary>
    public double? GetDoubleSetting67() { return doubleSetting67; }
    public void SetDoubleSetting67(double? value) { doubleSetting67 = value; }

    public double? GetDoubleSetting68() { return doubleSetting68; }
    public void SetDoubleSetting68(double? value) { doubleSetting68 = value; }

    /// <summary>
    /// Flags 69 through 74 are plain three-state storage. Only what the caller writes changes them,
    /// and nothing resets them to null except an explicit null assignment.
    /// </summary>
    public bool? GetFlagSetting69() { return flagSetting69; }
    public void SetFlagSetting69(bool? value) { flagSetting69 = value; }

    public bool? GetFlagSetting70() { return flagSetting70; }
    public void SetFlagSetting70(bool? value) { flagSetting70 = value; }

    public bool? GetFlagSetting71() { return flagSetting71; }
    public void SetFlagSetting71(bool? value) { flagSetting71 = value; }

    public bool? GetFlagSetting72() { return flagSetting72; }
    public void SetFlagSetting72(bool? value) { flagSetting72 = value; }

    public bool? GetFlagSetting73() { return flagSetting73; }
    public void SetFlagSetting73(bool? value) { flagSetting73 = value; }

    public bool? GetFlagSetting74() { return flagSetting74; }
    public void SetFlagSetting74(bool? value) { flagSetting74 = value; }

    /// <summary>
    /// Int accessor for setting 75. A stored 0 comes back as 0 with HasValue true, not as null.
    /// </summary>
    public int? GetIntSetting75() { return intSetting75; }
    public void SetIntSetting75(int? value) { intSetting75 = value; }

    public double? GetDoubleSetting76() { return doubleSetting76; }
    public void SetDoubleSetting76(double? value) { doubleSetting76 = value; }

    public double? GetDoubleSetting77() { return doubleSetting77; }
    public void SetDoubleSetting77(double? value) { doubleSetting77 = value; }

    /// <summary>
    /// A lone bool? accessor pair between numeric settings. Its binding advertises typeof(bool?),
    /// matching this method's parameter type.
    /// </summary>
    public bool? GetFlagSetting78() { return flagSetting78; }
    public void SetFlagSetting78(bool? value) { flagSetting78 = value; }

    public int? GetIntSetting79() { return intSetting79; }
    public void SetIntSetting79(int? value) { intSetting79 = value; }

    /// <summary>
    /// Returns exactly what SetDoubleSetting80 last stored, or null if it was never called since
    /// construction.
    /// </summary>
    public double? GetDoubleSetting80() { return doubleSetting80; }
    public void SetDoubleSetting80(double? value) { doubleSetting80 = value; }

    /// <summary>
    /// Accessors for the last setting, paired with the last binding appended by the constructor.
    /// Like every other pair, the getter returns the field untouched and the setter assigns without
    /// checks.
    /// </summary>
    public bool? GetFlagSetting81() { return flagSetting81; }
    public void SetFlagSetting81(bool? value) { flagSetting81 = value; }
}
