/// <summary>
/// Holds 81 independent optional values, each an int, double or bool wrapped in Nullable so that an
/// unset slot reads as null, and exposes each one through a public get/set method pair. Each setter
/// writes exactly one field and checks nothing, so values of any size, NaN or null pass straight
/// through and no slot affects another. A private set of accessor pairs handles the same slots as
/// object. Their getters box the current value, and their setters unbox the argument with a cast
/// and forward it to the matching public setter, so the public pair is the single path into each
/// field. No order of calls is required: every slot starts null and can be read, written or cleared
/// at any time.
/// </summary>
internal sealed class Descriptor2 : ElementContainer 
{
	// Private field declarations
	
	private int? nullableInt01;
	
	/// <summary>
	/// No initializer and no constructor in this class assign it, so it holds null until
	/// SetNullableDouble02 or SetBoxedDouble02 runs. The same holds for every other field here, and
	/// a null means either never set or deliberately cleared, with no way to tell the two apart.
	/// </summary>
	private double? nullableDouble02;
	
	/// <summary>
	/// A bool? has three states: true, false and null. A test such as GetNullableBool03() == true
	/// is false both for a stored false and for null, while GetNullableBool03() != false is true
	/// for null, so callers must pick the comparison that handles the unset case the way they need.
	/// </summary>
	private bool? nullableBool03;
	
	private bool? nullableBool04;
	
	private bool? nullableBool05;
	
	private double? nullableDouble06;
	
	private double? nullableDouble07;
	
	private double? nullableDouble08;
	
	/// <summary>
	/// Accepts any int from -2,147,483,648 to 2,147,483,647 as well as null. No setter here clamps
	/// or rejects values, so any range rule for this slot has to live with the caller.
	/// </summary>
	private int? nullableInt09;
	
	/// <summary>
	/// Any double is stored as given, including NaN and the infinities. Because NaN compares
	/// unequal to everything, GetNullableDouble10() == double.NaN is false even right after
	/// SetNullableDouble10(double.NaN), and double.IsNaN on the unwrapped value is the reliable
	/// test.
	/// </summary>
	private double? nullableDouble10;
	
	private double? nullableDouble11;
	
	private int? nullableInt12;
	
	private int? nullableInt13;
	
	private int? nullableInt14;
	
	private int? nullableInt15;
	
	private int? nullableInt16;
	
	private int? nullableInt17;
	
	private double? nullableDouble18;
	
	private bool? nullableBool19;
	
	private bool? nullableBool20;
	
	private bool? nullableBool21;
	
	private bool? nullableBool22;
	
	private bool? nullableBool23;
	
	private bool? nullableBool24;
	
	private bool? nullableBool25;
	
	private bool? nullableBool26;
	
	private bool? nullableBool27;
	
	private bool? nullableBool28;
	
	private bool? nullableBool29;
	
	private bool? nullableBool30;
	
	private int? nullableInt31;
	
	private bool? nullableBool32;
	
	private bool? nullableBool33;
	
	private bool? nullableBool34;
	
	private bool? nullableBool35;
	
	private int? nullableInt36;
	
	private double? nullableDouble37;
	
	private int? nullableInt38;
	
	private int? nullableInt39;
	
	private int? nullableInt40;
	
	private bool? nullableBool41;
	
	private int? nullableInt42;
	
	private int? nullableInt43;
	
	private int? nullableInt44;
	
	private int? nullableInt45;
	
	private int? nullableInt46;
	
	private int? nullableInt47;
	
	private int? nullableInt48;
	
	private double? nullableDouble49;
	
	private double? nullableDouble50;
	
	private int? nullableInt51;
	
	private bool? nullableBool52;
	
	private bool? nullableBool53;
	
	private bool? nullableBool54;
	
	private bool? nullableBool55;
	
	private bool? nullableBool56;
	
	private bool? nullableBool57;
	
	private int? nullableInt58;
	
	private int? nullableInt59;
	
	private double? nullableDouble60;
	
	private double? nullableDouble61;
	
	private double? nullableDouble62;
	
	private int? nullableInt63;
	
	private int? nullableInt64;
	
	private int? nullableInt65;
	
	private int? nullableInt66;
	
	private double? nullableDouble67;
	
	private double? nullableDouble68;
	
	private bool? nullableBool69;
	
	private bool? nullableBool70;
	
	private bool? nullableBool71;
	
	private bool? nullableBool72;
	
	private bool? nullableBool73;
	
	private bool? nullableBool74;
	
	private int? nullableInt75;
	
	private double? nullableDouble76;
	
	private double? nullableDouble77;
	
	private bool? nullableBool78;
	
	private int? nullableInt79;
	
	private double? nullableDouble80;
	
	private bool? nullableBool81;
	
	// Property definitions
	
	public int? GetNullableInt01() 
	{
		// Nullable<int> is a struct, so the caller receives a copy: changing or unwrapping it
		// never touches the stored field, and only SetNullableInt01 can alter it. Calling .Value
		// on the result throws InvalidOperationException while the slot is null, whereas
		// GetValueOrDefault() yields 0.
		return nullableInt01;
	}
	
