/// <summary>
/// Holds thirty-seven optional values, each in its own private field with a public getter and
/// setter pair, plus private object-typed wrappers that box and unbox through those same accessors.
/// Most fields are nullable int, double or bool, where null means no value is stored; three hold
/// lists of doubles, and one each holds a Descriptor2 and a TextHolder2. No accessor validates or
/// converts anything, so whatever a setter receives is exactly what the getter later returns.
/// </summary>
internal sealed class ObjectProperties : ElementContainer
{
    /// <summary>
    /// Starts as null, like every nullable field here, because nothing in this class assigns it
    /// before SetSetting01 runs.
    /// </summary>
    private System.Nullable<int> setting01;
    private System.Nullable<double> setting02;
    private System.Nullable<double> setting03;
    private System.Nullable<double> setting04;
    private System.Nullable<double> setting05;
    private System.Nullable<double> setting06;
    private System.Nullable<int> setting07;
    private System.Nullable<double> setting08;
    private System.Nullable<int> setting09;
    private System.Nullable<bool> setting10;
    private System.Nullable<int> setting11;
    private System.Nullable<int> setting12;
    private System.Nullable<int> setting13;
    private System.Nullable<int> setting14;
    private System.Nullable<double> setting15;
    private System.Nullable<bool> setting16;
    private System.Nullable<double> setting17;
    /// <summary>
    /// The three list fields start as null rather than empty, so a getter called before its setter
    /// returns null, and enumerating that result would throw.
    /// </summary>
    private System.Collections.Generic.List<double> setting18;
    private System.Collections.Generic.List<double> setting19;
    private System.Collections.Generic.List<double> setting20;
    private System.Nullable<int> setting21;
    private System.Nullable<bool> setting22;
    private System.Nullable<int> setting23;
    private System.Nullable<bool> setting24;
    private System.Nullable<int> setting25;
    private System.Nullable<int> setting26;
    private System.Nullable<bool> setting27;
    private System.Nullable<bool> setting28;
    private System.Nullable<double> setting29;
    /// <summary>
    /// Kept exactly as SetSetting30 supplies it; nothing here reads or checks its contents.
    /// </summary>
    private Descriptor2 setting30;
    private System.Nullable<int> setting31;
    private System.Nullable<int> setting32;
    /// <summary>
    /// Kept exactly as SetSetting33 supplies it, with no checks on its contents.
    /// </summary>
    private TextHolder2 setting33;
    private System.Nullable<int> setting34;
    private System.Nullable<bool> setting35;
    private System.Nullable<int> setting36;
    private System.Nullable<int> setting37;
    
    /// <summary>
    /// Returns the stored nullable unchanged. HasValue is false both before any set and after null
    /// is set, and no default is filled in.
    /// </summary>
    public System.Nullable<int> GetSetting01()
    {
        System.Nullable<int> value = setting01;
        return value;
    }
    
    /// <summary>
    /// Accepts any int or null with no range check, so -1 or 0 is stored as given; passing null
    /// clears the setting.
    /// </summary>
    public void SetSetting01(System.Nullable<int> value)
    {
        setting01 = value;
    }
    
    /// <summary>
    /// A NaN or an infinity stored earlier comes back unchanged, since no value is tested on either
    /// side.
    /// </summary>
    public System.Nullable<double> GetSetting02()
    {
        System.Nullable<double> value = setting02;
        return value;
    }
    
    /// <summary>
    /// Replaces the old value outright: setting 1.5 then 2.0 leaves 2.0, with no merging.
    /// </summary>
    public void SetSetting02(System.Nullable<double> value)
    {
        setting02 = value;
    }
    
    public System.Nullable<double> GetSetting03()
    {
        System.Nullable<double> value = setting03;
        return value;
    }
    
    public void SetSetting03(System.Nullable<double> value)
    {
        setting03 = value;
    }
    
    public System.Nullable<double> GetSetting04()
    {
        System.Nullable<double> value = setting04;
        return value;
    }
    
    public void SetSetting04(System.Nullable<double> value)
    {
        setting04 = value;
    }
    
