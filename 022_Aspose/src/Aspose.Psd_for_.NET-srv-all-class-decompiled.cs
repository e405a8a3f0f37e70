/*
 * Stores 82 optional setting values in private fields and exposes each one through a typed getter
 * and setter pair. Of these, 81 are Nullable int, double or bool, and one has the type
 * SettingsBinding2. The constructor registers every value with the inherited adhe member as a
 * BindingDescriptor. Each descriptor holds an object-returning getter delegate, an object-taking
 * setter delegate, the value's declared Type and two strings from StringTable.DecodeString. Code
 * holding a descriptor reads through a boxed getter, which calls the typed getter, and writes
 * through a boxed setter, which casts its argument and calls the typed setter. No method checks
 * ranges or ties one value to another, so a value changes only when its own setter runs.
 */
using System;

/// <summary>
/// Derives from SettingsBase, whose adhe member the constructor fills. Because the class is sealed,
/// no subclass can add fields or registrations to this type, and the shown members are everything
/// it adds on top of the base.
/// </summary>
internal sealed class BindingTarget : SettingsBase
{
    /// <summary>
    /// The constructor assigns none of the Nullable fields, so each one starts as null. A getter
    /// therefore returns null, not 0, 0.0 or false, until its setter has been given a value.
    /// Storing null again through a setter returns the field to that same state.
    /// </summary>
    private int? option01;
    private double? option02;
    private bool? option03;
    private bool? option04;
    private bool? option05;
    private double? option06;
    private double? option07;
    private double? option08;
    private int? option09;
    private double? option10;
    private double? option11;
    private int? option12;
    private int? option13;
    private int? option14;
    private int? option15;
    private int? option16;
    private int? option17;
    private double? option18;
    private bool? option19;
    private bool? option20;
    private bool? option21;
    private bool? option22;
    private bool? option23;
    private bool? option24;
    private bool? option25;
    private bool? option26;
    private bool? option27;
    private bool? option28;
    private bool? option29;
    private bool? option30;
    private int? option31;
    private bool? option32;
    private bool? option33;
    private bool? option34;
    private bool? option35;
    private int? option36;
    private double? option37;
    private int? option38;
    private int? option39;
    private int? option40;
    private bool? option41;
    private int? option42;
    private int? option43;
    private int? option44;
    private int? option45;
    private int? option46;
    private int? option47;
    private int? option48;
    private double? option49;
    private double? option50;
    private int? option51;
    private bool? option52;
    /// <summary>
    /// The only field whose type is not Nullable of int, double or bool. Its typed pair and its
    /// boxed pair use SettingsBinding2 directly, and its registration declares
    /// typeof(SettingsBinding2).
    /// </summary>
    private SettingsBinding2 option53;
    private bool? option54;
    private bool? option55;
    private bool? option56;
    private bool? option57;
    private bool? option58;
    private int? option59;
    private int? option60;
    private double? option61;
    private double? option62;
    private double? option63;
    private int? option64;
    private int? option65;
    private int? option66;
    private int? option67;
    private double? option68;
    private double? option69;
    private bool? option70;
    private bool? option71;
    private bool? option72;
    private bool? option73;
    private bool? option74;
    private bool? option75;
    private int? option76;
    private double? option77;
    private double? option78;
    private bool? option79;
    private int? option80;
    private double? option81;
    /// <summary>
    /// Last of the 82 fields. Field numbers, typed pair numbers, boxed pair numbers and the
    /// constructor's registration order all run from 01 to 82 in the same sequence, so a mismatched
    /// entry stands out when one is added or edited.
    /// </summary>
    private bool? option82;

