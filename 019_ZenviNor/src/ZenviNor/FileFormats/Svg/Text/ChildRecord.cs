/*
 * Holds eighty-one independent optional values, each an int?, double? or bool?, on one object that
 * derives from ComponentBase2. Every value is stored in its own field and reached through a public
 * get/set pair with the matching nullable type. A second, private pair per value passes the same
 * data as object: the getter boxes the stored value and the setter unboxes its argument before
 * calling the typed setter. All of these methods read or write their own field, so values can be
 * set in any order and one never affects another.
 */
namespace ZenviNor.FileFormats.Svg.Text
{
    /// <summary>
    /// No constructor is declared, so a new instance starts with every field null. Nothing in the
    /// class ties one value to another, so no call order is needed between any two setters. Sealed
    /// and internal, so it cannot be subclassed and is visible only inside its assembly. Whatever
    /// ComponentBase2 supplies is inherited but not touched by the members here.
    /// </summary>
    internal sealed class ChildRecord : ComponentBase2
    {
        /// <summary>
        /// Every field is a Nullable struct, so null (HasValue false) can mean "never set" apart
        /// from a real 0, 0.0 or false. For example, a fresh instance returns null from GetValue01,
        /// while after SetValue01(0) it returns 0 with HasValue true.
        /// </summary>
        private int? value01;
        /// <summary>
        /// A double? field takes any double the caller passes, including NaN, negative values and
        /// infinities, because the setter does no range check. Code reading value02 must handle
        /// those values itself.
        /// </summary>
        private double? value02;
        /// <summary>
        /// A bool? field has three states: null, false and true. A test such as GetValue03() ==
        /// true is false both for false and for null, so callers that must tell "unset" from
        /// "false" need to check HasValue.
        /// </summary>
        private bool? value03;
        private bool? value04;
        private bool? value05;
        private double? value06;
        private double? value07;
        private double? value08;
        /// <summary>
        /// Changing a field's type means changing three places together: the field, its public
        /// getter and setter signatures, and the cast in its boxed setter. If the cast is left
        /// behind, the boxed setter either stops compiling or throws at run time.
        /// </summary>
        private int? value09;
        private double? value10;
        private double? value11;
        private int? value12;
        private int? value13;
        /// <summary>
        /// Fields are declared in numeric order, and their types follow no fixed pattern: value19
        /// to value30 are all bool?, while value31 is int? and value32 to value35 are bool? again.
        /// Check the declared type of each field before calling its setter through the object path.
        /// </summary>
        private int? value14;
        private int? value15;
        private int? value16;
        private int? value17;
        private double? value18;
        private bool? value19;
        private bool? value20;
        private bool? value21;
        private bool? value22;
        private bool? value23;
        private bool? value24;
        private bool? value25;
        private bool? value26;
        private bool? value27;
        private bool? value28;
        private bool? value29;
        private bool? value30;
        /// <summary>
        /// The int? and double? fields are interleaved here: value36 is int?, value37 double?,
        /// value38 to value40 int?. The public setters accept an int for a double? parameter
        /// through implicit conversion, but the boxed setters do not, so the mix matters only on
        /// the object path.
        /// </summary>
        private int? value31;
        private bool? value32;
        private bool? value33;
        private bool? value34;
        private bool? value35;
        private int? value36;
        private double? value37;
        private int? value38;
        private int? value39;
        private int? value40;
        private bool? value41;
        private int? value42;
        private int? value43;
        /// <summary>
        /// value49 and value50 are double?, set between runs of int? fields. Like every other field
        /// here, each is null until its setter is called.
        /// </summary>
        private int? value44;
        private int? value45;
        private int? value46;
        private int? value47;
        private int? value48;
        private double? value49;
        private double? value50;
        private int? value51;
        private bool? value52;
        private bool? value53;
        private bool? value54;
        private bool? value55;
        private bool? value56;
        private bool? value57;
        private int? value58;
        private int? value59;
        private double? value60;
        private double? value61;
        private double? value62;
        private int? value63;
        /// <summary>
        /// value69 to value74 form a run of six bool? fields. As elsewhere, each keeps its own
        /// state and setting one leaves the others unchanged.
        /// </summary>
        private int? value64;
        private int? value65;
        private int? value66;
        private double? value67;
        private double? value68;
        private bool? value69;
        private bool? value70;
        private bool? value71;
        private bool? value72;
        private bool? value73;
        private bool? value74;
        /// <summary>
        /// The last fields mix types again: value79 int?, value80 double?, value81 bool?. All
        /// eighty-one fields are reachable only through the accessors below.
        /// </summary>
        private int? value75;
        private double? value76;
        private double? value77;
        private bool? value78;
        private int? value79;
        private double? value80;
        private bool? value81;