	public void SetNullableInt01(int? value)
	{
		// Assignment is the setter's only effect. It raises no event and compares nothing, so
		// writing the same value twice, or writing null to an already empty slot, is harmless and
		// leaves no trace.
		nullableInt01 = value;
	}
	
	public double? GetNullableDouble02() 
	{
		return nullableDouble02;
	}
	
	public void SetNullableDouble02(double? value)
	{
		// Passing null clears the slot, and a later GetNullableDouble02() then returns a value
		// whose HasValue is false, exactly as before the first write.
		nullableDouble02 = value;
	}
	
	public bool? GetNullableBool03() 
	{
		return nullableBool03;
	}
	
	public void SetNullableBool03(bool? value)
	{
		// A plain bool converts implicitly, so SetNullableBool03(true) compiles without a cast,
		// and only null needs the nullable type.
		nullableBool03 = value;
	}
	
	public bool? GetNullableBool04() 
	{
		return nullableBool04;
	}
	
	public void SetNullableBool04(bool? value)
	{
		nullableBool04 = value;
	}
	
	public bool? GetNullableBool05() 
	{
		return nullableBool05;
	}
	
	public void SetNullableBool05(bool? value)
	{
		nullableBool05 = value;
	}
	
	public double? GetNullableDouble06() 
	{
		return nullableDouble06;
	}
	
	public void SetNullableDouble06(double? value)
	{
		nullableDouble06 = value;
	}
	
	public double? GetNullableDouble07() 
	{
		return nullableDouble07;
	}
	
	public void SetNullableDouble07(double? value)
	{
		nullableDouble07 = value;
	}
	
	public double? GetNullableDouble08() 
	{
		return nullableDouble08;
	}
	
	public void SetNullableDouble08(double? value)
	{
		nullableDouble08 = value;
	}
	
	public int? GetNullableInt09() 
	{
		return nullableInt09;
	}
	
	public void SetNullableInt09(int? value)
	{
		nullableInt09 = value;
	}
	
	public double? GetNullableDouble10() 
	{
		return nullableDouble10;
	}
	
	public void SetNullableDouble10(double? value)
	{
		nullableDouble10 = value;
	}
	
	public double? GetNullableDouble11() 
	{
		return nullableDouble11;
	}
	
	public void SetNullableDouble11(double? value)
	{
		nullableDouble11 = value;
	}
	
	public int? GetNullableInt12() 
	{
		// Arithmetic on the result is lifted. With the slot empty, GetNullableInt12() + 1 is null
		// rather than 1, and with 4 stored it is 5. With int.MaxValue stored, adding 1 wraps to
		// int.MinValue unless the build uses checked arithmetic, in which case it throws
		// OverflowException.
		return nullableInt12;
	}
	
	public void SetNullableInt12(int? value)
	{
		nullableInt12 = value;
	}
	
	public int? GetNullableInt13() 
	{
		return nullableInt13;
	}
	
	public void SetNullableInt13(int? value)
	{
		nullableInt13 = value;
	}
	
	public int? GetNullableInt14() 
	{
		return nullableInt14;
	}
	
	public void SetNullableInt14(int? value)
	{
		nullableInt14 = value;
	}
	
	public int? GetNullableInt15() 
	{
		return nullableInt15;
	}
	
	public void SetNullableInt15(int? value)
	{
		nullableInt15 = value;
	}
	
	public int? GetNullableInt16() 
	{
		return nullableInt16;
	}
	
	public void SetNullableInt16(int? value)
	{
		nullableInt16 = value;
	}
	
	public int? GetNullableInt17() 
	{
		return nullableInt17;
	}
	
	public void SetNullableInt17(int? value)
	{
		nullableInt17 = value;
	}
	
	public double? GetNullableDouble18() 
	{
		return nullableDouble18;
	}
	
	public void SetNullableDouble18(double? value)
	{
		nullableDouble18 = value;
	}
	
	public bool? GetNullableBool19() 
	{
		// Lifted logical operators follow three-valued rules. If this slot is null and another
		// bool? is false, & yields false but | yields null. Only & and | work on these operands,
		// because && and || do not accept bool?.
		return nullableBool19;
	}
	
	public void SetNullableBool19(bool? value)
	{
		nullableBool19 = value;
	}
	
	public bool? GetNullableBool20() 
	{
		return nullableBool20;
	}
	
	public void SetNullableBool20(bool? value)
	{
		nullableBool20 = value;
	}
	
	public bool? GetNullableBool21() 
	{
		return nullableBool21;
	}
	
	public void SetNullableBool21(bool? value)
	{
		nullableBool21 = value;
	}
	
	public bool? GetNullableBool22() 
	{
		return nullableBool22;
	}
	
	public void SetNullableBool22(bool? value)
	{
		nullableBool22 = value;
	}
	
	public bool? GetNullableBool23() 
	{
		return nullableBool23;
	}
	
	public void SetNullableBool23(bool? value)
	{
		nullableBool23 = value;
	}
	