    public System.Nullable<double> GetSetting05()
    {
        System.Nullable<double> value = setting05;
        return value;
    }
    
    public void SetSetting05(System.Nullable<double> value)
    {
        setting05 = value;
    }
    
    public System.Nullable<double> GetSetting06()
    {
        System.Nullable<double> value = setting06;
        return value;
    }
    
    public void SetSetting06(System.Nullable<double> value)
    {
        setting06 = value;
    }
    
    /// <summary>
    /// An unset value read with GetValueOrDefault becomes 0, so callers that must tell 0 apart from
    /// unset should check HasValue first.
    /// </summary>
    public System.Nullable<int> GetSetting07()
    {
        System.Nullable<int> value = setting07;
        return value;
    }
    
    public void SetSetting07(System.Nullable<int> value)
    {
        setting07 = value;
    }
    
    public System.Nullable<double> GetSetting08()
    {
        System.Nullable<double> value = setting08;
        return value;
    }
    
    public void SetSetting08(System.Nullable<double> value)
    {
        setting08 = value;
    }
    
    /// <summary>
    /// Reading .Value on the returned nullable throws InvalidOperationException when nothing is
    /// set.
    /// </summary>
    public System.Nullable<int> GetSetting09()
    {
        System.Nullable<int> value = setting09;
        return value;
    }
    
    public void SetSetting09(System.Nullable<int> value)
    {
        setting09 = value;
    }
    
    /// <summary>
    /// A nullable bool has three states: true, false and null. Null stays distinct from false
    /// because no default is applied.
    /// </summary>
    public System.Nullable<bool> GetSetting10()
    {
        System.Nullable<bool> value = setting10;
        return value;
    }
    
    public void SetSetting10(System.Nullable<bool> value)
    {
        setting10 = value;
    }
    
    public System.Nullable<int> GetSetting11()
    {
        System.Nullable<int> value = setting11;
        return value;
    }
    
    public void SetSetting11(System.Nullable<int> value)
    {
        setting11 = value;
    }
    
    public System.Nullable<int> GetSetting12()
    {
        System.Nullable<int> value = setting12;
        return value;
    }
    
    public void SetSetting12(System.Nullable<int> value)
    {
        setting12 = value;
    }
    
    public System.Nullable<int> GetSetting13()
    {
        System.Nullable<int> value = setting13;
        return value;
    }
    
    public void SetSetting13(System.Nullable<int> value)
    {
        setting13 = value;
    }
    
    public System.Nullable<int> GetSetting14()
    {
        System.Nullable<int> value = setting14;
        return value;
    }
    
    public void SetSetting14(System.Nullable<int> value)
    {
        setting14 = value;
    }
    
    public System.Nullable<double> GetSetting15()
    {
        System.Nullable<double> value = setting15;
        return value;
    }
    
    public void SetSetting15(System.Nullable<double> value)
    {
        setting15 = value;
    }
    
    public System.Nullable<bool> GetSetting16()
    {
        System.Nullable<bool> value = setting16;
        return value;
    }
    
    public void SetSetting16(System.Nullable<bool> value)
    {
        setting16 = value;
    }
    
    public System.Nullable<double> GetSetting17()
    {
        System.Nullable<double> value = setting17;
        return value;
    }
    
    public void SetSetting17(System.Nullable<double> value)
    {
        setting17 = value;
    }
    
    /// <summary>
    /// Returns the stored list itself, not a copy. Adding 2.5 to the returned list is seen by the
    /// next GetSetting18 call.
    /// </summary>
    public System.Collections.Generic.List<double> GetSetting18()
    {
        System.Collections.Generic.List<double> value = setting18;
        return value;
    }
    
    /// <summary>
    /// Keeps the caller's list instance, so later edits the caller makes to it show through
    /// GetSetting18; null clears the setting.
    /// </summary>
    public void SetSetting18(System.Collections.Generic.List<double> value)
    {
        setting18 = value;
    }
    
    public System.Collections.Generic.List<double> GetSetting19()
    {
        System.Collections.Generic.List<double> value = setting19;
        return value;
    }
    
