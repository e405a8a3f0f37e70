/*
 * Holds a flat record of numeric values: dozens of independent byte, short, int and float scalars
 * plus several int, float and byte arrays, each kept in a private field and reached only through
 * its own internal getter and setter pair. No member reads one field while computing another, so
 * values go in and come out exactly as given, with no conversion, clamping or validation. Setters
 * may be called in any order and any number of times, and the last write to a field wins. The only
 * other behaviour is the GetKind override, which returns a fixed tag byte built with Convert.
 */
using System;

/// <summary>
/// Sealed, so no subclass can override GetKind again or extend this layout; internal, so only code
/// in the same assembly can reach it. The override below requires StyledElement to declare a
/// virtual or abstract GetKind returning byte, and no other base member is used here.
/// </summary>
internal sealed class ParameterBlock : StyledElement
{
    /// <summary>
    /// The int arrays start as null and are stored by reference: a setter keeps the caller's array
    /// itself, so later writes to that array through any other reference show up here, and a getter
    /// hands out the same object for callers to change in place.
    /// </summary>
    private int[] intArray01;
    private int[] intArray02;
    /// <summary>
    /// Byte fields hold only 0 to 255, and a caller holding an int must cast before calling the
    /// setter; an unchecked cast keeps only the low 8 bits, so 300 arrives as 44.
    /// </summary>
    private byte byteValue01;
    private byte byteValue02;
    /// <summary>
    /// Int fields default to 0, and nothing here bounds them, so negative values, int.MinValue and
    /// int.MaxValue pass through unchanged.
    /// </summary>
    private int intValue01;
    private int intValue02;
    /// <summary>
    /// intArray03 is separate from the other two int arrays; setting or clearing one leaves the
    /// others as they were.
    /// </summary>
    private int[] intArray03;
    private int intValue03;
    private int intValue04;
    private int intValue05;
    private int intValue06;
    /// <summary>
    /// Thirty-six shorts follow, shortValue01 to shortValue36, each holding -32768 to 32767; a
    /// larger int must be cast by the caller, and (short)40000 becomes -25536 because only the low
    /// 16 bits survive.
    /// </summary>
    private short shortValue01;
    private short shortValue02;
    private short shortValue03;
    private short shortValue04;
    private short shortValue05;
    private short shortValue06;
    private short shortValue07;
    private short shortValue08;
    private short shortValue09;
    private short shortValue10;
    private short shortValue11;
    private short shortValue12;
    private short shortValue13;
    private short shortValue14;
    private short shortValue15;
    private short shortValue16;
    private short shortValue17;
    private short shortValue18;
    private short shortValue19;
    private short shortValue20;
    private short shortValue21;
    private short shortValue22;
    private short shortValue23;
    private short shortValue24;
    private short shortValue25;
    private short shortValue26;
    private short shortValue27;
    private short shortValue28;
    private short shortValue29;
    private short shortValue30;
    private short shortValue31;
    private short shortValue32;
    private short shortValue33;
    private short shortValue34;
    private short shortValue35;
    private short shortValue36;
    /// <summary>
    /// Declarations are mixed by type from here on, and the numbers in the names do not follow
    /// declaration order; each field stands alone, so reordering these lines changes no behaviour
    /// in this class.
    /// </summary>
    private int intValue07;
    private int intValue08;
    private byte byteValue03;
    private byte byteValue04;
    private int intValue09;
    private int intValue10;
    /// <summary>
    /// Float fields default to 0f and may also hold NaN or infinities, since the setters store
    /// whatever they receive; a NaN compared with == is false even against itself, so a stored NaN
    /// has to be tested with float.IsNaN.
    /// </summary>
    private float floatValue01;
    private float floatValue02;
    private int intValue11;
    /// <summary>
    /// Float arrays, like the int arrays, stay null until set, and no member ties their length to
    /// any int or byte field, so whatever length a caller expects has to be kept by the code that
    /// fills them.
    /// </summary>
    private float[] floatArray01;
    private float floatValue03;
    /// <summary>
    /// byteValue05 and byteValue06 are plain scalars with no link to the float array above; setting
    /// them neither sizes nor indexes it.
    /// </summary>
    private byte byteValue05;
    private byte byteValue06;
    private int intValue12;
    private int intValue13;
    private byte byteValue07;
    private byte byteValue08;
    private float[] floatArray02;
    private byte byteValue09;
    private float[] floatArray03;
    private byte byteValue10;
    private int intValue14;
    private byte byteValue11;
    private byte byteValue12;
    private int intValue15;
    private float[] floatArray04;
    private byte byteValue13;
    private float[] floatArray05;
    private byte byteValue14;
    private byte byteValue15;
    private int intValue16;
    private int intValue17;
    private int intValue18;
    private int intValue19;
    private int intValue20;
    private int intValue21;
    /// <summary>
    /// The nine floats floatValue05 to floatValue13 sit together but have no bulk setter, so
    /// filling them takes nine calls, and a reader between those calls can see some updated and
    /// some not.
    /// </summary>
    private float floatValue05;
    private float floatValue06;
    private float floatValue07;
    private float floatValue08;
    private float floatValue09;
    private float floatValue10;
    private float floatValue11;
    private float floatValue12;
    private float floatValue13;
    private byte byteValue16;
    private byte byteValue17;
    /// <summary>
    /// The two byte arrays differ from the byte scalars: they can be null, can have any length, and
    /// are shared with the caller rather than copied.
    /// </summary>
    private byte[] byteArray01;
    private byte byteValue18;
    private byte[] byteArray02;
    private byte byteValue19;
    private byte byteValue20;
    private byte byteValue21;
    private byte byteValue22;
    /// <summary>
    /// floatValue04 is declared here, far from floatValue03 and floatValue05, so members should be
    /// looked up by name rather than by position in the list.
    /// </summary>
    private float floatValue04;
    private short shortValue37;
    private byte byteValue23;
    private short shortValue38;
    /// <summary>
    /// Three float arrays in a row are three separate references; setting one never allocates or
    /// resizes another, and if one array object is passed to two setters, a write made through
    /// either getter is seen through both.
    /// </summary>
    private float[] floatArray06;
    private float[] floatArray07;
    private float[] floatArray08;
    /// <summary>
    /// floatValue14 is a scalar and has no relation to the arrays beside it, so it keeps its value
    /// when they are replaced.
    /// </summary>
    private float floatValue14;
    private byte byteValue24;
    private short shortValue39;
    private byte byteValue25;
    private short shortValue40;
    private float[] floatArray09;
    private float floatValue15;
    private int intValue22;
    private float floatValue16;
    private float floatValue17;
    private float[] floatArray10;
    private float[] floatArray11;
    private float[] floatArray12;
    private byte byteValue26;
    private byte byteValue27;
    /// <summary>
    /// floatValue18 and floatArray13 are independent: a caller storing a count or scale for the
    /// array must keep the two consistent itself.
    /// </summary>
    private float floatValue18;
    private float[] floatArray13;
    private byte byteValue28;
    private float floatValue19;
    /// <summary>
    /// The last fields close the list, and each one is reachable only through its own accessor
    /// pair, since no other member exposes instance state.
    /// </summary>
    private int intValue23;
    private int intValue24;
    private byte byteValue29;
    /// <summary>
    /// Each getter returns the field's current value; for arrays this is the stored reference and
    /// not a copy, and it is null if the matching setter never ran or was last given null.
    /// </summary>
    internal int[] GetIntArray01() { return this.intArray01; } 
    /// <summary>
    /// Each setter overwrites the field without checking the old or new value; passing null clears
    /// the stored array, and a later getter then returns null.
    /// </summary>
    internal void SetIntArray01(int[] value){ this.intArray01 = value; }
    internal int[] GetIntArray02() { return this.intArray02; } 
    internal void SetIntArray02(int[] value){ this.intArray02 = value; }
    /// <summary>
    /// Scalar getters return a copy of the value, so changing the returned byte leaves the field
    /// alone; only the setter changes it.
    /// </summary>
    internal byte GetByteValue01() { return this.byteValue01; } 
    internal void SetByteValue01(byte value){ this.byteValue01 = value; }
    internal byte GetByteValue02() { return this.byteValue02; } 
    internal void SetByteValue02(byte value){ this.byteValue02 = value; }
    /// <summary>
    /// GetIntValue01 and GetIntValue02 read two separate fields; nothing keeps them in step, so any
    /// relation a caller needs between them must be kept by setting both.
    /// </summary>
    internal int GetIntValue01() { return this.intValue01; } 
    internal void SetIntValue01(int value){ this.intValue01 = value; }
    internal int GetIntValue02() { return this.intValue02; } 
    internal void SetIntValue02(int value){ this.intValue02 = value; }
    /// <summary>
    /// SetIntArray03 replaces only the reference: callers still holding the previous array keep it,
    /// and their edits to it no longer reach this object.
    /// </summary>
    internal int[] GetIntArray03() { return this.intArray03; } 
    internal void SetIntArray03(int[] value){ this.intArray03 = value; }
    internal int GetIntValue03() { return this.intValue03; } 
    internal void SetIntValue03(int value){ this.intValue03 = value; }
    internal int GetIntValue04() { return this.intValue04; } 
    internal void SetIntValue04(int value){ this.intValue04 = value; }
    internal int GetIntValue05() { return this.intValue05; } 
    internal void SetIntValue05(int value){ this.intValue05 = value; }
    internal int GetIntValue06() { return this.intValue06; } 
    internal void SetIntValue06(int value){ this.intValue06 = value; }
    /// <summary>
    /// The short accessors take and return short, so SetShortValue01(5) compiles because the
    /// constant fits, while an int variable needs an explicit cast.
    /// </summary>
    internal short GetShortValue01() { return this.shortValue01; } 
    internal void SetShortValue01(short value){ this.shortValue01 = value; }
    internal short GetShortValue02() { return this.shortValue02; } 
    internal void SetShortValue02(short value){ this.shortValue02 = value; }
    internal short GetShortValue03() { return this.shortValue03; } 
    internal void SetShortValue03(short value){ this.shortValue03 = value; }
    internal short GetShortValue04() { return this.shortValue04; } 
    internal void SetShortValue04(short value){ this.shortValue04 = value; }
    internal short GetShortValue05() { return this.shortValue05; } 
    internal void SetShortValue05(short value){ this.shortValue05 = value; }
    internal short GetShortValue06() { return this.shortValue06; } 
    internal void SetShortValue06(short value){ this.shortValue06 = value; }
    internal short GetShortValue07() { return this.shortValue07; } 
    internal void SetShortValue07(short value){ this.shortValue07 = value; }
    internal short GetShortValue08() { return this.shortValue08; } 
    internal void SetShortValue08(short value){ this.shortValue08 = value; }
    internal short GetShortValue09() { return this.shortValue09; } 
    internal void SetShortValue09(short value){ this.shortValue09 = value; }
    internal short GetShortValue10() { return this.shortValue10; } 
    internal void SetShortValue10(short value){ this.shortValue10 = value; }
    internal short GetShortValue11() { return this.shortValue11; } 
    internal void SetShortValue11(short value){ this.shortValue11 = value; }
    internal short GetShortValue12() { return this.shortValue12; } 
    internal void SetShortValue12(short value){ this.shortValue12 = value; }
    internal short GetShortValue13() { return this.shortValue13; } 
    internal void SetShortValue13(short value){ this.shortValue13 = value; }
    internal short GetShortValue14() { return this.shortValue14; } 
    internal void SetShortValue14(short value){ this.shortValue14 = value; }
    internal short GetShortValue15() { return this.shortValue15; } 
    internal void SetShortValue15(short value){ this.shortValue15 = value; }
    internal short GetShortValue16() { return this.shortValue16; } 
    internal void SetShortValue16(short value){ this.shortValue16 = value; }
    internal short GetShortValue17() { return this.shortValue17; } 
    internal void SetShortValue17(short value){ this.shortValue17 = value; }
    internal short GetShortValue18() { return this.shortValue18; } 
    internal void SetShortValue18(short value){ this.shortValue18 = value; }
    internal short GetShortValue19() { return this.shortValue19; } 
    internal void SetShortValue19(short value){ this.shortValue19 = value; }
    internal short GetShortValue20() { return this.shortValue20; } 
    internal void SetShortValue20(short value){ this.shortValue20 = value; }
    internal short GetShortValue21() { return this.shortValue21; } 
    internal void SetShortValue21(short value){ this.shortValue21 = value; }
    internal short GetShortValue22() { return this.shortValue22; } 
    internal void SetShortValue22(short value){ this.shortValue22 = value; }
    internal short GetShortValue23() { return this.shortValue23; } 
    internal void SetShortValue23(short value){ this.shortValue23 = value; }
    internal short GetShortValue24() { return this.shortValue24; } 
    internal void SetShortValue24(short value){ this.shortValue24 = value; }
    internal short GetShortValue25() { return this.shortValue25; } 
    internal void SetShortValue25(short value){ this.shortValue25 = value; }
    internal short GetShortValue26() { return this.shortValue26; } 
    internal void SetShortValue26(short value){ this.shortValue26 = value; }
    internal short GetShortValue27() { return this.shortValue27; } 
    internal void SetShortValue27(short value){ this.shortValue27 = value; }
    internal short GetShortValue28() { return this.shortValue28; } 
    internal void SetShortValue28(short value){ this.shortValue28 = value; }
    internal short GetShortValue29() { return this.shortValue29; } 
    internal void SetShortValue29(short value){ this.shortValue29 = value; }
    internal short GetShortValue30() { return this.shortValue30; } 
    internal void SetShortValue30(short value){ this.shortValue30 = value; }
    internal short GetShortValue31() { return this.shortValue31; } 
    internal void SetShortValue31(short value){ this.shortValue31 = value; }
    internal short GetShortValue32() { return this.shortValue32; } 
    internal void SetShortValue32(short value){ this.shortValue32 = value; }
    internal short GetShortValue33() { return this.shortValue33; } 
    internal void SetShortValue33(short value){ this.shortValue33 = value; }
    internal short GetShortValue34() { return this.shortValue34; } 
    internal void SetShortValue34(short value){ this.shortValue34 = value; }
    internal short GetShortValue35() { return this.shortValue35; } 
    internal void SetShortValue35(short value){ this.shortValue35 = value; }
    internal short GetShortValue36() { return this.shortValue36; } 
    internal void SetShortValue36(short value){ this.shortValue36 = value; }
    /// <summary>
    /// From here the accessor pairs follow the mixed declaration order above rather than grouping
    /// by type.
    /// </summary>
    internal int GetIntValue07() { return this.intValue07; } 
    internal void SetIntValue07(int value){ this.intValue07 = value; }
    internal int GetIntValue08() { return this.intValue08; } 
    internal void SetIntValue08(int value){ this.intValue08 = value; }
    internal byte GetByteValue03() { return this.byteValue03; } 
    internal void SetByteValue03(byte value){ this.byteValue03 = value; }
    internal byte GetByteValue04() { return this.byteValue04; } 
    internal void SetByteValue04(byte value){ this.byteValue04 = value; }
    internal int GetIntValue09() { return this.intValue09; } 
    internal void SetIntValue09(int value){ this.intValue09 = value; }
    internal int GetIntValue10() { return this.intValue10; } 
    internal void SetIntValue10(int value){ this.intValue10 = value; }
    /// <summary>
    /// Float values read back bit for bit as written; the setter does no rounding, so 0.1f returns
    /// the same nearest float it was given, not the decimal 0.1.
    /// </summary>
    internal float GetFloatValue01() { return this.floatValue01; } 
    internal void SetFloatValue01(float value){ this.floatValue01 = value; }
    internal float GetFloatValue02() { return this.floatValue02; } 
    internal void SetFloatValue02(float value){ this.floatValue02 = value; }
    internal int GetIntValue11() { return this.intValue11; } 
    internal void SetIntValue11(int value){ this.intValue11 = value; }
    /// <summary>
    /// GetFloatArray01 exposes the stored array directly, so writing element 0 through the result
    /// changes what every later caller of this getter sees.
    /// </summary>
    internal float[] GetFloatArray01() { return this.floatArray01; } 
    internal void SetFloatArray01(float[] value){ this.floatArray01 = value; }
    internal float GetFloatValue03() { return this.floatValue03; } 
    internal void SetFloatValue03(float value){ this.floatValue03 = value; }
    internal byte GetByteValue05() { return this.byteValue05; } 
    internal void SetByteValue05(byte value){ this.byteValue05 = value; }
    internal byte GetByteValue06() { return this.byteValue06; } 
    internal void SetByteValue06(byte value){ this.byteValue06 = value; }
    internal int GetIntValue12() { return this.intValue12; } 
    internal void SetIntValue12(int value){ this.intValue12 = value; }
    internal int GetIntValue13() { return this.intValue13; } 
    internal void SetIntValue13(int value){ this.intValue13 = value; }
    internal byte GetByteValue07() { return this.byteValue07; } 
    internal void SetByteValue07(byte value){ this.byteValue07 = value; }
    internal byte GetByteValue08() { return this.byteValue08; } 
    internal void SetByteValue08(byte value){ this.byteValue08 = value; }
    /// <summary>
    /// Replacing floatArray02 with a shorter array means callers indexing by an old length will go
    /// out of range; nothing here records the previous length.
    /// </summary>
    internal float[] GetFloatArray02() { return this.floatArray02; } 
    internal void SetFloatArray02(float[] value){ this.floatArray02 = value; }
    internal byte GetByteValue09() { return this.byteValue09; } 
    internal void SetByteValue09(byte value){ this.byteValue09 = value; }
    internal float[] GetFloatArray03() { return this.floatArray03; } 
    internal void SetFloatArray03(float[] value){ this.floatArray03 = value; }
    internal byte GetByteValue10() { return this.byteValue10; } 
    internal void SetByteValue10(byte value){ this.byteValue10 = value; }
    internal int GetIntValue14() { return this.intValue14; } 
    internal void SetIntValue14(int value){ this.intValue14 = value; }
    internal byte GetByteValue11() { return this.byteValue11; } 
    internal void SetByteValue11(byte value){ this.byteValue11 = value; }
    internal byte GetByteValue12() { return this.byteValue12; } 
    internal void SetByteValue12(byte value){ this.byteValue12 = value; }
    internal int GetIntValue15() { return this.intValue15; } 
    internal void SetIntValue15(int value){ this.intValue15 = value; }
    internal float[] GetFloatArray04() { return this.floatArray04; } 
    internal void SetFloatArray04(float[] value){ this.floatArray04 = value; }
    internal byte GetByteValue13() { return this.byteValue13; } 
    internal void SetByteValue13(byte value){ this.byteValue13 = value; }
    internal float[] GetFloatArray05() { return this.floatArray05; } 
    internal void SetFloatArray05(float[] value){ this.floatArray05 = value; }
    internal byte GetByteValue14() { return this.byteValue14; } 
    internal void SetByteValue14(byte value){ this.byteValue14 = value; }
    internal byte GetByteValue15() { return this.byteValue15; } 
    internal void SetByteValue15(byte value){ this.byteValue15 = value; }
    /// <summary>
    /// The six int fields intValue16 to intValue21 are set one at a time and never checked against
    /// one another or against any array length.
    /// </summary>
    internal int GetIntValue16() { return this.intValue16; } 
    internal void SetIntValue16(int value){ this.intValue16 = value; }
    internal int GetIntValue17() { return this.intValue17; } 
    internal void SetIntValue17(int value){ this.intValue17 = value; }
    internal int GetIntValue18() { return this.intValue18; } 
    internal void SetIntValue18(int value){ this.intValue18 = value; }
    internal int GetIntValue19() { return this.intValue19; } 
    internal void SetIntValue19(int value){ this.intValue19 = value; }
    internal int GetIntValue20() { return this.intValue20; } 
    internal void SetIntValue20(int value){ this.intValue20 = value; }
    internal int GetIntValue21() { return this.intValue21; } 
    internal void SetIntValue21(int value){ this.intValue21 = value; }
    internal float GetFloatValue05() { return this.floatValue05; } 
    internal void SetFloatValue05(float value){ this.floatValue05 = value; }
    internal float GetFloatValue06() { return this.floatValue06; } 
    internal void SetFloatValue06(float value){ this.floatValue06 = value; }
    internal float GetFloatValue07() { return this.floatValue07; } 
    internal void SetFloatValue07(float value){ this.floatValue07 = value; }
    internal float GetFloatValue08() { return this.floatValue08; } 
    internal void SetFloatValue08(float value){ this.floatValue08 = value; }
    internal float GetFloatValue09() { return this.floatValue09; } 
    internal void SetFloatValue09(float value){ this.floatValue09 = value; }
    internal float GetFloatValue10() { return this.floatValue10; } 
    internal void SetFloatValue10(float value){ this.floatValue10 = value; }
    internal float GetFloatValue11() { return this.floatValue11; } 
    internal void SetFloatValue11(float value){ this.floatValue11 = value; }
    internal float GetFloatValue12() { return this.floatValue12; } 
    internal void SetFloatValue12(float value){ this.floatValue12 = value; }
    internal float GetFloatValue13() { return this.floatValue13; } 
    internal void SetFloatValue13(float value){ this.floatValue13 = value; }
    internal byte GetByteValue16() { return this.byteValue16; } 
    internal void SetByteValue16(byte value){ this.byteValue16 = value; }
    internal byte GetByteValue17() { return this.byteValue17; } 
    internal void SetByteValue17(byte value){ this.byteValue17 = value; }
    /// <summary>
    /// GetByteArray01 returns the array itself; a caller needing an independent copy has to clone
    /// it, since nothing here does.
    /// </summary>
    internal byte[] GetByteArray01() { return this.byteArray01; } 
    internal void SetByteArray01(byte[] value){ this.byteArray01 = value; }
    internal byte GetByteValue18() { return this.byteValue18; } 
    internal void SetByteValue18(byte value){ this.byteValue18 = value; }
    internal byte[] GetByteArray02() { return this.byteArray02; } 
    internal void SetByteArray02(byte[] value){ this.byteArray02 = value; }
    internal byte GetByteValue19() { return this.byteValue19; } 
    internal void SetByteValue19(byte value){ this.byteValue19 = value; }
    internal byte GetByteValue20() { return this.byteValue20; } 
    internal void SetByteValue20(byte value){ this.byteValue20 = value; }
    internal byte GetByteValue21() { return this.byteValue21; } 
    internal void SetByteValue21(byte value){ this.byteValue21 = value; }
    internal byte GetByteValue22() { return this.byteValue22; } 
    internal void SetByteValue22(byte value){ this.byteValue22 = value; }
    /// <summary>
    /// The accessors for floatValue04 sit here, matching where its field is declared rather than
    /// its number.
    /// </summary>
    internal float GetFloatValue04() { return this.floatValue04; } 
    internal void SetFloatValue04(float value){ this.floatValue04 = value; }
    internal short GetShortValue37() { return this.shortValue37; } 
    internal void SetShortValue37(short value){ this.shortValue37 = value; }
    internal byte GetByteValue23() { return this.byteValue23; } 
    internal void SetByteValue23(byte value){ this.byteValue23 = value; }
    internal short GetShortValue38() { return this.shortValue38; } 
    internal void SetShortValue38(short value){ this.shortValue38 = value; }
    /// <summary>
    /// Three float array getters in a row each return their own stored reference, which may be null
    /// on one and set on another.
    /// </summary>
    internal float[] GetFloatArray06() { return this.floatArray06; } 
    internal void SetFloatArray06(float[] value){ this.floatArray06 = value; }
    internal float[] GetFloatArray07() { return this.floatArray07; } 
    internal void SetFloatArray07(float[] value){ this.floatArray07 = value; }
    internal float[] GetFloatArray08() { return this.floatArray08; } 
    internal void SetFloatArray08(float[] value){ this.floatArray08 = value; }
    internal float GetFloatValue14() { return this.floatValue14; } 
    internal void SetFloatValue14(float value){ this.floatValue14 = value; }
    internal byte GetByteValue24() { return this.byteValue24; } 
    internal void SetByteValue24(byte value){ this.byteValue24 = value; }
    internal short GetShortValue39() { return this.shortValue39; } 
    internal void SetShortValue39(short value){ this.shortValue39 = value; }
    internal byte GetByteValue25() { return this.byteValue25; } 
    internal void SetByteValue25(byte value){ this.byteValue25 = value; }
    internal short GetShortValue40() { return this.shortValue40; } 
    internal void SetShortValue40(short value){ this.shortValue40 = value; }
    /// <summary>
    /// floatArray09 can be set to an empty array, and the getter then returns that empty array,
    /// which is not the same as null.
    /// </summary>
    internal float[] GetFloatArray09() { return this.floatArray09; } 
    internal void SetFloatArray09(float[] value){ this.floatArray09 = value; }
    internal float GetFloatValue15() { return this.floatValue15; } 
    internal void SetFloatValue15(float value){ this.floatValue15 = value; }
    internal int GetIntValue22() { return this.intValue22; } 
    internal void SetIntValue22(int value){ this.intValue22 = value; }
    internal float GetFloatValue16() { return this.floatValue16; } 
    internal void SetFloatValue16(float value){ this.floatValue16 = value; }
    internal float GetFloatValue17() { return this.floatValue17; } 
    internal void SetFloatValue17(float value){ this.floatValue17 = value; }
    internal float[] GetFloatArray10() { return this.floatArray10; } 
    internal void SetFloatArray10(float[] value){ this.floatArray10 = value; }
    internal float[] GetFloatArray11() { return this.floatArray11; } 
    internal void SetFloatArray11(float[] value){ this.floatArray11 = value; }
    internal float[] GetFloatArray12() { return this.floatArray12; } 
    internal void SetFloatArray12(float[] value){ this.floatArray12 = value; }
    internal byte GetByteValue26() { return this.byteValue26; } 
    internal void SetByteValue26(byte value){ this.byteValue26 = value; }
    internal byte GetByteValue27() { return this.byteValue27; } 
    internal void SetByteValue27(byte value){ this.byteValue27 = value; }
    internal float GetFloatValue18() { return this.floatValue18; } 
    internal void SetFloatValue18(float value){ this.floatValue18 = value; }
    internal float[] GetFloatArray13() { return this.floatArray13; } 
    internal void SetFloatArray13(float[] value){ this.floatArray13 = value; }
    internal byte GetByteValue28() { return this.byteValue28; } 
    internal void SetByteValue28(byte value){ this.byteValue28 = value; }
    internal float GetFloatValue19() { return this.floatValue19; } 
    internal void SetFloatValue19(float value){ this.floatValue19 = value; }
    internal int GetIntValue23() { return this.intValue23; } 
    internal void SetIntValue23(int value){ this.intValue23 = value; }
    internal int GetIntValue24() { return this.intValue24; } 
    internal void SetIntValue24(int value){ this.intValue24 = value; }
    /// <summary>
    /// byteValue29 is the last stored value, and like every other field it has no effect on
    /// GetKind.
    /// </summary>
    internal byte GetByteValue29() { return this.byteValue29; } 
    internal void SetByteValue29(byte value){ this.byteValue29 = value; }
    /// <summary>
    /// Convert.ToByte('R') yields 82, the UTF-16 code of 'R', and the result never depends on any
    /// field, so every instance reports the same kind; Convert.ToByte throws OverflowException only
    /// for a char above 255, which cannot happen for 'R'.
    /// </summary>
    internal override byte GetKind() { return Convert.ToByte('R'); }
};