	public bool? GetNullableBool24() 
	{
		return nullableBool24;
	}
	
	public void SetNullableBool24(bool? value)
	{
		nullableBool24 = value;
	}
	
	public bool? GetNullableBool25() 
	{
		return nullableBool25;
	}
	
	public void SetNullableBool25(bool? value)
	{
		nullableBool25 = value;
	}
	
	public bool? GetNullableBool26() 
	{
		return nullableBool26;
	}
	
	public void SetNullableBool26(bool? value)
	{
		nullableBool26 = value;
	}
	
	public bool? GetNullableBool27() 
	{
		return nullableBool27;
	}
	
	public void SetNullableBool27(bool? value)
	{
		nullableBool27 = value;
	}
	
	public bool? GetNullableBool28() 
	{
		return nullableBool28;
	}
	
	public void SetNullableBool28(bool? value)
	{
		nullableBool28 = value;
	}
	
	public bool? GetNullableBool29() 
	{
		return nullableBool29;
	}
	
	public void SetNullableBool29(bool? value)
	{
		nullableBool29 = value;
	}
	
	public bool? GetNullableBool30() 
	{
		return nullableBool30;
	}
	
	public void SetNullableBool30(bool? value)
	{
		nullableBool30 = value;
	}
	
	public int? GetNullableInt31() 
	{
		// Comparisons against an empty slot are false in every direction: with null stored,
		// GetNullableInt31() < 5, > 5 and == 5 all give false. A test such as x < 0 || x > 100 is
		// therefore false for null, so an out-of-range check of that shape counts the empty slot
		// as in range.
		return nullableInt31;
	}
	
	public void SetNullableInt31(int? value)
	{
		nullableInt31 = value;
	}
	
	public bool? GetNullableBool32() 
	{
		return nullableBool32;
	}
	
	public void SetNullableBool32(bool? value)
	{
		nullableBool32 = value;
	}
	
	public bool? GetNullableBool33() 
	{
		return nullableBool33;
	}
	
	public void SetNullableBool33(bool? value)
	{
		nullableBool33 = value;
	}
	
	public bool? GetNullableBool34() 
	{
		return nullableBool34;
	}
	
	public void SetNullableBool34(bool? value)
	{
		nullableBool34 = value;
	}
	
	public bool? GetNullableBool35() 
	{
		return nullableBool35;
	}
	
	public void SetNullableBool35(bool? value)
	{
		nullableBool35 = value;
	}
	
	public int? GetNullableInt36() 
	{
		return nullableInt36;
	}
	
	public void SetNullableInt36(int? value)
	{
		nullableInt36 = value;
	}
	
	public double? GetNullableDouble37() 
	{
		// Equality between nullable doubles is lifted. Two empty slots compare equal, an empty and
		// a filled slot compare unequal, and two filled slots compare by value, so 0.1 + 0.2
		// stored here does not equal 0.3 stored elsewhere.
		return nullableDouble37;
	}
	
	public void SetNullableDouble37(double? value)
	{
		nullableDouble37 = value;
	}
	
	public int? GetNullableInt38() 
	{
		return nullableInt38;
	}
	
	public void SetNullableInt38(int? value)
	{
		nullableInt38 = value;
	}
	
	public int? GetNullableInt39() 
	{
		return nullableInt39;
	}
	
	public void SetNullableInt39(int? value)
	{
		nullableInt39 = value;
	}
	
	public int? GetNullableInt40() 
	{
		return nullableInt40;
	}
	
	public void SetNullableInt40(int? value)
	{
		nullableInt40 = value;
	}
	
	public bool? GetNullableBool41() 
	{
		return nullableBool41;
	}
	
	public void SetNullableBool41(bool? value)
	{
		nullableBool41 = value;
	}
	
	public int? GetNullableInt42() 
	{
		return nullableInt42;
	}
	
	public void SetNullableInt42(int? value)
	{
		nullableInt42 = value;
	}
	
	public int? GetNullableInt43() 
	{
		return nullableInt43;
	}
	
	public void SetNullableInt43(int? value)
	{
		nullableInt43 = value;
	}
	
	public int? GetNullableInt44() 
	{
		return nullableInt44;
	}
	
	public void SetNullableInt44(int? value)
	{
		nullableInt44 = value;
	}
	
	public int? GetNullableInt45() 
	{
		return nullableInt45;
	}
	
	public void SetNullableInt45(int? value)
	{
		nullableInt45 = value;
	}
	
	public int? GetNullableInt46() 
	{
		return nullableInt46;
	}
	
	public void SetNullableInt46(int? value)
	{
		nullableInt46 = value;
	}
	
	public int? GetNullableInt47() 
	{
		return nullableInt47;
	}
	
	public void SetNullableInt47(int? value)
	{
		nullableInt47 = value;
	}
	
	public int? GetNullableInt48() 
	{
		return nullableInt48;
	}
	
	public void SetNullableInt48(int? value)
	{
		nullableInt48 = value;
	}
	