    /// <summary>
    /// Runs after the base constructor and any field initializers, so it relies on the inherited
    /// adhe being usable by the time the first Add executes. It performs 82 Add calls, one per
    /// field, in field order. Each call binds the two boxed methods as delegates on this instance,
    /// so a descriptor reads and writes this object's fields and no other. The Type passed
    /// alongside always names the same type that the boxed setter casts to.
    /// </summary>
    public BindingTarget()
    {
        // First registration. typeof(int?) agrees with the (int?) cast in SetOption01Boxed.
        // Through the Action, a boxed int or null is stored, while a boxed value of any other
        // type, such as a long or a string, makes the cast throw InvalidCastException before
        // SetOption01 is reached. Each registration's second argument pairs with a string array of
        // exactly two elements.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption01Boxed), new Action<object>(SetOption01Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109502301),
            StringTable.DecodeString(2109500516)
        }));
        // Declares typeof(double?), so the setter delegate accepts a boxed double or null. Passing
        // the integer literal 3 boxes an int, and unboxing that to double? throws
        // InvalidCastException. Passing 3.0 boxes a double and stores 3.0 in option02.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption02Boxed), new Action<object>(SetOption02Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109645846),
            StringTable.DecodeString(2109497394)
        }));
        // Declares typeof(bool?). A boxed true or false, or null, can be written through this
        // descriptor, and no numeric value such as 1 or 0 is converted to a bool by the cast.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption03Boxed), new Action<object>(SetOption03Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109652854),
            StringTable.DecodeString(2109652216)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption04Boxed), new Action<object>(SetOption04Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109652833),
            StringTable.DecodeString(2109651978)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption05Boxed), new Action<object>(SetOption05Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109645859),
            StringTable.DecodeString(2109649586)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption06Boxed), new Action<object>(SetOption06Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109645873),
            StringTable.DecodeString(2109652018)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption07Boxed), new Action<object>(SetOption07Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650698),
            StringTable.DecodeString(2109652026)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption08Boxed), new Action<object>(SetOption08Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650748),
            StringTable.DecodeString(2109649389)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption09Boxed), new Action<object>(SetOption09Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109652817),
            StringTable.DecodeString(2109649653)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption10Boxed), new Action<object>(SetOption10Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109652797),
            StringTable.DecodeString(2109649232)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption11Boxed), new Action<object>(SetOption11Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650768),
            StringTable.DecodeString(2109649829)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption12Boxed), new Action<object>(SetOption12Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650760),
            StringTable.DecodeString(2109649402)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption13Boxed), new Action<object>(SetOption13Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109652644),
            StringTable.DecodeString(2109649240)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption14Boxed), new Action<object>(SetOption14Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109652724),
            StringTable.DecodeString(2109649217)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption15Boxed), new Action<object>(SetOption15Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650811),
            StringTable.DecodeString(2109649230)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption16Boxed), new Action<object>(SetOption16Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650796),
            StringTable.DecodeString(2109649042)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption17Boxed), new Action<object>(SetOption17Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109487894),
            StringTable.DecodeString(2109649079)
        }));
        // Entries 12 through 17 register typeof(int?), and this one switches to typeof(double?).
        // On the read side, GetOption18Boxed returns a boxed double, so a caller that unboxes the
        // result with an (int) cast gets InvalidCastException instead of a truncated number.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption18Boxed), new Action<object>(SetOption18Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650568),
            StringTable.DecodeString(2109649084)
        }));
        // Entries 19 through 30 form an unbroken run of typeof(bool?) registrations. Every boxed
        // setter in that run casts to bool?, so the same value kinds are accepted across all
        // twelve.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption19Boxed), new Action<object>(SetOption19Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650594),
            StringTable.DecodeString(2109649173)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption20Boxed), new Action<object>(SetOption20Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650642),
            StringTable.DecodeString(2109649061)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption21Boxed), new Action<object>(SetOption21Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650639),
            StringTable.DecodeString(2109649100)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption22Boxed), new Action<object>(SetOption22Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650661),
            StringTable.DecodeString(2109649141)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption23Boxed), new Action<object>(SetOption23Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650434),
            StringTable.DecodeString(2109649132)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption24Boxed), new Action<object>(SetOption24Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650445),
            StringTable.DecodeString(2109648904)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption25Boxed), new Action<object>(SetOption25Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650493),
            StringTable.DecodeString(2109648938)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption26Boxed), new Action<object>(SetOption26Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650476),
            StringTable.DecodeString(2109648979)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption27Boxed), new Action<object>(SetOption27Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650520),
            StringTable.DecodeString(2109649014)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption28Boxed), new Action<object>(SetOption28Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650506),
            StringTable.DecodeString(2109650556)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption29Boxed), new Action<object>(SetOption29Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650533),
            StringTable.DecodeString(2109650307)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption30Boxed), new Action<object>(SetOption30Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650312),
            StringTable.DecodeString(2109649023)
        }));
        // Entry 31 breaks the bool? run with typeof(int?). Entries 32 through 35 then return to
        // bool?, so a loop that writes the same boxed value into neighbouring entries fails at
        // this one or at those around it.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption31Boxed), new Action<object>(SetOption31Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650360),
            StringTable.DecodeString(2109650350)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption32Boxed), new Action<object>(SetOption32Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650391),
            StringTable.DecodeString(2109650846)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption33Boxed), new Action<object>(SetOption33Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650381),
            StringTable.DecodeString(2109654484)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption34Boxed), new Action<object>(SetOption34Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650424),
            StringTable.DecodeString(2109645905)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption35Boxed), new Action<object>(SetOption35Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650410),
            StringTable.DecodeString(2109650899)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption36Boxed), new Action<object>(SetOption36Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650193),
            StringTable.DecodeString(2109650185)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption37Boxed), new Action<object>(SetOption37Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650230),
            StringTable.DecodeString(2109650904)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption38Boxed), new Action<object>(SetOption38Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650210),
            StringTable.DecodeString(2109650881)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption39Boxed), new Action<object>(SetOption39Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650266),
            StringTable.DecodeString(2109650894)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption40Boxed), new Action<object>(SetOption40Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650245),
            StringTable.DecodeString(2109650935)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption41Boxed), new Action<object>(SetOption41Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109650276),
            StringTable.DecodeString(2109650940)
        }));
        // Entries 42 through 48 are seven consecutive typeof(int?) registrations, each backed by
        // an int? field and an (int?) cast in its boxed setter.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption42Boxed), new Action<object>(SetOption42Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650072),
            StringTable.DecodeString(2109650099)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption43Boxed), new Action<object>(SetOption43Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650104),
            StringTable.DecodeString(2109650093)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption44Boxed), new Action<object>(SetOption44Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650138),
            StringTable.DecodeString(2109650163)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption45Boxed), new Action<object>(SetOption45Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109650168),
            StringTable.DecodeString(2109649942)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption46Boxed), new Action<object>(SetOption46Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109649951),
            StringTable.DecodeString(2109649978)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption47Boxed), new Action<object>(SetOption47Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109649955),
            StringTable.DecodeString(2109650009)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption48Boxed), new Action<object>(SetOption48Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109649990),
            StringTable.DecodeString(2109650019)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption49Boxed), new Action<object>(SetOption49Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109650024),
            StringTable.DecodeString(2109639578)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption50Boxed), new Action<object>(SetOption50Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109639555),
            StringTable.DecodeString(2109639602)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption51Boxed), new Action<object>(SetOption51Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109639611),
            StringTable.DecodeString(2109639588)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption52Boxed), new Action<object>(SetOption52Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109652682),
            StringTable.DecodeString(2109639597)
        }));
        // The only registration with a type outside Nullable int, double and bool. The setter
        // delegate casts its object argument straight to SettingsBinding2, and any object of
        // another type throws InvalidCastException at that cast.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption53Boxed), new Action<object>(SetOption53Boxed), typeof(SettingsBinding2), new string[]
        {
            StringTable.DecodeString(2109645825),
            StringTable.DecodeString(2109639642)
        }));
        // Entries 54 through 58 are a run of typeof(bool?) registrations that follows the single
        // SettingsBinding2 entry.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption54Boxed), new Action<object>(SetOption54Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109639619),
            StringTable.DecodeString(2109639666)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption55Boxed), new Action<object>(SetOption55Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109639675),
            StringTable.DecodeString(2109639656)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption56Boxed), new Action<object>(SetOption56Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109639441),
            StringTable.DecodeString(2109639425)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption57Boxed), new Action<object>(SetOption57Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109639438),
            StringTable.DecodeString(2109639458)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption58Boxed), new Action<object>(SetOption58Boxed), typeof(bool?), new string[]
        {
            StringTable.DecodeString(2109639467),
            StringTable.DecodeString(2109639517)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption59Boxed), new Action<object>(SetOption59Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109639498),
            StringTable.DecodeString(2109639540)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption60Boxed), new Action<object>(SetOption60Boxed), typeof(int?), new string[]
        {
            StringTable.DecodeString(2109639549),
            StringTable.DecodeString(2109639532)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption61Boxed), new Action<object>(SetOption61Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109639317),
            StringTable.DecodeString(2109639301)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption62Boxed), new Action<object>(SetOption62Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109639346),
            StringTable.DecodeString(2109639331)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption63Boxed), new Action<object>(SetOption63Boxed), typeof(double?), new string[]
        {
            StringTable.DecodeString(2109639336),
            StringTable.DecodeString(2109639389)
        }));
        // From this entry through entry 82, the first element of the string array is string.Empty
        // and only the second comes from StringTable.DecodeString. The getter and setter delegates
        // are wired exactly as in the earlier entries.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption64Boxed), new Action<object>(SetOption64Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639370)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption65Boxed), new Action<object>(SetOption65Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639411)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption66Boxed), new Action<object>(SetOption66Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639416)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption67Boxed), new Action<object>(SetOption67Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639393)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption68Boxed), new Action<object>(SetOption68Boxed), typeof(double?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639406)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption69Boxed), new Action<object>(SetOption69Boxed), typeof(double?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639191)
        }));
        // Entries 70 through 75 are six consecutive typeof(bool?) registrations, all using an
        // empty first string.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption70Boxed), new Action<object>(SetOption70Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639196)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption71Boxed), new Action<object>(SetOption71Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639173)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption72Boxed), new Action<object>(SetOption72Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639218)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption73Boxed), new Action<object>(SetOption73Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639227)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption74Boxed), new Action<object>(SetOption74Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639200)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption75Boxed), new Action<object>(SetOption75Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639209)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption76Boxed), new Action<object>(SetOption76Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639254)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption77Boxed), new Action<object>(SetOption77Boxed), typeof(double?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639263)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption78Boxed), new Action<object>(SetOption78Boxed), typeof(double?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639236)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption79Boxed), new Action<object>(SetOption79Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639245)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption80Boxed), new Action<object>(SetOption80Boxed), typeof(int?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639290)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption81Boxed), new Action<object>(SetOption81Boxed), typeof(double?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639267)
        }));
        // The 82nd and last registration. A new value needs four pieces: a field, a typed pair, a
        // boxed pair and an Add call here. Without the Add call, the value can be reached only
        // through its typed methods and not through the descriptors in adhe.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOption82Boxed), new Action<object>(SetOption82Boxed), typeof(bool?), new string[]
        {
            string.Empty,
            StringTable.DecodeString(2109639272)
        }));
    }

    /// <summary>
    /// Returns the stored value as it is, including null. The getter does no lazy computation and
    /// has no side effect, so repeated calls return the same value until SetOption01 runs.
    /// </summary>
    public int? GetOption01()
    {
        return this.option01;
    }

    /// <summary>
    /// Stores the argument without any range check, so negative numbers, zero and int.MinValue are
    /// all kept as given. Passing null restores the state the object had after construction.
    /// </summary>
    public void SetOption01(int? a)
    {
        this.option01 = a;
    }

    /// <summary>
    /// A plain read of option02. For every double? option, the value returned is exactly the last
    /// one stored, with no rounding or clamping.
    /// </summary>
    public double? GetOption02()
    {
        return this.option02;
    }

    /// <summary>
    /// Accepts any double, including double.NaN and the infinities, because nothing compares or
    /// limits the argument before it is stored.
    /// </summary>
    public void SetOption02(double? a)
    {
        this.option02 = a;
    }

    /// <summary>
    /// A bool? option has three states, true, false and null. Code that reads it should handle null
    /// separately, not fold it into false.
    /// </summary>
    public bool? GetOption03()
    {
        return this.option03;
    }

    /// <summary>
    /// Storing false and storing null leave different values in option03. GetOption03 and
    /// GetOption03Boxed keep the two apart, returning false or a null reference.
    /// </summary>
    public void SetOption03(bool? a)
    {
        this.option03 = a;
    }

    public bool? GetOption04()
    {
        return this.option04;
    }

    public void SetOption04(bool? a)
    {
        this.option04 = a;
    }

    public bool? GetOption05()
    {
        return this.option05;
    }

    public void SetOption05(bool? a)
    {
        this.option05 = a;
    }

    public double? GetOption06()
    {
        return this.option06;
    }

    public void SetOption06(double? a)
    {
        this.option06 = a;
    }

    public double? GetOption07()
    {
        return this.option07;
    }

    public void SetOption07(double? a)
    {
        this.option07 = a;
    }

    public double? GetOption08()
    {
        return this.option08;
    }

    public void SetOption08(double? a)
    {
        this.option08 = a;
    }

    public int? GetOption09()
    {
        return this.option09;
    }

    public void SetOption09(int? a)
    {
        this.option09 = a;
    }

    public double? GetOption10()
    {
        return this.option10;
    }

    public void SetOption10(double? a)
    {
        this.option10 = a;
    }

    public double? GetOption11()
    {
        return this.option11;
    }

    public void SetOption11(double? a)
    {
        this.option11 = a;
    }

    public int? GetOption12()
    {
        return this.option12;
    }

    public void SetOption12(int? a)
    {
        this.option12 = a;
    }

    public int? GetOption13()
    {
        return this.option13;
    }

    public void SetOption13(int? a)
    {
        this.option13 = a;
    }

    public int? GetOption14()
    {
        return this.option14;
    }

    public void SetOption14(int? a)
    {
        this.option14 = a;
    }

    public int? GetOption15()
    {
        return this.option15;
    }

    public void SetOption15(int? a)
    {
        this.option15 = a;
    }

    public int? GetOption16()
    {
        return this.option16;
    }

    public void SetOption16(int? a)
    {
        this.option16 = a;
    }

    public int? GetOption17()
    {
        return this.option17;
    }

    public void SetOption17(int? a)
    {
        this.option17 = a;
    }

    public double? GetOption18()
    {
        return this.option18;
    }

    public void SetOption18(double? a)
    {
        this.option18 = a;
    }

    public bool? GetOption19()
    {
        return this.option19;
    }

    public void SetOption19(bool? a)
    {
        this.option19 = a;
    }

    public bool? GetOption20()
    {
        return this.option20;
    }

    public void SetOption20(bool? a)
    {
        this.option20 = a;
    }

    public bool? GetOption21()
    {
        return this.option21;
    }

    public void SetOption21(bool? a)
    {
        this.option21 = a;
    }

    public bool? GetOption22()
    {
        return this.option22;
    }

    public void SetOption22(bool? a)
    {
        this.option22 = a;
    }

    public bool? GetOption23()
    {
        return this.option23;
    }

    public void SetOption23(bool? a)
    {
        this.option23 = a;
    }

    public bool? GetOption24()
    {
        return this.option24;
    }

    public void SetOption24(bool? a)
    {
        this.option24 = a;
    }

    public bool? GetOption25()
    {
        return this.option25;
    }

    public void SetOption25(bool? a)
    {
        this.option25 = a;
    }

    public bool? GetOption26()
    {
        return this.option26;
    }

    public void SetOption26(bool? a)
    {
        this.option26 = a;
    }

    public bool? GetOption27()
    {
        return this.option27;
    }

    public void SetOption27(bool? a)
    {
        this.option27 = a;
    }

    public bool? GetOption28()
    {
        return this.option28;
    }

    public void SetOption28(bool? a)
    {
        this.option28 = a;
    }

    public bool? GetOption29()
    {
        return this.option29;
    }

    public void SetOption29(bool? a)
    {
        this.option29 = a;
    }

    public bool? GetOption30()
    {
        return this.option30;
    }

    public void SetOption30(bool? a)
    {
        this.option30 = a;
    }

    public int? GetOption31()
    {
        return this.option31;
    }

    public void SetOption31(int? a)
    {
        this.option31 = a;
    }

    public bool? GetOption32()
    {
        return this.option32;
    }

    public void SetOption32(bool? a)
    {
        this.option32 = a;
    }

    public bool? GetOption33()
    {
        return this.option33;
    }

    public void SetOption33(bool? a)
    {
        this.option33 = a;
    }

    public bool? GetOption34()
    {
        return this.option34;
    }

    public void SetOption34(bool? a)
    {
        this.option34 = a;
    }

    public bool? GetOption35()
    {
        return this.option35;
    }

    public void SetOption35(bool? a)
    {
        this.option35 = a;
    }

    public int? GetOption36()
    {
        return this.option36;
    }

    public void SetOption36(int? a)
    {
        this.option36 = a;
    }

    public double? GetOption37()
    {
        return this.option37;
    }

    public void SetOption37(double? a)
    {
        this.option37 = a;
    }

    public int? GetOption38()
    {
        return this.option38;
    }

    public void SetOption38(int? a)
    {
        this.option38 = a;
    }

    public int? GetOption39()
    {
        return this.option39;
    }

    public void SetOption39(int? a)
    {
        this.option39 = a;
    }

    public int? GetOption40()
    {
        return this.option40;
    }

    public void SetOption40(int? a)
    {
        this.option40 = a;
    }

    public bool? GetOption41()
    {
        return this.option41;
    }

    public void SetOption41(bool? a)
    {
        this.option41 = a;
    }

    public int? GetOption42()
    {
        return this.option42;
    }

    public void SetOption42(int? a)
    {
        this.option42 = a;
    }

    public int? GetOption43()
    {
        return this.option43;
    }

    public void SetOption43(int? a)
    {
        this.option43 = a;
    }

    public int? GetOption44()
    {
        return this.option44;
    }

    public void SetOption44(int? a)
    {
        this.option44 = a;
    }

    public int? GetOption45()
    {
        return this.option45;
    }

    public void SetOption45(int? a)
    {
        this.option45 = a;
    }

    public int? GetOption46()
    {
        return this.option46;
    }

    public void SetOption46(int? a)
    {
        this.option46 = a;
    }

    public int? GetOption47()
    {
        return this.option47;
    }

    public void SetOption47(int? a)
    {
        this.option47 = a;
    }

    public int? GetOption48()
    {
        return this.option48;
    }

    public void SetOption48(int? a)
    {
        this.option48 = a;
    }

    public double? GetOption49()
    {
        return this.option49;
    }

    public void SetOption49(double? a)
    {
        this.option49 = a;
    }

    public double? GetOption50()
    {
        return this.option50;
    }

    public void SetOption50(double? a)
    {
        this.option50 = a;
    }

    public int? GetOption51()
    {
        return this.option51;
    }

    public void SetOption51(int? a)
    {
        this.option51 = a;
    }

    public bool? GetOption52()
    {
        return this.option52;
    }

    public void SetOption52(bool? a)
    {
        this.option52 = a;
    }

    /// <summary>
    /// Returns whatever was last passed to SetOption53, or the field's default value if SetOption53
    /// has never been called.
    /// </summary>
    public SettingsBinding2 GetOption53()
    {
        return this.option53;
    }

    /// <summary>
    /// Assigns the argument to option53 without checks, so any SettingsBinding2 value the caller
    /// supplies, including one the caller keeps using, becomes the stored value.
    /// </summary>
    public void SetOption53(SettingsBinding2 a)
    {
        this.option53 = a;
    }

    public bool? GetOption54()
    {
        return this.option54;
    }

    public void SetOption54(bool? a)
    {
        this.option54 = a;
    }

    public bool? GetOption55()
    {
        return this.option55;
    }

    public void SetOption55(bool? a)
    {
        this.option55 = a;
    }

    public bool? GetOption56()
    {
        return this.option56;
    }

    public void SetOption56(bool? a)
    {
        this.option56 = a;
    }

    public bool? GetOption57()
    {
        return this.option57;
    }

    public void SetOption57(bool? a)
    {
        this.option57 = a;
    }

    public bool? GetOption58()
    {
        return this.option58;
    }

    public void SetOption58(bool? a)
    {
        this.option58 = a;
    }

    public int? GetOption59()
    {
        return this.option59;
    }

    public void SetOption59(int? a)
    {
        this.option59 = a;
    }

    public int? GetOption60()
    {
        return this.option60;
    }

    public void SetOption60(int? a)
    {
        this.option60 = a;
    }

    public double? GetOption61()
    {
        return this.option61;
    }

    public void SetOption61(double? a)
    {
        this.option61 = a;
    }

    public double? GetOption62()
    {
        return this.option62;
    }

    public void SetOption62(double? a)
    {
        this.option62 = a;
    }

    public double? GetOption63()
    {
        return this.option63;
    }

    public void SetOption63(double? a)
    {
        this.option63 = a;
    }

    public int? GetOption64()
    {
        return this.option64;
    }

    public void SetOption64(int? a)
    {
        this.option64 = a;
    }

    public int? GetOption65()
    {
        return this.option65;
    }

    public void SetOption65(int? a)
    {
        this.option65 = a;
    }

    public int? GetOption66()
    {
        return this.option66;
    }

    public void SetOption66(int? a)
    {
        this.option66 = a;
    }

    public int? GetOption67()
    {
        return this.option67;
    }

    public void SetOption67(int? a)
    {
        this.option67 = a;
    }

    public double? GetOption68()
    {
        return this.option68;
    }

    public void SetOption68(double? a)
    {
        this.option68 = a;
    }

    public double? GetOption69()
    {
        return this.option69;
    }

    public void SetOption69(double? a)
    {
        this.option69 = a;
    }

    public bool? GetOption70()
    {
        return this.option70;
    }

    public void SetOption70(bool? a)
    {
        this.option70 = a;
    }

    public bool? GetOption71()
    {
        return this.option71;
    }

    public void SetOption71(bool? a)
    {
        this.option71 = a;
    }

    public bool? GetOption72()
    {
        return this.option72;
    }

    public void SetOption72(bool? a)
    {
        this.option72 = a;
    }

    public bool? GetOption73()
    {
        return this.option73;
    }

    public void SetOption73(bool? a)
    {
        this.option73 = a;
    }

    public bool? GetOption74()
    {
        return this.option74;
    }

    public void SetOption74(bool? a)
    {
        this.option74 = a;
    }

    public bool? GetOption75()
    {
        return this.option75;
    }

    public void SetOption75(bool? a)
    {
        this.option75 = a;
    }

    public int? GetOption76()
    {
        return this.option76;
    }

    public void SetOption76(int? a)
    {
        this.option76 = a;
    }

    public double? GetOption77()
    {
        return this.option77;
    }

    public void SetOption77(double? a)
    {
        this.option77 = a;
    }

    public double? GetOption78()
    {
        return this.option78;
    }

    public void SetOption78(double? a)
    {
        this.option78 = a;
    }

    public bool? GetOption79()
    {
        return this.option79;
    }

    public void SetOption79(bool? a)
    {
        this.option79 = a;
    }

    public int? GetOption80()
    {
        return this.option80;
    }

    public void SetOption80(int? a)
    {
        this.option80 = a;
    }

    public double? GetOption81()
    {
        return this.option81;
    }

    public void SetOption81(double? a)
    {
        this.option81 = a;
    }

    /// <summary>
    /// Last typed getter. Like the other 81, it is a single read of its field.
    /// </summary>
    public bool? GetOption82()
    {
        return this.option82;
    }

    /// <summary>
    /// Last typed setter. Like the others, it writes its field and touches no other state.
    /// </summary>
    public void SetOption82(bool? a)
    {
        this.option82 = a;
    }

    /// <summary>
    /// Boxes the int? returned by GetOption01. By standard Nullable boxing rules, a null value
    /// becomes a null reference and a value such as 5 becomes a boxed int 5, not a boxed Nullable.
    /// A caller can therefore test the result with "is int", and each call with a value present
    /// allocates a new box.
    /// </summary>
    private object GetOption01Boxed()
    {
        return this.GetOption01();
    }

    /// <summary>
    /// Unboxes through a cast to int?. A null reference gives null and a boxed int 7 gives 7, while
    /// a boxed long 7L or a string throws InvalidCastException. Only after a successful cast does
    /// SetOption01 run, so a failed write leaves option01 unchanged.
    /// </summary>
    private void SetOption01Boxed(object a)
    {
        this.SetOption01((int?)a);
    }

    /// <summary>
    /// Returns a boxed double or a null reference. A stored 2.5 comes back as a boxed double 2.5
    /// that unboxes only with a (double) or (double?) cast.
    /// </summary>
    private object GetOption02Boxed()
    {
        return this.GetOption02();
    }

    /// <summary>
    /// Succeeds only for a null reference or a boxed double. A boxed float or decimal throws
    /// InvalidCastException just as a boxed int does, because unboxing needs the exact underlying
    /// type.
    /// </summary>
    private void SetOption02Boxed(object a)
    {
        this.SetOption02((double?)a);
    }

    /// <summary>
    /// A stored false comes back as a boxed false, not as a null reference, so callers can still
    /// tell a false value from the null state.
    /// </summary>
    private object GetOption03Boxed()
    {
        return this.GetOption03();
    }

    /// <summary>
    /// A boxed bool or null is accepted. Any other object throws InvalidCastException before
    /// SetOption03 is called.
    /// </summary>
    private void SetOption03Boxed(object a)
    {
        this.SetOption03((bool?)a);
    }

    private object GetOption04Boxed()
    {
        return this.GetOption04();
    }

    private void SetOption04Boxed(object a)
    {
        this.SetOption04((bool?)a);
    }

    private object GetOption05Boxed()
    {
        return this.GetOption05();
    }

    private void SetOption05Boxed(object a)
    {
        this.SetOption05((bool?)a);
    }

    private object GetOption06Boxed()
    {
        return this.GetOption06();
    }

    private void SetOption06Boxed(object a)
    {
        this.SetOption06((double?)a);
    }

    private object GetOption07Boxed()
    {
        return this.GetOption07();
    }

    private void SetOption07Boxed(object a)
    {
        this.SetOption07((double?)a);
    }

    private object GetOption08Boxed()
    {
        return this.GetOption08();
    }

    private void SetOption08Boxed(object a)
    {
        this.SetOption08((double?)a);
    }

    /// <summary>
    /// Each boxed method goes through its public typed method instead of touching the field
    /// directly. Logic later placed in a typed getter or setter is therefore applied to
    /// descriptor-based access as well, with no second place to change.
    /// </summary>
    private object GetOption09Boxed()
    {
        return this.GetOption09();
    }

    private void SetOption09Boxed(object a)
    {
        this.SetOption09((int?)a);
    }

    private object GetOption10Boxed()
    {
        return this.GetOption10();
    }

    private void SetOption10Boxed(object a)
    {
        this.SetOption10((double?)a);
    }

    private object GetOption11Boxed()
    {
        return this.GetOption11();
    }

    private void SetOption11Boxed(object a)
    {
        this.SetOption11((double?)a);
    }

    private object GetOption12Boxed()
    {
        return this.GetOption12();
    }

    private void SetOption12Boxed(object a)
    {
        this.SetOption12((int?)a);
    }

    private object GetOption13Boxed()
    {
        return this.GetOption13();
    }

    private void SetOption13Boxed(object a)
    {
        this.SetOption13((int?)a);
    }

    private object GetOption14Boxed()
    {
        return this.GetOption14();
    }

    private void SetOption14Boxed(object a)
    {
        this.SetOption14((int?)a);
    }

    private object GetOption15Boxed()
    {
        return this.GetOption15();
    }

    private void SetOption15Boxed(object a)
    {
        this.SetOption15((int?)a);
    }

    private object GetOption16Boxed()
    {
        return this.GetOption16();
    }

    private void SetOption16Boxed(object a)
    {
        this.SetOption16((int?)a);
    }

    private object GetOption17Boxed()
    {
        return this.GetOption17();
    }

    private void SetOption17Boxed(object a)
    {
        this.SetOption17((int?)a);
    }

    private object GetOption18Boxed()
    {
        return this.GetOption18();
    }

    private void SetOption18Boxed(object a)
    {
        this.SetOption18((double?)a);
    }

    private object GetOption19Boxed()
    {
        return this.GetOption19();
    }

    private void SetOption19Boxed(object a)
    {
        this.SetOption19((bool?)a);
    }

    private object GetOption20Boxed()
    {
        return this.GetOption20();
    }

    private void SetOption20Boxed(object a)
    {
        this.SetOption20((bool?)a);
    }

    private object GetOption21Boxed()
    {
        return this.GetOption21();
    }

    private void SetOption21Boxed(object a)
    {
        this.SetOption21((bool?)a);
    }

    private object GetOption22Boxed()
    {
        return this.GetOption22();
    }

    private void SetOption22Boxed(object a)
    {
        this.SetOption22((bool?)a);
    }

    private object GetOption23Boxed()
    {
        return this.GetOption23();
    }

    private void SetOption23Boxed(object a)
    {
        this.SetOption23((bool?)a);
    }

    private object GetOption24Boxed()
    {
        return this.GetOption24();
    }

    private void SetOption24Boxed(object a)
    {
        this.SetOption24((bool?)a);
    }

    private object GetOption25Boxed()
    {
        return this.GetOption25();
    }

    private void SetOption25Boxed(object a)
    {
        this.SetOption25((bool?)a);
    }

    private object GetOption26Boxed()
    {
        return this.GetOption26();
    }

    private void SetOption26Boxed(object a)
    {
        this.SetOption26((bool?)a);
    }

    private object GetOption27Boxed()
    {
        return this.GetOption27();
    }

    private void SetOption27Boxed(object a)
    {
        this.SetOption27((bool?)a);
    }

    private object GetOption28Boxed()
    {
        return this.GetOption28();
    }

    private void SetOption28Boxed(object a)
    {
        this.SetOption28((bool?)a);
    }

    private object GetOption29Boxed()
    {
        return this.GetOption29();
    }

    private void SetOption29Boxed(object a)
    {
        this.SetOption29((bool?)a);
    }

    private object GetOption30Boxed()
    {
        return this.GetOption30();
    }

    private void SetOption30Boxed(object a)
    {
        this.SetOption30((bool?)a);
    }

    /// <summary>
    /// Entry 31 is an int? value among bool? neighbours, so this pair boxes and unboxes int even
    /// though the pairs just before and after it work with bool.
    /// </summary>
    private object GetOption31Boxed()
    {
        return this.GetOption31();
    }

    private void SetOption31Boxed(object a)
    {
        this.SetOption31((int?)a);
    }

    private object GetOption32Boxed()
    {
        return this.GetOption32();
    }

    private void SetOption32Boxed(object a)
    {
        this.SetOption32((bool?)a);
    }

    private object GetOption33Boxed()
    {
        return this.GetOption33();
    }

    private void SetOption33Boxed(object a)
    {
        this.SetOption33((bool?)a);
    }

    private object GetOption34Boxed()
    {
        return this.GetOption34();
    }

    private void SetOption34Boxed(object a)
    {
        this.SetOption34((bool?)a);
    }

    private object GetOption35Boxed()
    {
        return this.GetOption35();
    }

    private void SetOption35Boxed(object a)
    {
        this.SetOption35((bool?)a);
    }

    private object GetOption36Boxed()
    {
        return this.GetOption36();
    }

    private void SetOption36Boxed(object a)
    {
        this.SetOption36((int?)a);
    }

    private object GetOption37Boxed()
    {
        return this.GetOption37();
    }

    private void SetOption37Boxed(object a)
    {
        this.SetOption37((double?)a);
    }

    private object GetOption38Boxed()
    {
        return this.GetOption38();
    }

    private void SetOption38Boxed(object a)
    {
        this.SetOption38((int?)a);
    }

    private object GetOption39Boxed()
    {
        return this.GetOption39();
    }

    private void SetOption39Boxed(object a)
    {
        this.SetOption39((int?)a);
    }

    private object GetOption40Boxed()
    {
        return this.GetOption40();
    }

    private void SetOption40Boxed(object a)
    {
        this.SetOption40((int?)a);
    }

    private object GetOption41Boxed()
    {
        return this.GetOption41();
    }

    private void SetOption41Boxed(object a)
    {
        this.SetOption41((bool?)a);
    }

    private object GetOption42Boxed()
    {
        return this.GetOption42();
    }

    private void SetOption42Boxed(object a)
    {
        this.SetOption42((int?)a);
    }

    private object GetOption43Boxed()
    {
        return this.GetOption43();
    }

    private void SetOption43Boxed(object a)
    {
        this.SetOption43((int?)a);
    }

    private object GetOption44Boxed()
    {
        return this.GetOption44();
    }

    private void SetOption44Boxed(object a)
    {
        this.SetOption44((int?)a);
    }

    private object GetOption45Boxed()
    {
        return this.GetOption45();
    }

    private void SetOption45Boxed(object a)
    {
        this.SetOption45((int?)a);
    }

    private object GetOption46Boxed()
    {
        return this.GetOption46();
    }

    private void SetOption46Boxed(object a)
    {
        this.SetOption46((int?)a);
    }

    private object GetOption47Boxed()
    {
        return this.GetOption47();
    }

    private void SetOption47Boxed(object a)
    {
        this.SetOption47((int?)a);
    }

    private object GetOption48Boxed()
    {
        return this.GetOption48();
    }

    private void SetOption48Boxed(object a)
    {
        this.SetOption48((int?)a);
    }

    private object GetOption49Boxed()
    {
        return this.GetOption49();
    }

    private void SetOption49Boxed(object a)
    {
        this.SetOption49((double?)a);
    }

    private object GetOption50Boxed()
    {
        return this.GetOption50();
    }

    private void SetOption50Boxed(object a)
    {
        this.SetOption50((double?)a);
    }

    private object GetOption51Boxed()
    {
        return this.GetOption51();
    }

    private void SetOption51Boxed(object a)
    {
        this.SetOption51((int?)a);
    }

    private object GetOption52Boxed()
    {
        return this.GetOption52();
    }

    private void SetOption52Boxed(object a)
    {
        this.SetOption52((bool?)a);
    }

    /// <summary>
    /// Returns the SettingsBinding2 value typed as object. Unlike the Nullable pairs, no Nullable
    /// boxing rule is involved here.
    /// </summary>
    private object GetOption53Boxed()
    {
        return this.GetOption53();
    }

    /// <summary>
    /// Casts straight to SettingsBinding2. An object of any other type throws InvalidCastException,
    /// and SetOption53 is then never reached.
    /// </summary>
    private void SetOption53Boxed(object a)
    {
        this.SetOption53((SettingsBinding2)a);
    }

    private object GetOption54Boxed()
    {
        return this.GetOption54();
    }

    private void SetOption54Boxed(object a)
    {
        this.SetOption54((bool?)a);
    }

    private object GetOption55Boxed()
    {
        return this.GetOption55();
    }

    private void SetOption55Boxed(object a)
    {
        this.SetOption55((bool?)a);
    }

    private object GetOption56Boxed()
    {
        return this.GetOption56();
    }

    private void SetOption56Boxed(object a)
    {
        this.SetOption56((bool?)a);
    }

    private object GetOption57Boxed()
    {
        return this.GetOption57();
    }

    private void SetOption57Boxed(object a)
    {
        this.SetOption57((bool?)a);
    }

    private object GetOption58Boxed()
    {
        return this.GetOption58();
    }

    private void SetOption58Boxed(object a)
    {
        this.SetOption58((bool?)a);
    }

    private object GetOption59Boxed()
    {
        return this.GetOption59();
    }

    private void SetOption59Boxed(object a)
    {
        this.SetOption59((int?)a);
    }

    private object GetOption60Boxed()
    {
        return this.GetOption60();
    }

    private void SetOption60Boxed(object a)
    {
        this.SetOption60((int?)a);
    }

    private object GetOption61Boxed()
    {
        return this.GetOption61();
    }

    private void SetOption61Boxed(object a)
    {
        this.SetOption61((double?)a);
    }

    private object GetOption62Boxed()
    {
        return this.GetOption62();
    }

    private void SetOption62Boxed(object a)
    {
        this.SetOption62((double?)a);
    }

    private object GetOption63Boxed()
    {
        return this.GetOption63();
    }

    private void SetOption63Boxed(object a)
    {
        this.SetOption63((double?)a);
    }

    /// <summary>
    /// The boxed pairs for entries 64 through 82 work like the earlier ones. The empty first string
    /// in their registrations has no effect on how these methods read or write.
    /// </summary>
    private object GetOption64Boxed()
    {
        return this.GetOption64();
    }

    private void SetOption64Boxed(object a)
    {
        this.SetOption64((int?)a);
    }

    private object GetOption65Boxed()
    {
        return this.GetOption65();
    }

    private void SetOption65Boxed(object a)
    {
        this.SetOption65((int?)a);
    }

    private object GetOption66Boxed()
    {
        return this.GetOption66();
    }

    private void SetOption66Boxed(object a)
    {
        this.SetOption66((int?)a);
    }

    private object GetOption67Boxed()
    {
        return this.GetOption67();
    }

    private void SetOption67Boxed(object a)
    {
        this.SetOption67((int?)a);
    }

    private object GetOption68Boxed()
    {
        return this.GetOption68();
    }

    private void SetOption68Boxed(object a)
    {
        this.SetOption68((double?)a);
    }

    private object GetOption69Boxed()
    {
        return this.GetOption69();
    }

    private void SetOption69Boxed(object a)
    {
        this.SetOption69((double?)a);
    }

    private object GetOption70Boxed()
    {
        return this.GetOption70();
    }

    private void SetOption70Boxed(object a)
    {
        this.SetOption70((bool?)a);
    }

    private object GetOption71Boxed()
    {
        return this.GetOption71();
    }

    private void SetOption71Boxed(object a)
    {
        this.SetOption71((bool?)a);
    }

    private object GetOption72Boxed()
    {
        return this.GetOption72();
    }

    private void SetOption72Boxed(object a)
    {
        this.SetOption72((bool?)a);
    }

    private object GetOption73Boxed()
    {
        return this.GetOption73();
    }

    private void SetOption73Boxed(object a)
    {
        this.SetOption73((bool?)a);
    }

    private object GetOption74Boxed()
    {
        return this.GetOption74();
    }

    private void SetOption74Boxed(object a)
    {
        this.SetOption74((bool?)a);
    }

    private object GetOption75Boxed()
    {
        return this.GetOption75();
    }

    private void SetOption75Boxed(object a)
    {
        this.SetOption75((bool?)a);
    }

    private object GetOption76Boxed()
    {
        return this.GetOption76();
    }

    private void SetOption76Boxed(object a)
    {
        this.SetOption76((int?)a);
    }

    private object GetOption77Boxed()
    {
        return this.GetOption77();
    }

    private void SetOption77Boxed(object a)
    {
        this.SetOption77((double?)a);
    }

    private object GetOption78Boxed()
    {
        return this.GetOption78();
    }

    private void SetOption78Boxed(object a)
    {
        this.SetOption78((double?)a);
    }

    private object GetOption79Boxed()
    {
        return this.GetOption79();
    }

    private void SetOption79Boxed(object a)
    {
        this.SetOption79((bool?)a);
    }

    private object GetOption80Boxed()
    {
        return this.GetOption80();
    }

    private void SetOption80Boxed(object a)
    {
        this.SetOption80((int?)a);
    }

    private object GetOption81Boxed()
    {
        return this.GetOption81();
    }

    private void SetOption81Boxed(object a)
    {
        this.SetOption81((double?)a);
    }

    /// <summary>
    /// Last boxed getter. The constructor's delegate for entry 82 calls it, and it in turn calls
    /// GetOption82.
    /// </summary>
    private object GetOption82Boxed()
    {
        return this.GetOption82();
    }

    /// <summary>
    /// Last boxed setter. A boxed bool or null reaches SetOption82, and any other object stops at
    /// the cast with InvalidCastException.
    /// </summary>
    private void SetOption82Boxed(object a)
    {
        this.SetOption82((bool?)a);
    }
}
