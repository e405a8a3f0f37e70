/// <summary>
/// Holds one record's values in memory: an integer, a boolean, forty-six strings and a
/// CellStyleInfo, each behind its own internal getter and setter pair. Every setter overwrites only
/// its own field with no checks, and every getter returns that field unchanged, so the record
/// enforces no rules and callers must do any validation. Because no member touches more than one
/// field, fields can be set in any order, and a read reflects only the latest write to that field.
/// Nothing here is synchronized, so concurrent writers on one instance need outside coordination.
/// </summary>
internal sealed class ProfileRecord
{
    /// <summary>
    /// Takes no arguments and assigns nothing, so a new record starts with number at 0, flag at
    /// false, every text field at null and extra at its type's default; any getter called before
    /// its setter returns these values.
    /// </summary>
    public ProfileRecord()
    {
    }

    /// <summary>
    /// Plain int with no range check: SetNumber accepts zero and negative values, and since the
    /// class never adds to or changes the value itself, there is no overflow path here.
    /// </summary>
    private int number;

    /// <summary>
    /// All forty-six text fields follow one pattern: each stays null until its setter runs, and
    /// null or empty strings are stored as given, so readers such as GetText01 must be ready for
    /// null.
    /// </summary>
    private string text01;

    private string text02;

    private string text03;

    private string text04;

    private string text05;

    private string text06;

    /// <summary>
    /// Defaults to false, and false is also a value SetFlag can store, so a reader cannot tell an
    /// unset flag from one explicitly set to false.
    /// </summary>
    private bool flag;

    private string text07;

    private string text08;

    private string text09;

    private string text10;

    private string text11;

    private string text12;

    private string text13;

    private string text14;

    private string text15;

    private string text16;

    private string text17;

    private string text18;

    private string text19;

    private string text20;

    private string text21;

    private string text22;

    private string text23;

    private string text24;

    private string text25;

    private string text26;

    private string text27;

    private string text28;

    private string text29;

    private string text30;

    private string text31;

    private string text32;

    private string text33;

    private string text34;

    private string text35;

    private string text36;

    private string text37;

    private string text38;

    private string text39;

    private string text40;

    private string text41;

    private string text42;

    private string text43;

    private string text44;

    private string text45;

    private string text46;

    /// <summary>
    /// Stored as passed to SetExtra and never inspected inside the class; only GetExtra reads it.
    /// </summary>
    private CellStyleInfo extra;

    /// <summary>
    /// Returns the last value given to SetNumber, or 0 if SetNumber was never called.
    /// </summary>
    internal int GetNumber()
    {
        return number;
    }

    /// <summary>
    /// Overwrites the previous number outright; setting the same value twice leaves the record as
    /// it was.
    /// </summary>
    internal void SetNumber(int value)
    {
        number = value;
    }

    /// <summary>
    /// Returns the stored string itself; .NET strings are immutable, so a caller holding it cannot
    /// alter the record through it, and only SetText01 changes this field.
    /// </summary>
    internal string GetText01()
    {
        return text01;
    }

    /// <summary>
    /// Replaces text01 with no trimming or length limit; passing null returns the field to its
    /// starting state.
    /// </summary>
    internal void SetText01(string value)
    {
        text01 = value;
    }

    internal string GetText02()
    {
        return text02;
    }

    internal void SetText02(string value)
    {
        text02 = value;
    }

    internal string GetText03()
    {
        return text03;
    }

    internal void SetText03(string value)
    {
        text03 = value;
    }

    internal string GetText04()
    {
        return text04;
    }

    internal void SetText04(string value)
    {
        text04 = value;
    }

    internal string GetText05()
    {
        return text05;
    }

    internal void SetText05(string value)
    {
        text05 = value;
    }

    internal string GetText06()
    {
        return text06;
    }

    internal void SetText06(string value)
    {
        text06 = value;
    }

    /// <summary>
    /// Reports the last value passed to SetFlag, or false for a new record.
    /// </summary>
    internal bool GetFlag()
    {
        return flag;
    }

    /// <summary>
    /// Independent of the text fields: setting the flag neither clears nor checks any of them.
    /// </summary>
    internal void SetFlag(bool value)
    {
        flag = value;
    }

    internal string GetText07()
    {
        return text07;
    }

    internal void SetText07(string value)
    {
        text07 = value;
    }

    internal string GetText08()
    {
        return text08;
    }

    internal void SetText08(string value)
    {
        text08 = value;
    }

    internal string GetText09()
    {
        return text09;
    }

    internal void SetText09(string value)
    {
        text09 = value;
    }

    internal string GetText10()
    {
        return text10;
    }

    internal void SetText10(string value)
    {
        text10 = value;
    }

    internal string GetText11()
    {
        return text11;
    }

    internal void SetText11(string value)
    {
        text11 = value;
    }

    internal string GetText12()
    {
        return text12;
    }

    internal void SetText12(string value)
    {
        text12 = value;
    }