        /// <summary>
        /// Each public getter returns a copy of its field, because Nullable&lt;T&gt; is a value
        /// type. Changing the returned value does not change the object, so the matching setter
        /// must be called to store a change.
        /// </summary>
        public int? GetValue01() { return value01; }
        /// <summary>
        /// Each public setter overwrites its field with no check and no notice, so the last write
        /// wins. Passing null clears the value back to the unset state of a new instance.
        /// </summary>
        public void SetValue01(int? value) { value01 = value; }
        /// <summary>
        /// The typed path converts numbers at compile time. SetValue02(3) compiles and stores 3.0,
        /// because int converts implicitly to double?. The boxed setter below does not do this.
        /// </summary>
        public double? GetValue02() { return value02; }
        public void SetValue02(double? value) { value02 = value; }
        public bool? GetValue03() { return value03; }
        public void SetValue03(bool? value) { value03 = value; }
        public bool? GetValue04() { return value04; }
        public void SetValue04(bool? value) { value04 = value; }
        public bool? GetValue05() { return value05; }
        public void SetValue05(bool? value) { value05 = value; }
        public double? GetValue06() { return value06; }
        public void SetValue06(double? value) { value06 = value; }
        public double? GetValue07() { return value07; }
        public void SetValue07(double? value) { value07 = value; }
        public double? GetValue08() { return value08; }
        public void SetValue08(double? value) { value08 = value; }
        /// <summary>
        /// value09 is an int? among double? fields, so SetValue09(2.5) does not compile: there is
        /// no implicit conversion from double to int?. The caller must round or cast explicitly and
        /// pick how the fraction is dropped.
        /// </summary>
        public int? GetValue09() { return value09; }
        public void SetValue09(int? value) { value09 = value; }
        public double? GetValue10() { return value10; }
        public void SetValue10(double? value) { value10 = value; }
        public double? GetValue11() { return value11; }
        public void SetValue11(double? value) { value11 = value; }
        public int? GetValue12() { return value12; }
        public void SetValue12(int? value) { value12 = value; }
        public int? GetValue13() { return value13; }
        public void SetValue13(int? value) { value13 = value; }
        public int? GetValue14() { return value14; }
        public void SetValue14(int? value) { value14 = value; }
        public int? GetValue15() { return value15; }
        public void SetValue15(int? value) { value15 = value; }
        public int? GetValue16() { return value16; }
        public void SetValue16(int? value) { value16 = value; }
        public int? GetValue17() { return value17; }
        public void SetValue17(int? value) { value17 = value; }
        public double? GetValue18() { return value18; }
        public void SetValue18(double? value) { value18 = value; }
        /// <summary>
        /// From SetValue19 to SetValue30 every setter takes bool?. Only true, false or null can be
        /// stored, and text such as "true" must be parsed by the caller first.
        /// </summary>
        public bool? GetValue19() { return value19; }
        public void SetValue19(bool? value) { value19 = value; }
        public bool? GetValue20() { return value20; }
        public void SetValue20(bool? value) { value20 = value; }
        public bool? GetValue21() { return value21; }
        public void SetValue21(bool? value) { value21 = value; }
        public bool? GetValue22() { return value22; }
        public void SetValue22(bool? value) { value22 = value; }
        public bool? GetValue23() { return value23; }
        public void SetValue23(bool? value) { value23 = value; }
        public bool? GetValue24() { return value24; }
        public void SetValue24(bool? value) { value24 = value; }
        public bool? GetValue25() { return value25; }
        public void SetValue25(bool? value) { value25 = value; }
        public bool? GetValue26() { return value26; }
        public void SetValue26(bool? value) { value26 = value; }
        public bool? GetValue27() { return value27; }
        public void SetValue27(bool? value) { value27 = value; }
        public bool? GetValue28() { return value28; }
        public void SetValue28(bool? value) { value28 = value; }
        public bool? GetValue29() { return value29; }
        public void SetValue29(bool? value) { value29 = value; }
        public bool? GetValue30() { return value30; }
        public void SetValue30(bool? value) { value30 = value; }
        /// <summary>
        /// SetValue31 takes int? even though the setters on each side of it take bool?. Callers
        /// generating calls by number must look up each field's type, not assume one from its
        /// neighbours.
        /// </summary>
        public int? GetValue31() { return value31; }
        public void SetValue31(int? value) { value31 = value; }
        public bool? GetValue32() { return value32; }
        public void SetValue32(bool? value) { value32 = value; }
        public bool? GetValue33() { return value33; }
        public void SetValue33(bool? value) { value33 = value; }
        public bool? GetValue34() { return value34; }
        public void SetValue34(bool? value) { value34 = value; }
        public bool? GetValue35() { return value35; }
        public void SetValue35(bool? value) { value35 = value; }
        public int? GetValue36() { return value36; }
        public void SetValue36(int? value) { value36 = value; }
        public double? GetValue37() { return value37; }
        public void SetValue37(double? value) { value37 = value; }
        public int? GetValue38() { return value38; }
        public void SetValue38(int? value) { value38 = value; }
        public int? GetValue39() { return value39; }
        public void SetValue39(int? value) { value39 = value; }
        public int? GetValue40() { return value40; }
        public void SetValue40(int? value) { value40 = value; }
        public bool? GetValue41() { return value41; }
        public void SetValue41(bool? value) { value41 = value; }
        public int? GetValue42() { return value42; }
        public void SetValue42(int? value) { value42 = value; }
        public int? GetValue43() { return value43; }
        public void SetValue43(int? value) { value43 = value; }
        public int? GetValue44() { return value44; }
        public void SetValue44(int? value) { value44 = value; }
        public int? GetValue45() { return value45; }
        public void SetValue45(int? value) { value45 = value; }
        public int? GetValue46() { return value46; }
        public void SetValue46(int? value) { value46 = value; }
        public int? GetValue47() { return value47; }
        public void SetValue47(int? value) { value47 = value; }
        public int? GetValue48() { return value48; }
        public void SetValue48(int? value) { value48 = value; }
        public double? GetValue49() { return value49; }
        public void SetValue49(double? value) { value49 = value; }
        public double? GetValue50() { return value50; }
        public void SetValue50(double? value) { value50 = value; }
        public int? GetValue51() { return value51; }
        public void SetValue51(int? value) { value51 = value; }
        public bool? GetValue52() { return value52; }
        public void SetValue52(bool? value) { value52 = value; }
        public bool? GetValue53() { return value53; }
        public void SetValue53(bool? value) { value53 = value; }
        public bool? GetValue54() { return value54; }
        public void SetValue54(bool? value) { value54 = value; }
        public bool? GetValue55() { return value55; }
        public void SetValue55(bool? value) { value55 = value; }
        public bool? GetValue56() { return value56; }
        public void SetValue56(bool? value) { value56 = value; }
        public bool? GetValue57() { return value57; }
        public void SetValue57(bool? value) { value57 = value; }
        public int? GetValue58() { return value58; }
        public void SetValue58(int? value) { value58 = value; }
        public int? GetValue59() { return value59; }
        public void SetValue59(int? value) { value59 = value; }
        /// <summary>
        /// The accessors for value60 to value62 handle double?, and those for value63 to value66
        /// handle int?. Values pass through unchanged; nothing is rounded or clamped between set
        /// and get.
        /// </summary>
        public double? GetValue60() { return value60; }
        public void SetValue60(double? value) { value60 = value; }
        public double? GetValue61() { return value61; }
        public void SetValue61(double? value) { value61 = value; }
        public double? GetValue62() { return value62; }
        public void SetValue62(double? value) { value62 = value; }
        public int? GetValue63() { return value63; }
        public void SetValue63(int? value) { value63 = value; }
        public int? GetValue64() { return value64; }
        public void SetValue64(int? value) { value64 = value; }
        public int? GetValue65() { return value65; }
        public void SetValue65(int? value) { value65 = value; }
        public int? GetValue66() { return value66; }
        public void SetValue66(int? value) { value66 = value; }
        public double? GetValue67() { return value67; }
        public void SetValue67(double? value) { value67 = value; }
        public double? GetValue68() { return value68; }
        public void SetValue68(double? value) { value68 = value; }
        public bool? GetValue69() { return value69; }
        public void SetValue69(bool? value) { value69 = value; }
        public bool? GetValue70() { return value70; }
        public void SetValue70(bool? value) { value70 = value; }
        public bool? GetValue71() { return value71; }
        public void SetValue71(bool? value) { value71 = value; }
        public bool? GetValue72() { return value72; }
        public void SetValue72(bool? value) { value72 = value; }
        public bool? GetValue73() { return value73; }
        public void SetValue73(bool? value) { value73 = value; }
        public bool? GetValue74() { return value74; }
        public void SetValue74(bool? value) { value74 = value; }
        public int? GetValue75() { return value75; }
        public void SetValue75(int? value) { value75 = value; }
        public double? GetValue76() { return value76; }
        public void SetValue76(double? value) { value76 = value; }
        public double? GetValue77() { return value77; }
        public void SetValue77(double? value) { value77 = value; }
        public bool? GetValue78() { return value78; }
        public void SetValue78(bool? value) { value78 = value; }
        public int? GetValue79() { return value79; }
        public void SetValue79(int? value) { value79 = value; }
        public double? GetValue80() { return value80; }
        public void SetValue80(double? value) { value80 = value; }
        /// <summary>
        /// GetValue81 and SetValue81 close the public accessors. The same get/set shape holds for
        /// every field from value01 on.
        /// </summary>
        public bool? GetValue81() { return value81; }
        public void SetValue81(bool? value) { value81 = value; }