	public double? GetNullableDouble49() 
	{
		// The ?? operator gives a fallback for the empty case. GetNullableDouble49() ?? 1.0 yields
		// 1.0 while the slot is null and the stored number otherwise, and a stored 0.0 is kept
		// rather than replaced.
		return nullableDouble49;
	}
	
	public void SetNullableDouble49(double? value)
	{
		nullableDouble49 = value;
	}
	
	public double? GetNullableDouble50() 
	{
		return nullableDouble50;
	}
	
	public void SetNullableDouble50(double? value)
	{
		nullableDouble50 = value;
	}
	
	public int? GetNullableInt51() 
	{
		return nullableInt51;
	}
	
	public void SetNullableInt51(int? value)
	{
		nullableInt51 = value;
	}
	
	public bool? GetNullableBool52() 
	{
		return nullableBool52;
	}
	
	public void SetNullableBool52(bool? value)
	{
		nullableBool52 = value;
	}
	
	public bool? GetNullableBool53() 
	{
		return nullableBool53;
	}
	
	public void SetNullableBool53(bool? value)
	{
		nullableBool53 = value;
	}
	
	public bool? GetNullableBool54() 
	{
		return nullableBool54;
	}
	
	public void SetNullableBool54(bool? value)
	{
		nullableBool54 = value;
	}
	
	public bool? GetNullableBool55() 
	{
		return nullableBool55;
	}
	
	public void SetNullableBool55(bool? value)
	{
		nullableBool55 = value;
	}
	
	public bool? GetNullableBool56() 
	{
		return nullableBool56;
	}
	
	public void SetNullableBool56(bool? value)
	{
		nullableBool56 = value;
	}
	
	public bool? GetNullableBool57() 
	{
		return nullableBool57;
	}
	
	public void SetNullableBool57(bool? value)
	{
		nullableBool57 = value;
	}
	
	public int? GetNullableInt58() 
	{
		return nullableInt58;
	}
	
	public void SetNullableInt58(int? value)
	{
		nullableInt58 = value;
	}
	
	public int? GetNullableInt59() 
	{
		return nullableInt59;
	}
	
	public void SetNullableInt59(int? value)
	{
		nullableInt59 = value;
	}
	
	public double? GetNullableDouble60() 
	{
		return nullableDouble60;
	}
	
	public void SetNullableDouble60(double? value)
	{
		// An int argument converts implicitly, so SetNullableDouble60(3) stores 3.0; the
		// conversion happens at the call site before the method runs.
		nullableDouble60 = value;
	}
	
	public double? GetNullableDouble61() 
	{
		return nullableDouble61;
	}
	
	public void SetNullableDouble61(double? value)
	{
		nullableDouble61 = value;
	}
	
	public double? GetNullableDouble62() 
	{
		return nullableDouble62;
	}
	
	public void SetNullableDouble62(double? value)
	{
		nullableDouble62 = value;
	}
	
	public int? GetNullableInt63() 
	{
		return nullableInt63;
	}
	
	public void SetNullableInt63(int? value)
	{
		nullableInt63 = value;
	}
	
	public int? GetNullableInt64() 
	{
		return nullableInt64;
	}
	
	public void SetNullableInt64(int? value)
	{
		nullableInt64 = value;
	}
	
	public int? GetNullableInt65() 
	{
		return nullableInt65;
	}
	
	public void SetNullableInt65(int? value)
	{
		nullableInt65 = value;
	}
	
	public int? GetNullableInt66() 
	{
		return nullableInt66;
	}
	
	public void SetNullableInt66(int? value)
	{
		nullableInt66 = value;
	}
	
	public double? GetNullableDouble67() 
	{
		return nullableDouble67;
	}
	
	public void SetNullableDouble67(double? value)
	{
		nullableDouble67 = value;
	}
	
	public double? GetNullableDouble68() 
	{
		return nullableDouble68;
	}
	
	public void SetNullableDouble68(double? value)
	{
		nullableDouble68 = value;
	}
	
	public bool? GetNullableBool69() 
	{
		return nullableBool69;
	}
	
	public void SetNullableBool69(bool? value)
	{
		nullableBool69 = value;
	}
	
	public bool? GetNullableBool70() 
	{
		return nullableBool70;
	}
	
	public void SetNullableBool70(bool? value)
	{
		nullableBool70 = value;
	}
	
	public bool? GetNullableBool71() 
	{
		return nullableBool71;
	}
	
	public void SetNullableBool71(bool? value)
	{
		nullableBool71 = value;
	}
	
	public bool? GetNullableBool72() 
	{
		return nullableBool72;
	}
	
	public void SetNullableBool72(bool? value)
	{
		nullableBool72 = value;
	}
	
	public bool? GetNullableBool73() 
	{
		return nullableBool73;
	}
	
	public void SetNullableBool73(bool? value)
	{
		nullableBool73 = value;
	}
	
	public bool? GetNullableBool74() 
	{
		return nullableBool74;
	}
	
	public void SetNullableBool74(bool? value)
	{
		nullableBool74 = value;
	}
	