    public void SetSetting19(System.Collections.Generic.List<double> value)
    {
        setting19 = value;
    }
    
    /// <summary>
    /// Shares the same list instance with every caller, so two callers editing it see each other's
    /// changes.
    /// </summary>
    public System.Collections.Generic.List<double> GetSetting20()
    {
        System.Collections.Generic.List<double> value = setting20;
        return value;
    }
    
    public void SetSetting20(System.Collections.Generic.List<double> value)
    {
        setting20 = value;
    }
    
    public System.Nullable<int> GetSetting21()
    {
        System.Nullable<int> value = setting21;
        return value;
    }
    
    public void SetSetting21(System.Nullable<int> value)
    {
        setting21 = value;
    }
    
    /// <summary>
    /// Nullable bools combine with &amp; and | using three-valued logic, so null &amp; false gives
    /// false while null &amp; true gives null.
    /// </summary>
    public System.Nullable<bool> GetSetting22()
    {
        System.Nullable<bool> value = setting22;
        return value;
    }
    
    public void SetSetting22(System.Nullable<bool> value)
    {
        setting22 = value;
    }
    
    public System.Nullable<int> GetSetting23()
    {
        System.Nullable<int> value = setting23;
        return value;
    }
    
    public void SetSetting23(System.Nullable<int> value)
    {
        setting23 = value;
    }
    
    public System.Nullable<bool> GetSetting24()
    {
        System.Nullable<bool> value = setting24;
        return value;
    }
    
    public void SetSetting24(System.Nullable<bool> value)
    {
        setting24 = value;
    }
    
    public System.Nullable<int> GetSetting25()
    {
        System.Nullable<int> value = setting25;
        return value;
    }
    
    public void SetSetting25(System.Nullable<int> value)
    {
        setting25 = value;
    }
    
    public System.Nullable<int> GetSetting26()
    {
        System.Nullable<int> value = setting26;
        return value;
    }
    
    public void SetSetting26(System.Nullable<int> value)
    {
        setting26 = value;
    }
    
    public System.Nullable<bool> GetSetting27()
    {
        System.Nullable<bool> value = setting27;
        return value;
    }
    
    public void SetSetting27(System.Nullable<bool> value)
    {
        setting27 = value;
    }
    
    /// <summary>
    /// Returns null when unset, so using the result as a condition needs GetValueOrDefault or a
    /// comparison such as == true.
    /// </summary>
    public System.Nullable<bool> GetSetting28()
    {
        System.Nullable<bool> value = setting28;
        return value;
    }
    
    public void SetSetting28(System.Nullable<bool> value)
    {
        setting28 = value;
    }
    
    public System.Nullable<double> GetSetting29()
    {
        System.Nullable<double> value = setting29;
        return value;
    }
    
    public void SetSetting29(System.Nullable<double> value)
    {
        setting29 = value;
    }
    
    /// <summary>
    /// Returns whatever SetSetting30 last stored, or the type's default if it was never called.
    /// </summary>
    public Descriptor2 GetSetting30()
    {
        Descriptor2 value = setting30;
        return value;
    }
    
    public void SetSetting30(Descriptor2 value)
    {
        setting30 = value;
    }
    
    public System.Nullable<int> GetSetting31()
    {
        System.Nullable<int> value = setting31;
        return value;
    }
    
    public void SetSetting31(System.Nullable<int> value)
    {
        setting31 = value;
    }
    
    public System.Nullable<int> GetSetting32()
    {
        System.Nullable<int> value = setting32;
        return value;
    }
    
    public void SetSetting32(System.Nullable<int> value)
    {
        setting32 = value;
    }
    
    public TextHolder2 GetSetting33()
    {
        TextHolder2 value = setting33;
        return value;
    }
    
    /// <summary>
    /// Stores any TextHolder2 as given, including a null one when the type allows it.
    /// </summary>
    public void SetSetting33(TextHolder2 value)
    {
        setting33 = value;
    }
    
    public System.Nullable<int> GetSetting34()
    {
        System.Nullable<int> value = setting34;
        return value;
    }
    