        /// <summary>
        /// Boxing a Nullable yields either a null reference (when HasValue is false) or a boxed
        /// value of the underlying type, never a boxed int?. For example, after SetValue01(5) this
        /// returns an object whose GetType() is System.Int32, and on a fresh instance it returns
        /// null.
        /// </summary>
        private object GetValue01Boxed() { return GetValue01(); }
        /// <summary>
        /// Unboxing object to int? succeeds only for null or a boxed int. SetValue01Boxed(5) stores
        /// 5, and SetValue01Boxed(null) clears the field. SetValue01Boxed(5L) or
        /// SetValue01Boxed(5.0) throws InvalidCastException, because unboxing needs the exact type
        /// and does not convert numbers. The cast runs before SetValue01 is called, so a failed
        /// cast leaves the field unchanged.
        /// </summary>
        private void SetValue01Boxed(object value) { SetValue01((int?)value); }
        private object GetValue02Boxed() { return GetValue02(); }
        /// <summary>
        /// For a double? field, the object must hold a boxed double. SetValue02Boxed(3) throws
        /// InvalidCastException, because the literal 3 boxes as an int, while SetValue02Boxed(3.0)
        /// stores 3.0. This is stricter than the public SetValue02(3), which converts at compile
        /// time.
        /// </summary>
        private void SetValue02Boxed(object value) { SetValue02((double?)value); }
        private object GetValue03Boxed() { return GetValue03(); }
        /// <summary>
        /// A bool? boxed setter accepts only null or a boxed bool. A boxed int such as 1, or a
        /// string such as "true", throws InvalidCastException, and the stored value stays as it
        /// was.
        /// </summary>
        private void SetValue03Boxed(object value) { SetValue03((bool?)value); }
        private object GetValue04Boxed() { return GetValue04(); }
        private void SetValue04Boxed(object value) { SetValue04((bool?)value); }
        private object GetValue05Boxed() { return GetValue05(); }
        private void SetValue05Boxed(object value) { SetValue05((bool?)value); }
        private object GetValue06Boxed() { return GetValue06(); }
        private void SetValue06Boxed(object value) { SetValue06((double?)value); }
        private object GetValue07Boxed() { return GetValue07(); }
        private void SetValue07Boxed(object value) { SetValue07((double?)value); }
        private object GetValue08Boxed() { return GetValue08(); }
        private void SetValue08Boxed(object value) { SetValue08((double?)value); }
        /// <summary>
        /// value09 is int?, so even though value08 and value10 are double?, SetValue09Boxed needs a
        /// boxed int. A boxed double such as 9.0 throws here, though the same object would be
        /// accepted by SetValue08Boxed or SetValue10Boxed.
        /// </summary>
        private object GetValue09Boxed() { return GetValue09(); }
        private void SetValue09Boxed(object value) { SetValue09((int?)value); }
        private object GetValue10Boxed() { return GetValue10(); }
        private void SetValue10Boxed(object value) { SetValue10((double?)value); }
        private object GetValue11Boxed() { return GetValue11(); }
        private void SetValue11Boxed(object value) { SetValue11((double?)value); }
        private object GetValue12Boxed() { return GetValue12(); }
        private void SetValue12Boxed(object value) { SetValue12((int?)value); }
        private object GetValue13Boxed() { return GetValue13(); }
        private void SetValue13Boxed(object value) { SetValue13((int?)value); }
        private object GetValue14Boxed() { return GetValue14(); }
        private void SetValue14Boxed(object value) { SetValue14((int?)value); }
        private object GetValue15Boxed() { return GetValue15(); }
        private void SetValue15Boxed(object value) { SetValue15((int?)value); }
        private object GetValue16Boxed() { return GetValue16(); }
        private void SetValue16Boxed(object value) { SetValue16((int?)value); }
        private object GetValue17Boxed() { return GetValue17(); }
        private void SetValue17Boxed(object value) { SetValue17((int?)value); }
        private object GetValue18Boxed() { return GetValue18(); }
        private void SetValue18Boxed(object value) { SetValue18((double?)value); }
        private object GetValue19Boxed() { return GetValue19(); }
        private void SetValue19Boxed(object value) { SetValue19((bool?)value); }
        private object GetValue20Boxed() { return GetValue20(); }
        private void SetValue20Boxed(object value) { SetValue20((bool?)value); }
        private object GetValue21Boxed() { return GetValue21(); }
        private void SetValue21Boxed(object value) { SetValue21((bool?)value); }
        private object GetValue22Boxed() { return GetValue22(); }
        private void SetValue22Boxed(object value) { SetValue22((bool?)value); }
        private object GetValue23Boxed() { return GetValue23(); }
        private void SetValue23Boxed(object value) { SetValue23((bool?)value); }
        private object GetValue24Boxed() { return GetValue24(); }
        private void SetValue24Boxed(object value) { SetValue24((bool?)value); }
        private object GetValue25Boxed() { return GetValue25(); }
        private void SetValue25Boxed(object value) { SetValue25((bool?)value); }
        private object GetValue26Boxed() { return GetValue26(); }
        private void SetValue26Boxed(object value) { SetValue26((bool?)value); }
        private object GetValue27Boxed() { return GetValue27(); }
        private void SetValue27Boxed(object value) { SetValue27((bool?)value); }
        private object GetValue28Boxed() { return GetValue28(); }
        private void SetValue28Boxed(object value) { SetValue28((bool?)value); }
        private object GetValue29Boxed() { return GetValue29(); }
        private void SetValue29Boxed(object value) { SetValue29((bool?)value); }
        private object GetValue30Boxed() { return GetValue30(); }
        private void SetValue30Boxed(object value) { SetValue30((bool?)value); }
        /// <summary>
        /// The boxed accessors keep the same type as their field even inside a run of other types:
        /// SetValue31Boxed unboxes to int?, while SetValue30Boxed and SetValue32Boxed unbox to
        /// bool?. A round trip such as SetValue31Boxed(GetValue31Boxed()) always works, because the
        /// getter boxes to the same type the setter expects.
        /// </summary>
        private object GetValue31Boxed() { return GetValue31(); }
        private void SetValue31Boxed(object value) { SetValue31((int?)value); }
        private object GetValue32Boxed() { return GetValue32(); }
        private void SetValue32Boxed(object value) { SetValue32((bool?)value); }
        private object GetValue33Boxed() { return GetValue33(); }
        private void SetValue33Boxed(object value) { SetValue33((bool?)value); }
        private object GetValue34Boxed() { return GetValue34(); }
        private void SetValue34Boxed(object value) { SetValue34((bool?)value); }
        private object GetValue35Boxed() { return GetValue35(); }
        private void SetValue35Boxed(object value) { SetValue35((bool?)value); }
        private object GetValue36Boxed() { return GetValue36(); }
        private void SetValue36Boxed(object value) { SetValue36((int?)value); }
        private object GetValue37Boxed() { return GetValue37(); }
        private void SetValue37Boxed(object value) { SetValue37((double?)value); }
        private object GetValue38Boxed() { return GetValue38(); }
        private void SetValue38Boxed(object value) { SetValue38((int?)value); }
        private object GetValue39Boxed() { return GetValue39(); }
        private void SetValue39Boxed(object value) { SetValue39((int?)value); }
        private object GetValue40Boxed() { return GetValue40(); }
        private void SetValue40Boxed(object value) { SetValue40((int?)value); }
        private object GetValue41Boxed() { return GetValue41(); }
        private void SetValue41Boxed(object value) { SetValue41((bool?)value); }
        private object GetValue42Boxed() { return GetValue42(); }
        private void SetValue42Boxed(object value) { SetValue42((int?)value); }
        private object GetValue43Boxed() { return GetValue43(); }
        private void SetValue43Boxed(object value) { SetValue43((int?)value); }
        private object GetValue44Boxed() { return GetValue44(); }
        private void SetValue44Boxed(object value) { SetValue44((int?)value); }
        private object GetValue45Boxed() { return GetValue45(); }
        private void SetValue45Boxed(object value) { SetValue45((int?)value); }
        private object GetValue46Boxed() { return GetValue46(); }
        private void SetValue46Boxed(object value) { SetValue46((int?)value); }
        private object GetValue47Boxed() { return GetValue47(); }
        private void SetValue47Boxed(object value) { SetValue47((int?)value); }
        private object GetValue48Boxed() { return GetValue48(); }
        private void SetValue48Boxed(object value) { SetValue48((int?)value); }
        /// <summary>
        /// A boxed double that holds NaN or an infinity unboxes without error in SetValue49Boxed
        /// and SetValue50Boxed, just as the typed setters accept those values. The object path
        /// checks types, not ranges.
        /// </summary>
        private object GetValue49Boxed() { return GetValue49(); }
        private void SetValue49Boxed(object value) { SetValue49((double?)value); }
        private object GetValue50Boxed() { return GetValue50(); }
        private void SetValue50Boxed(object value) { SetValue50((double?)value); }
        private object GetValue51Boxed() { return GetValue51(); }
        private void SetValue51Boxed(object value) { SetValue51((int?)value); }
        private object GetValue52Boxed() { return GetValue52(); }
        private void SetValue52Boxed(object value) { SetValue52((bool?)value); }
        private object GetValue53Boxed() { return GetValue53(); }
        private void SetValue53Boxed(object value) { SetValue53((bool?)value); }
        private object GetValue54Boxed() { return GetValue54(); }
        private void SetValue54Boxed(object value) { SetValue54((bool?)value); }
        private object GetValue55Boxed() { return GetValue55(); }
        private void SetValue55Boxed(object value) { SetValue55((bool?)value); }
        private object GetValue56Boxed() { return GetValue56(); }
        private void SetValue56Boxed(object value) { SetValue56((bool?)value); }
        private object GetValue57Boxed() { return GetValue57(); }
        private void SetValue57Boxed(object value) { SetValue57((bool?)value); }
        private object GetValue58Boxed() { return GetValue58(); }
        private void SetValue58Boxed(object value) { SetValue58((int?)value); }
        private object GetValue59Boxed() { return GetValue59(); }
        private void SetValue59Boxed(object value) { SetValue59((int?)value); }
        private object GetValue60Boxed() { return GetValue60(); }
        private void SetValue60Boxed(object value) { SetValue60((double?)value); }
        private object GetValue61Boxed() { return GetValue61(); }
        private void SetValue61Boxed(object value) { SetValue61((double?)value); }
        private object GetValue62Boxed() { return GetValue62(); }
        private void SetValue62Boxed(object value) { SetValue62((double?)value); }
        private object GetValue63Boxed() { return GetValue63(); }
        private void SetValue63Boxed(object value) { SetValue63((int?)value); }
        private object GetValue64Boxed() { return GetValue64(); }
        private void SetValue64Boxed(object value) { SetValue64((int?)value); }
        private object GetValue65Boxed() { return GetValue65(); }
        private void SetValue65Boxed(object value) { SetValue65((int?)value); }
        private object GetValue66Boxed() { return GetValue66(); }
        private void SetValue66Boxed(object value) { SetValue66((int?)value); }
        private object GetValue67Boxed() { return GetValue67(); }
        private void SetValue67Boxed(object value) { SetValue67((double?)value); }
        private object GetValue68Boxed() { return GetValue68(); }
        private void SetValue68Boxed(object value) { SetValue68((double?)value); }
        private object GetValue69Boxed() { return GetValue69(); }
        private void SetValue69Boxed(object value) { SetValue69((bool?)value); }
        private object GetValue70Boxed() { return GetValue70(); }
        private void SetValue70Boxed(object value) { SetValue70((bool?)value); }
        private object GetValue71Boxed() { return GetValue71(); }
        private void SetValue71Boxed(object value) { SetValue71((bool?)value); }
        private object GetValue72Boxed() { return GetValue72(); }
        private void SetValue72Boxed(object value) { SetValue72((bool?)value); }
        private object GetValue73Boxed() { return GetValue73(); }
        private void SetValue73Boxed(object value) { SetValue73((bool?)value); }
        private object GetValue74Boxed() { return GetValue74(); }
        private void SetValue74Boxed(object value) { SetValue74((bool?)value); }
        /// <summary>
        /// value75 is int? between bool? and double? neighbours. An object from GetValue76Boxed (a
        /// boxed double, or null) can be passed to SetValue75Boxed only when it is null; otherwise
        /// it throws.
        /// </summary>
        private object GetValue75Boxed() { return GetValue75(); }
        private void SetValue75Boxed(object value) { SetValue75((int?)value); }
        private object GetValue76Boxed() { return GetValue76(); }
        private void SetValue76Boxed(object value) { SetValue76((double?)value); }
        private object GetValue77Boxed() { return GetValue77(); }
        private void SetValue77Boxed(object value) { SetValue77((double?)value); }
        private object GetValue78Boxed() { return GetValue78(); }
        private void SetValue78Boxed(object value) { SetValue78((bool?)value); }
        private object GetValue79Boxed() { return GetValue79(); }
        private void SetValue79Boxed(object value) { SetValue79((int?)value); }
        private object GetValue80Boxed() { return GetValue80(); }
        private void SetValue80Boxed(object value) { SetValue80((double?)value); }
        /// <summary>
        /// The last boxed pair follows the same rules: null clears value81, a boxed bool sets it,
        /// and any other type throws InvalidCastException before SetValue81 is called, so the field
        /// keeps its old value.
        /// </summary>
        private object GetValue81Boxed() { return GetValue81(); }
        private void SetValue81Boxed(object value) { SetValue81((bool?)value); }
    }
}