	public int? GetNullableInt75() 
	{
		// HasValue on the result tells an empty slot apart from a stored 0, which
		// GetValueOrDefault() alone cannot do, since both cases give 0.
		return nullableInt75;
	}
	
	public void SetNullableInt75(int? value)
	{
		nullableInt75 = value;
	}
	
	public double? GetNullableDouble76() 
	{
		return nullableDouble76;
	}
	
	public void SetNullableDouble76(double? value)
	{
		nullableDouble76 = value;
	}
	
	public double? GetNullableDouble77() 
	{
		return nullableDouble77;
	}
	
	public void SetNullableDouble77(double? value)
	{
		nullableDouble77 = value;
	}
	
	public bool? GetNullableBool78() 
	{
		return nullableBool78;
	}
	
	public void SetNullableBool78(bool? value)
	{
		nullableBool78 = value;
	}
	
	public int? GetNullableInt79() 
	{
		return nullableInt79;
	}
	
	public void SetNullableInt79(int? value)
	{
		nullableInt79 = value;
	}
	
	public double? GetNullableDouble80() 
	{
		return nullableDouble80;
	}
	
	public void SetNullableDouble80(double? value)
	{
		// A double overflow in the caller's arithmetic, such as 1e308 * 10, arrives as positive
		// infinity and is stored without complaint.
		nullableDouble80 = value;
	}
	
	public bool? GetNullableBool81() 
	{
		return nullableBool81;
	}
	
	public void SetNullableBool81(bool? value)
	{
		// The field is private and only this setter writes it, so every change to the slot, boxed
		// or not, passes through this one line.
		nullableBool81 = value;
	}
	
	// Private property definitions
	
	private object GetBoxedInt01() 
	{
		// Boxing a Nullable<int> yields a null reference when the slot is empty and a boxed plain
		// int otherwise, never a boxed int?. With 7 stored, the returned object's GetType() is
		// System.Int32 and the result passes an is int test.
		return GetNullableInt01();
	}
	
	private void SetBoxedInt01(object value)
	{
		// The cast unboxes: null becomes an empty int?, and a boxed int becomes its value. Any
		// other runtime type throws InvalidCastException, even a numerically equal one such as a
		// boxed 7L or 7.0. Because the cast runs before SetNullableInt01 is called, the slot keeps
		// its previous value.
		SetNullableInt01((int?) value);
	}
	
	private object GetBoxedDouble02() 
	{
		// With 2.5 stored, the returned object is a boxed double holding 2.5. Casting it back with
		// (double) succeeds, while (float) throws InvalidCastException, because unboxing does not
		// convert.
		return GetNullableDouble02();
	}
	
	private void SetBoxedDouble02(object value)
	{
		SetNullableDouble02((double?) value);
	}
	
	private object GetBoxedBool03() 
	{
		return GetNullableBool03();
	}
	
	private void SetBoxedBool03(object value)
	{
		// No number converts to bool during unboxing, so a boxed 1 or the string "true" throws
		// InvalidCastException. Only a boxed bool or null is accepted.
		SetNullableBool03((bool?) value);
	}
	
	private object GetBoxedBool04() 
	{
		return GetNullableBool04();
	}
	
	private void SetBoxedBool04(object value)
	{
		SetNullableBool04((bool?) value);
	}
	
	private object GetBoxedBool05() 
	{
		return GetNullableBool05();
	}
	
	private void SetBoxedBool05(object value)
	{
		SetNullableBool05((bool?) value);
	}
	
	private object GetBoxedDouble06() 
	{
		return GetNullableDouble06();
	}
	
	private void SetBoxedDouble06(object value)
	{
		SetNullableDouble06((double?) value);
	}
	
	private object GetBoxedDouble07() 
	{
		return GetNullableDouble07();
	}
	
	private void SetBoxedDouble07(object value)
	{
		SetNullableDouble07((double?) value);
	}
	
	private object GetBoxedDouble08() 
	{
		return GetNullableDouble08();
	}
	
	private void SetBoxedDouble08(object value)
	{
		SetNullableDouble08((double?) value);
	}
	
	private object GetBoxedInt09() 
	{
		// Each call with a value present allocates a fresh box, so == on the two object results
		// compares references. With 3 stored, GetBoxedInt09() == GetBoxedInt09() is false, while
		// object.Equals on the two is true. Two null results compare equal.
		return GetNullableInt09();
	}
	
	private void SetBoxedInt09(object value)
	{
		// A round trip is lossless. SetBoxedInt09(GetBoxedInt09()) restores the same number, and
		// an empty slot stays empty because null unboxes back to an empty int?.
		SetNullableInt09((int?) value);
	}
	
	private object GetBoxedDouble10() 
	{
		return GetNullableDouble10();
	}
	
	private void SetBoxedDouble10(object value)
	{
		SetNullableDouble10((double?) value);
	}
	
	private object GetBoxedDouble11() 
	{
		return GetNullableDouble11();
	}
	
	private void SetBoxedDouble11(object value)
	{
		// A boxed NaN or infinity unboxes like any other double and reaches the field unchanged,
		// since neither this method nor SetNullableDouble11 inspects the number.
		SetNullableDouble11((double?) value);
	}
	