    public void SetSetting34(System.Nullable<int> value)
    {
        setting34 = value;
    }
    
    public System.Nullable<bool> GetSetting35()
    {
        System.Nullable<bool> value = setting35;
        return value;
    }
    
    public void SetSetting35(System.Nullable<bool> value)
    {
        setting35 = value;
    }
    
    public System.Nullable<int> GetSetting36()
    {
        System.Nullable<int> value = setting36;
        return value;
    }
    
    public void SetSetting36(System.Nullable<int> value)
    {
        setting36 = value;
    }
    
    public System.Nullable<int> GetSetting37()
    {
        System.Nullable<int> value = setting37;
        return value;
    }
    
    public void SetSetting37(System.Nullable<int> value)
    {
        setting37 = value;
    }
    
    /// <summary>
    /// Boxing a nullable int yields a null reference when it has no value and a boxed int when it
    /// does. Callers therefore see either null or an int, never a boxed Nullable.
    /// </summary>
    private object GetSetting01Boxed()
    {
        object value = GetSetting01();
        return value;
    }
    
    /// <summary>
    /// The cast unboxes: null becomes an empty nullable and a boxed int becomes that value. Any
    /// other type, such as a boxed long 5L or a string, throws InvalidCastException before the
    /// field changes.
    /// </summary>
    private void SetSetting01Boxed(object value)
    {
        SetSetting01((System.Nullable<int>)value);
    }
    
    /// <summary>
    /// A stored 2.5 boxes to a boxed double 2.5, while an unset setting02 boxes to null, not to NaN
    /// or 0.
    /// </summary>
    private object GetSetting02Boxed()
    {
        object value = GetSetting02();
        return value;
    }
    
    /// <summary>
    /// Unboxing needs the exact type. A boxed double 1.5 is stored, but a boxed int 1 throws
    /// InvalidCastException instead of widening to 1.0.
    /// </summary>
    private void SetSetting02Boxed(object value)
    {
        SetSetting02((System.Nullable<double>)value);
    }
    
    private object GetSetting03Boxed()
    {
        object value = GetSetting03();
        return value;
    }
    
    private void SetSetting03Boxed(object value)
    {
        SetSetting03((System.Nullable<double>)value);
    }
    
    private object GetSetting04Boxed()
    {
        object value = GetSetting04();
        return value;
    }
    
    private void SetSetting04Boxed(object value)
    {
        SetSetting04((System.Nullable<double>)value);
    }
    
    private object GetSetting05Boxed()
    {
        object value = GetSetting05();
        return value;
    }
    
    private void SetSetting05Boxed(object value)
    {
        SetSetting05((System.Nullable<double>)value);
    }
    
    private object GetSetting06Boxed()
    {
        object value = GetSetting06();
        return value;
    }
    
    /// <summary>
    /// A boxed float 1.5f also throws here, since unboxing does not convert float to double.
    /// </summary>
    private void SetSetting06Boxed(object value)
    {
        SetSetting06((System.Nullable<double>)value);
    }
    
    private object GetSetting07Boxed()
    {
        object value = GetSetting07();
        return value;
    }
    
    private void SetSetting07Boxed(object value)
    {
        SetSetting07((System.Nullable<int>)value);
    }
    
    private object GetSetting08Boxed()
    {
        object value = GetSetting08();
        return value;
    }
    
    private void SetSetting08Boxed(object value)
    {
        SetSetting08((System.Nullable<double>)value);
    }
    
    /// <summary>
    /// Boxing round-trips: passing this method's result to SetSetting09Boxed stores the same value
    /// or the same unset state.
    /// </summary>
    private object GetSetting09Boxed()
    {
        object value = GetSetting09();
        return value;
    }
    
    private void SetSetting09Boxed(object value)
    {
        SetSetting09((System.Nullable<int>)value);
    }
    
    /// <summary>
    /// Boxes to null, true or false, so a caller comparing the object with false must also handle
    /// null.
    /// </summary>
    private object GetSetting10Boxed()
    {
        object value = GetSetting10();
        return value;
    }
    