    internal string GetText13()
    {
        return text13;
    }

    internal void SetText13(string value)
    {
        text13 = value;
    }

    internal string GetText14()
    {
        return text14;
    }

    internal void SetText14(string value)
    {
        text14 = value;
    }

    internal string GetText15()
    {
        return text15;
    }

    internal void SetText15(string value)
    {
        text15 = value;
    }

    internal string GetText16()
    {
        return text16;
    }

    internal void SetText16(string value)
    {
        text16 = value;
    }

    internal string GetText17()
    {
        return text17;
    }

    internal void SetText17(string value)
    {
        text17 = value;
    }

    internal string GetText18()
    {
        return text18;
    }

    internal void SetText18(string value)
    {
        text18 = value;
    }

    internal string GetText19()
    {
        return text19;
    }

    internal void SetText19(string value)
    {
        text19 = value;
    }

    internal string GetText20()
    {
        return text20;
    }

    internal void SetText20(string value)
    {
        text20 = value;
    }

    internal string GetText21()
    {
        return text21;
    }

    internal void SetText21(string value)
    {
        text21 = value;
    }

    internal string GetText22()
    {
        return text22;
    }

    internal void SetText22(string value)
    {
        text22 = value;
    }

    internal string GetText23()
    {
        return text23;
    }

    /// <summary>
    /// Like every text setter, this touches only its own field; for example SetText23("a") followed
    /// by SetText24("b") still leaves GetText23 returning "a".
    /// </summary>
    internal void SetText23(string value)
    {
        text23 = value;
    }

    internal string GetText24()
    {
        return text24;
    }

    internal void SetText24(string value)
    {
        text24 = value;
    }

    internal string GetText25()
    {
        return text25;
    }

    internal void SetText25(string value)
    {
        text25 = value;
    }

    internal string GetText26()
    {
        return text26;
    }

    internal void SetText26(string value)
    {
        text26 = value;
    }

    internal string GetText27()
    {
        return text27;
    }

    internal void SetText27(string value)
    {
        text27 = value;
    }

    internal string GetText28()
    {
        return text28;
    }

    internal void SetText28(string value)
    {
        text28 = value;
    }

    internal string GetText29()
    {
        return text29;
    }

    internal void SetText29(string value)
    {
        text29 = value;
    }

    internal string GetText30()
    {
        return text30;
    }

    internal void SetText30(string value)
    {
        text30 = value;
    }

    internal string GetText31()
    {
        return text31;
    }

    internal void SetText31(string value)
    {
        text31 = value;
    }

    internal string GetText32()
    {
        return text32;
    }

    internal void SetText32(string value)
    {
        text32 = value;
    }

    internal string GetText33()
    {
        return text33;
    }

    internal void SetText33(string value)
    {
        text33 = value;
    }

    internal string GetText34()
    {
        return text34;
    }

    internal void SetText34(string value)
    {
        text34 = value;
    }

    internal string GetText35()
    {
        return text35;
    }

    internal void SetText35(string value)
    {
        text35 = value;
    }

    internal string GetText36()
    {
        return text36;
    }

    internal void SetText36(string value)
    {
        text36 = value;
    }

    internal string GetText37()
    {
        return text37;
    }

    internal void SetText37(string value)
    {
        text37 = value;
    }

    internal string GetText38()
    {
        return text38;
    }

    internal void SetText38(string value)
    {
        text38 = value;
    }

    internal string GetText39()
    {
        return text39;
    }

    internal void SetText39(string value)
    {
        text39 = value;
    }

    internal string GetText40()
    {
        return text40;
    }

    internal void SetText40(string value)
    {
        text40 = value;
    }

    internal string GetText41()
    {
        return text41;
    }

    internal void SetText41(string value)
    {
        text41 = value;
    }

    internal string GetText42()
    {
        return text42;
    }

    internal void SetText42(string value)
    {
        text42 = value;
    }

    internal string GetText43()
    {
        return text43;
    }

    internal void SetText43(string value)
    {
        text43 = value;
    }

    internal string GetText44()
    {
        return text44;
    }

    internal void SetText44(string value)
    {
        text44 = value;
    }

    internal string GetText45()
    {
        return text45;
    }

    internal void SetText45(string value)
    {
        text45 = value;
    }

    /// <summary>
    /// Returns the last string stored by SetText46, or null if it was never set.
    /// </summary>
    internal string GetText46()
    {
        return text46;
    }

    internal void SetText46(string value)
    {
        text46 = value;
    }

    /// <summary>
    /// Returns whatever SetExtra last stored, or the CellStyleInfo default for a new record.
    /// </summary>
    internal CellStyleInfo GetExtra()
    {
        return extra;
    }

    /// <summary>
    /// Replaces the stored value without comparing it to the old one, so repeated calls simply keep
    /// the latest.
    /// </summary>
    internal void SetExtra(CellStyleInfo value)
    {
        extra = value;
    }
}