	private object GetBoxedInt12() 
	{
		return GetNullableInt12();
	}
	
	private void SetBoxedInt12(object value)
	{
		SetNullableInt12((int?) value);
	}
	
	private object GetBoxedInt13() 
	{
		return GetNullableInt13();
	}
	
	private void SetBoxedInt13(object value)
	{
		SetNullableInt13((int?) value);
	}
	
	private object GetBoxedInt14() 
	{
		return GetNullableInt14();
	}
	
	private void SetBoxedInt14(object value)
	{
		SetNullableInt14((int?) value);
	}
	
	private object GetBoxedInt15() 
	{
		return GetNullableInt15();
	}
	
	private void SetBoxedInt15(object value)
	{
		SetNullableInt15((int?) value);
	}
	
	private object GetBoxedInt16() 
	{
		return GetNullableInt16();
	}
	
	private void SetBoxedInt16(object value)
	{
		SetNullableInt16((int?) value);
	}
	
	private object GetBoxedInt17() 
	{
		return GetNullableInt17();
	}
	
	private void SetBoxedInt17(object value)
	{
		SetNullableInt17((int?) value);
	}
	
	private object GetBoxedDouble18() 
	{
		return GetNullableDouble18();
	}
	
	private void SetBoxedDouble18(object value)
	{
		// This setter forwards to SetNullableDouble18 rather than assigning the field. A
		// validation rule added to the public setter therefore applies to boxed writes too, and
		// the two entry points cannot drift apart.
		SetNullableDouble18((double?) value);
	}
	
	private object GetBoxedBool19() 
	{
		// An empty slot comes back as a null object, not as a boxed false. A caller that casts the
		// result with (bool) gets NullReferenceException on an empty slot, whereas (bool?) yields
		// null.
		return GetNullableBool19();
	}
	
	private void SetBoxedBool19(object value)
	{
		SetNullableBool19((bool?) value);
	}
	
	private object GetBoxedBool20() 
	{
		return GetNullableBool20();
	}
	
	private void SetBoxedBool20(object value)
	{
		SetNullableBool20((bool?) value);
	}
	
	private object GetBoxedBool21() 
	{
		return GetNullableBool21();
	}
	
	private void SetBoxedBool21(object value)
	{
		SetNullableBool21((bool?) value);
	}
	
	private object GetBoxedBool22() 
	{
		return GetNullableBool22();
	}
	
	private void SetBoxedBool22(object value)
	{
		SetNullableBool22((bool?) value);
	}
	
	private object GetBoxedBool23() 
	{
		return GetNullableBool23();
	}
	
	private void SetBoxedBool23(object value)
	{
		SetNullableBool23((bool?) value);
	}
	
	private object GetBoxedBool24() 
	{
		return GetNullableBool24();
	}
	
	private void SetBoxedBool24(object value)
	{
		SetNullableBool24((bool?) value);
	}
	
	private object GetBoxedBool25() 
	{
		return GetNullableBool25();
	}
	
	private void SetBoxedBool25(object value)
	{
		SetNullableBool25((bool?) value);
	}
	
	private object GetBoxedBool26() 
	{
		return GetNullableBool26();
	}
	
	private void SetBoxedBool26(object value)
	{
		SetNullableBool26((bool?) value);
	}
	
	private object GetBoxedBool27() 
	{
		return GetNullableBool27();
	}
	
	private void SetBoxedBool27(object value)
	{
		SetNullableBool27((bool?) value);
	}
	
	private object GetBoxedBool28() 
	{
		return GetNullableBool28();
	}
	
	private void SetBoxedBool28(object value)
	{
		SetNullableBool28((bool?) value);
	}
	
	private object GetBoxedBool29() 
	{
		return GetNullableBool29();
	}
	
	private void SetBoxedBool29(object value)
	{
		SetNullableBool29((bool?) value);
	}
	
	private object GetBoxedBool30() 
	{
		return GetNullableBool30();
	}
	
	private void SetBoxedBool30(object value)
	{
		SetNullableBool30((bool?) value);
	}
	
	private object GetBoxedInt31() 
	{
		return GetNullableInt31();
	}
	
	private void SetBoxedInt31(object value)
	{
		// A boxed short, byte or uint throws InvalidCastException here even though each fits in an
		// int, because unboxing checks the runtime type rather than the numeric range.
		SetNullableInt31((int?) value);
	}
	
	private object GetBoxedBool32() 
	{
		return GetNullableBool32();
	}
	
	private void SetBoxedBool32(object value)
	{
		SetNullableBool32((bool?) value);
	}
	
	private object GetBoxedBool33() 
	{
		return GetNullableBool33();
	}
	
	private void SetBoxedBool33(object value)
	{
		SetNullableBool33((bool?) value);
	}
	
	private object GetBoxedBool34() 
	{
		return GetNullableBool34();
	}
	
	private void SetBoxedBool34(object value)
	{
		SetNullableBool34((bool?) value);
	}
	
	private object GetBoxedBool35() 
	{
		return GetNullableBool35();
	}
	