    /// <summary>
    /// Only a boxed bool or null is accepted. A boxed int 1 or 0 throws InvalidCastException rather
    /// than becoming true or false.
    /// </summary>
    private void SetSetting10Boxed(object value)
    {
        SetSetting10((System.Nullable<bool>)value);
    }
    
    private object GetSetting11Boxed()
    {
        object value = GetSetting11();
        return value;
    }
    
    private void SetSetting11Boxed(object value)
    {
        SetSetting11((System.Nullable<int>)value);
    }
    
    private object GetSetting12Boxed()
    {
        object value = GetSetting12();
        return value;
    }
    
    private void SetSetting12Boxed(object value)
    {
        SetSetting12((System.Nullable<int>)value);
    }
    
    private object GetSetting13Boxed()
    {
        object value = GetSetting13();
        return value;
    }
    
    private void SetSetting13Boxed(object value)
    {
        SetSetting13((System.Nullable<int>)value);
    }
    
    private object GetSetting14Boxed()
    {
        object value = GetSetting14();
        return value;
    }
    
    private void SetSetting14Boxed(object value)
    {
        SetSetting14((System.Nullable<int>)value);
    }
    
    private object GetSetting15Boxed()
    {
        object value = GetSetting15();
        return value;
    }
    
    private void SetSetting15Boxed(object value)
    {
        SetSetting15((System.Nullable<double>)value);
    }
    
    private object GetSetting16Boxed()
    {
        object value = GetSetting16();
        return value;
    }
    
    private void SetSetting16Boxed(object value)
    {
        SetSetting16((System.Nullable<bool>)value);
    }
    
    private object GetSetting17Boxed()
    {
        object value = GetSetting17();
        return value;
    }
    
    private void SetSetting17Boxed(object value)
    {
        SetSetting17((System.Nullable<double>)value);
    }
    
    /// <summary>
    /// Returns the same list instance as GetSetting18, typed as object; no boxing happens because a
    /// list is a reference type.
    /// </summary>
    private object GetSetting18Boxed()
    {
        object value = GetSetting18();
        return value;
    }
    
    /// <summary>
    /// Accepts null or a List of double. A double array or a List of float throws
    /// InvalidCastException, and setting18 keeps its old value.
    /// </summary>
    private void SetSetting18Boxed(object value)
    {
        SetSetting18((System.Collections.Generic.List<double>)value);
    }
    
    /// <summary>
    /// Typed as object but still the live list, so casting it back and editing it changes
    /// setting19.
    /// </summary>
    private object GetSetting19Boxed()
    {
        object value = GetSetting19();
        return value;
    }
    
    /// <summary>
    /// Passing the object from GetSetting19Boxed back in restores the same list instance, not a
    /// copy of it.
    /// </summary>
    private void SetSetting19Boxed(object value)
    {
        SetSetting19((System.Collections.Generic.List<double>)value);
    }
    
    private object GetSetting20Boxed()
    {
        object value = GetSetting20();
        return value;
    }
    
    private void SetSetting20Boxed(object value)
    {
        SetSetting20((System.Collections.Generic.List<double>)value);
    }
    
    private object GetSetting21Boxed()
    {
        object value = GetSetting21();
        return value;
    }
    
    private void SetSetting21Boxed(object value)
    {
        SetSetting21((System.Nullable<int>)value);
    }
    
    private object GetSetting22Boxed()
    {
        object value = GetSetting22();
        return value;
    }
    
    private void SetSetting22Boxed(object value)
    {
        SetSetting22((System.Nullable<bool>)value);
    }
    
    private object GetSetting23Boxed()
    {
        object value = GetSetting23();
        return value;
    }
    
    private void SetSetting23Boxed(object value)
    {
        SetSetting23((System.Nullable<int>)value);
    }
    
    private object GetSetting24Boxed()
    {
        object value = GetSetting24();
        return value;
    }
    
    private void SetSetting24Boxed(object value)
    {
        SetSetting24((System.Nullable<bool>)value);
    }
    
    private object GetSetting25Boxed()
    {
        object value = GetSetting25();
        return value;
    }
    