	private void SetBoxedBool35(object value)
	{
		SetNullableBool35((bool?) value);
	}
	
	private object GetBoxedInt36() 
	{
		return GetNullableInt36();
	}
	
	private void SetBoxedInt36(object value)
	{
		// No try/catch surrounds the cast, so an InvalidCastException reaches whoever called this
		// method. Callers that pass values of uncertain type have to convert or catch the
		// exception themselves.
		SetNullableInt36((int?) value);
	}
	
	private object GetBoxedDouble37() 
	{
		return GetNullableDouble37();
	}
	
	private void SetBoxedDouble37(object value)
	{
		SetNullableDouble37((double?) value);
	}
	
	private object GetBoxedInt38() 
	{
		return GetNullableInt38();
	}
	
	private void SetBoxedInt38(object value)
	{
		SetNullableInt38((int?) value);
	}
	
	private object GetBoxedInt39() 
	{
		return GetNullableInt39();
	}
	
	private void SetBoxedInt39(object value)
	{
		SetNullableInt39((int?) value);
	}
	
	private object GetBoxedInt40() 
	{
		return GetNullableInt40();
	}
	
	private void SetBoxedInt40(object value)
	{
		SetNullableInt40((int?) value);
	}
	
	private object GetBoxedBool41() 
	{
		return GetNullableBool41();
	}
	
	private void SetBoxedBool41(object value)
	{
		SetNullableBool41((bool?) value);
	}
	
	private object GetBoxedInt42() 
	{
		return GetNullableInt42();
	}
	
	private void SetBoxedInt42(object value)
	{
		SetNullableInt42((int?) value);
	}
	
	private object GetBoxedInt43() 
	{
		return GetNullableInt43();
	}
	
	private void SetBoxedInt43(object value)
	{
		SetNullableInt43((int?) value);
	}
	
	private object GetBoxedInt44() 
	{
		return GetNullableInt44();
	}
	
	private void SetBoxedInt44(object value)
	{
		SetNullableInt44((int?) value);
	}
	
	private object GetBoxedInt45() 
	{
		return GetNullableInt45();
	}
	
	private void SetBoxedInt45(object value)
	{
		SetNullableInt45((int?) value);
	}
	
	private object GetBoxedInt46() 
	{
		return GetNullableInt46();
	}
	
	private void SetBoxedInt46(object value)
	{
		SetNullableInt46((int?) value);
	}
	
	private object GetBoxedInt47() 
	{
		return GetNullableInt47();
	}
	
	private void SetBoxedInt47(object value)
	{
		SetNullableInt47((int?) value);
	}
	
	private object GetBoxedInt48() 
	{
		return GetNullableInt48();
	}
	
	private void SetBoxedInt48(object value)
	{
		SetNullableInt48((int?) value);
	}
	
	private object GetBoxedDouble49() 
	{
		return GetNullableDouble49();
	}
	
	private void SetBoxedDouble49(object value)
	{
		// A boxed decimal such as 1.5m also throws here, since decimal to double is an explicit
		// numeric conversion that unboxing does not perform.
		SetNullableDouble49((double?) value);
	}
	
	private object GetBoxedDouble50() 
	{
		return GetNullableDouble50();
	}
	
	private void SetBoxedDouble50(object value)
	{
		SetNullableDouble50((double?) value);
	}
	
	private object GetBoxedInt51() 
	{
		return GetNullableInt51();
	}
	
	private void SetBoxedInt51(object value)
	{
		SetNullableInt51((int?) value);
	}
	
	private object GetBoxedBool52() 
	{
		return GetNullableBool52();
	}
	
	private void SetBoxedBool52(object value)
	{
		SetNullableBool52((bool?) value);
	}
	
	private object GetBoxedBool53() 
	{
		return GetNullableBool53();
	}
	
	private void SetBoxedBool53(object value)
	{
		SetNullableBool53((bool?) value);
	}
	
	private object GetBoxedBool54() 
	{
		return GetNullableBool54();
	}
	
	private void SetBoxedBool54(object value)
	{
		SetNullableBool54((bool?) value);
	}
	
	private object GetBoxedBool55() 
	{
		return GetNullableBool55();
	}
	
	private void SetBoxedBool55(object value)
	{
		SetNullableBool55((bool?) value);
	}
	
	private object GetBoxedBool56() 
	{
		return GetNullableBool56();
	}
	
	private void SetBoxedBool56(object value)
	{
		SetNullableBool56((bool?) value);
	}
	
	private object GetBoxedBool57() 
	{
		return GetNullableBool57();
	}
	
	private void SetBoxedBool57(object value)
	{
		SetNullableBool57((bool?) value);
	}
	
	private object GetBoxedInt58() 
	{
		return GetNullableInt58();
	}
	
	private void SetBoxedInt58(object value)
	{
		SetNullableInt58((int?) value);
	}
	
	private object GetBoxedInt59() 
	{
		return GetNullableInt59();
	}
	
	private void SetBoxedInt59(object value)
	{
		SetNullableInt59((int?) value);
	}
	
	private object GetBoxedDouble60() 
	{
		// A stored -0.0 is boxed as -0.0, and object.Equals against a boxed 0.0 reports true
		// because double equality treats the two zeros as equal. Two boxed NaNs are also Equal,
		// even though NaN == NaN is false.
		return GetNullableDouble60();
	}
	
	private void SetBoxedDouble60(object value)
	{
		SetNullableDouble60((double?) value);
	}
	
	private object GetBoxedDouble61() 
	{
		return GetNullableDouble61();
	}
	
	private void SetBoxedDouble61(object value)
	{
		SetNullableDouble61((double?) value);
	}
	
	private object GetBoxedDouble62() 
	{
		return GetNullableDouble62();
	}
	
	private void SetBoxedDouble62(object value)
	{
		SetNullableDouble62((double?) value);
	}
	
	private object GetBoxedInt63() 
	{
		return GetNullableInt63();
	}
	
	private void SetBoxedInt63(object value)
	{
		SetNullableInt63((int?) value);
	}
	
	private object GetBoxedInt64() 
	{
		return GetNullableInt64();
	}
	
	private void SetBoxedInt64(object value)
	{
		SetNullableInt64((int?) value);
	}
	
	private object GetBoxedInt65() 
	{
		return GetNullableInt65();
	}
	
	private void SetBoxedInt65(object value)
	{
		SetNullableInt65((int?) value);
	}
	
	private object GetBoxedInt66() 
	{
		return GetNullableInt66();
	}
	
	private void SetBoxedInt66(object value)
	{
		SetNullableInt66((int?) value);
	}
	
	private object GetBoxedDouble67() 
	{
		return GetNullableDouble67();
	}
	
	private void SetBoxedDouble67(object value)
	{
		SetNullableDouble67((double?) value);
	}
	
	private object GetBoxedDouble68() 
	{
		return GetNullableDouble68();
	}
	
	private void SetBoxedDouble68(object value)
	{
		SetNullableDouble68((double?) value);
	}
	
	private object GetBoxedBool69() 
	{
		return GetNullableBool69();
	}
	
	private void SetBoxedBool69(object value)
	{
		// Passing GetBoxedBool70() copies that slot's value here, null included, since both sides
		// use the same boxed form.
		SetNullableBool69((bool?) value);
	}
	
	private object GetBoxedBool70() 
	{
		return GetNullableBool70();
	}
	
	private void SetBoxedBool70(object value)
	{
		SetNullableBool70((bool?) value);
	}
	
	private object GetBoxedBool71() 
	{
		return GetNullableBool71();
	}
	
	private void SetBoxedBool71(object value)
	{
		SetNullableBool71((bool?) value);
	}
	
	private object GetBoxedBool72() 
	{
		return GetNullableBool72();
	}
	
	private void SetBoxedBool72(object value)
	{
		SetNullableBool72((bool?) value);
	}
	
	private object GetBoxedBool73() 
	{
		return GetNullableBool73();
	}
	
	private void SetBoxedBool73(object value)
	{
		SetNullableBool73((bool?) value);
	}
	
	private object GetBoxedBool74() 
	{
		return GetNullableBool74();
	}
	
	private void SetBoxedBool74(object value)
	{
		SetNullableBool74((bool?) value);
	}
	
	private object GetBoxedInt75() 
	{
		return GetNullableInt75();
	}
	
	private void SetBoxedInt75(object value)
	{
		// A null argument is not an error. It clears the slot through SetNullableInt75(null), the
		// same as calling the public setter with null directly.
		SetNullableInt75((int?) value);
	}
	
	private object GetBoxedDouble76() 
	{
		return GetNullableDouble76();
	}
	
	private void SetBoxedDouble76(object value)
	{
		SetNullableDouble76((double?) value);
	}
	
	private object GetBoxedDouble77() 
	{
		return GetNullableDouble77();
	}
	
	private void SetBoxedDouble77(object value)
	{
		SetNullableDouble77((double?) value);
	}
	
	private object GetBoxedBool78() 
	{
		return GetNullableBool78();
	}
	
	private void SetBoxedBool78(object value)
	{
		SetNullableBool78((bool?) value);
	}
	
	private object GetBoxedInt79() 
	{
		return GetNullableInt79();
	}
	
	private void SetBoxedInt79(object value)
	{
		SetNullableInt79((int?) value);
	}
	
	private object GetBoxedDouble80() 
	{
		return GetNullableDouble80();
	}
	
	private void SetBoxedDouble80(object value)
	{
		SetNullableDouble80((double?) value);
	}
	
	private object GetBoxedBool81() 
	{
		// The boxed form hides the slot's type. A caller holding only the object must test with is
		// bool or check for null before use, because, unlike the typed getter, nothing at compile
		// time marks this result as a bool.
		return GetNullableBool81();
	}
	
	private void SetBoxedBool81(object value)
	{
		// As with every boxed setter here, a failed cast leaves this slot at its prior value,
		// because the assignment inside SetNullableBool81 never runs.
		SetNullableBool81((bool?) value);
	}
	
}