    /// <summary>
    /// A boxed short 5 throws here too; only an exact boxed int unboxes to a nullable int.
    /// </summary>
    private void SetSetting25Boxed(object value)
    {
        SetSetting25((System.Nullable<int>)value);
    }
    
    private object GetSetting26Boxed()
    {
        object value = GetSetting26();
        return value;
    }
    
    private void SetSetting26Boxed(object value)
    {
        SetSetting26((System.Nullable<int>)value);
    }
    
    private object GetSetting27Boxed()
    {
        object value = GetSetting27();
        return value;
    }
    
    private void SetSetting27Boxed(object value)
    {
        SetSetting27((System.Nullable<bool>)value);
    }
    
    private object GetSetting28Boxed()
    {
        object value = GetSetting28();
        return value;
    }
    
    private void SetSetting28Boxed(object value)
    {
        SetSetting28((System.Nullable<bool>)value);
    }
    
    private object GetSetting29Boxed()
    {
        object value = GetSetting29();
        return value;
    }
    
    private void SetSetting29Boxed(object value)
    {
        SetSetting29((System.Nullable<double>)value);
    }
    
    /// <summary>
    /// Returns the stored value typed as object, boxing it first if Descriptor2 is a value type.
    /// </summary>
    private object GetSetting30Boxed()
    {
        object value = GetSetting30();
        return value;
    }
    
    /// <summary>
    /// The cast throws InvalidCastException when the object is of some other type, leaving
    /// setting30 unchanged.
    /// </summary>
    private void SetSetting30Boxed(object value)
    {
        SetSetting30((Descriptor2)value);
    }
    
    /// <summary>
    /// A stored 42 comes back as a boxed int 42, which callers must unbox as int, not as long.
    /// </summary>
    private object GetSetting31Boxed()
    {
        object value = GetSetting31();
        return value;
    }
    
    private void SetSetting31Boxed(object value)
    {
        SetSetting31((System.Nullable<int>)value);
    }
    
    private object GetSetting32Boxed()
    {
        object value = GetSetting32();
        return value;
    }
    
    private void SetSetting32Boxed(object value)
    {
        SetSetting32((System.Nullable<int>)value);
    }
    
    /// <summary>
    /// Returns setting33 typed as object; callers cast it back to TextHolder2 to use it.
    /// </summary>
    private object GetSetting33Boxed()
    {
        object value = GetSetting33();
        return value;
    }
    
    /// <summary>
    /// Throws InvalidCastException for any object that is not a TextHolder2, and setting33 then
    /// keeps its previous value.
    /// </summary>
    private void SetSetting33Boxed(object value)
    {
        SetSetting33((TextHolder2)value);
    }
    
    private object GetSetting34Boxed()
    {
        object value = GetSetting34();
        return value;
    }
    
    private void SetSetting34Boxed(object value)
    {
        SetSetting34((System.Nullable<int>)value);
    }
    
    private object GetSetting35Boxed()
    {
        object value = GetSetting35();
        return value;
    }
    
    /// <summary>
    /// A string such as "true" is not parsed; it throws InvalidCastException like any other object
    /// that is not a bool.
    /// </summary>
    private void SetSetting35Boxed(object value)
    {
        SetSetting35((System.Nullable<bool>)value);
    }
    
    /// <summary>
    /// An unset setting36 boxes to a null reference, so passing that back through SetSetting36Boxed
    /// restores the unset state.
    /// </summary>
    private object GetSetting36Boxed()
    {
        object value = GetSetting36();
        return value;
    }
    
    private void SetSetting36Boxed(object value)
    {
        SetSetting36((System.Nullable<int>)value);
    }
    
    private object GetSetting37Boxed()
    {
        object value = GetSetting37();
        return value;
    }
    
    /// <summary>
    /// Like the other int wrappers, this takes null or a boxed int. A boxed double 3.0 throws
    /// instead of becoming 3.
    /// </summary>
    private void SetSetting37Boxed(object value)
    {
        SetSetting37((System.Nullable<int>)value);
    }
}
