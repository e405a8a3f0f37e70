/*
 * Holds thirty-four serialized settings of bool, int and string type and converts them to and from
 * a PropertyDictionary. ToPropertyMap writes every field under a key looked up from StringTable,
 * and ApplyPropertyMap reads the same keys back. Each key is read through TryApply, so a key that
 * is missing from the dictionary, or that holds a value of another type, leaves its field as it
 * was.
 */
using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// The fields are private and have no public accessors, so the serialized form and the property map
/// are the only ways values get in or out.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class OptionsSnapshot
{
    #region Fields
    /// <summary>
    /// Until they are applied, bool fields read false, int fields 0 and string fields null, since
    /// none has an initializer and the constructor sets nothing.
    /// </summary>
    [Serialized]
    private bool setting1;

    [Serialized]
    private int setting2;

    [Serialized]
    private int setting3;

    [Serialized]
    private int setting4;

    [Serialized]
    private int setting5;

    [Serialized]
    private int setting6;

    [Serialized]
    private int setting7;

    [Serialized]
    private int setting8;

    [Serialized]
    private int setting9;

    [Serialized]
    private int setting10;

    [Serialized]
    private int setting11;

    [Serialized]
    private bool setting12;

    [Serialized]
    private string setting13;

    [Serialized]
    private string setting14;

    [Serialized]
    private string setting15;

    [Serialized]
    private string setting16;

    [Serialized]
    private int setting17;

    [Serialized]
    private int setting18;

    [Serialized]
    private int setting19;

    [Serialized]
    private int setting20;

    [Serialized]
    private int setting21;

    [Serialized]
    private int setting22;

    [Serialized]
    private int setting23;

    [Serialized]
    private int setting24;

    [Serialized]
    private int setting25;

    [Serialized]
    private int setting26;

    [Serialized]
    private int setting27;

    [Serialized]
    private int setting28;

    [Serialized]
    private string setting29;

    [Serialized]
    private string setting30;

    [Serialized]
    private int setting31;

    [Serialized]
    private string setting32;

    [Serialized]
    private int setting33;

    [Serialized]
    private string setting34;
    #endregion

    #region Constructors
    [DefaultConstructor]
    public OptionsSnapshot()
        : base()
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Builds a fresh dictionary on each call, with one entry per field in field order. The key for
    /// each field is the same StringTable id that ApplyPropertyMap reads, so changing an id on one
    /// side alone breaks the round trip.
    /// </summary>
    public PropertyDictionary ToPropertyMap()
    {
        PropertyDictionary dictionary = new PropertyDictionary();
        // Value-type fields are added boxed as bool or int, which is the exact type TryApply tests
        // for when the map is read back.
        dictionary.Add(StringTable.GetString(1522688804), setting1);
        dictionary.Add(StringTable.GetString(1522688788), setting2);
        dictionary.Add(StringTable.GetString(1522688772), setting3);
        dictionary.Add(StringTable.GetString(1522689011), setting4);
        dictionary.Add(StringTable.GetString(1522689004), setting5);
        dictionary.Add(StringTable.GetString(1522688985), setting6);
        dictionary.Add(StringTable.GetString(1522688951), setting7);
        dictionary.Add(StringTable.GetString(1522688941), setting8);
        dictionary.Add(StringTable.GetString(1522688922), setting9);
        dictionary.Add(StringTable.GetString(1522688630), setting10);
        dictionary.Add(StringTable.GetString(1522688619), setting11);
        dictionary.Add(StringTable.GetString(1522688583), setting12);
        // String fields are added as they stand, including null.
        dictionary.Add(StringTable.GetString(1522688573), setting13);
        dictionary.Add(StringTable.GetString(1522688555), setting14);
        dictionary.Add(StringTable.GetString(1522688514), setting15);
        dictionary.Add(StringTable.GetString(1522688737), setting16);
        dictionary.Add(StringTable.GetString(1522688721), setting17);
        dictionary.Add(StringTable.GetString(1522688695), setting18);
        dictionary.Add(StringTable.GetString(1522688674), setting19);
        dictionary.Add(StringTable.GetString(1522688671), setting20);
        dictionary.Add(StringTable.GetString(1522688648), setting21);
        dictionary.Add(StringTable.GetString(1522703719), setting22);
        dictionary.Add(StringTable.GetString(1522703709), setting23);
        dictionary.Add(StringTable.GetString(1522703691), setting24);
        dictionary.Add(StringTable.GetString(1522703648), setting25);
        dictionary.Add(StringTable.GetString(1522703644), setting26);
        dictionary.Add(StringTable.GetString(1522703857), setting27);
        dictionary.Add(StringTable.GetString(1522703853), setting28);
        dictionary.Add(StringTable.GetString(1522703837), setting29);
        dictionary.Add(StringTable.GetString(1522703823), setting30);
        dictionary.Add(StringTable.GetString(1522703806), setting31);
        dictionary.Add(StringTable.GetString(1522703791), setting32);
        dictionary.Add(StringTable.GetString(1522703748), setting33);
        dictionary.Add(StringTable.GetString(1522703478), setting34);
        return dictionary;
    }

    /// <summary>
    /// Overwrites only the fields whose key is present with a value of the expected type. All other
    /// fields keep their current values, so applying a partial map merges into this instance.
    /// </summary>
    public void ApplyPropertyMap(PropertyDictionary dictionary)
    {
        // A null dictionary throws before any field changes; the parameter name comes from
        // StringTable.
        if (dictionary == null)
            throw new ArgumentNullException(StringTable.GetString(1522703467));

        // Each call is independent, so a mismatched entry skips just that field and later keys are
        // still applied.
        TryApply<bool>(dictionary, StringTable.GetString(1522688804), SetSetting1);
        // The anonymous delegates here and for settings 3, 21 and 26 assign directly and behave
        // the same as the named setters.
        TryApply<int>(dictionary, StringTable.GetString(1522688788), delegate (int value)
        {
            setting2 = value;
            return;
        });
        TryApply<int>(dictionary, StringTable.GetString(1522688772), delegate (int value)
        {
            setting3 = value;
            return;
        });
        TryApply<int>(dictionary, StringTable.GetString(1522689011), SetSetting4);
        TryApply<int>(dictionary, StringTable.GetString(1522689004), SetSetting5);
        TryApply<int>(dictionary, StringTable.GetString(1522688985), SetSetting6);
        TryApply<int>(dictionary, StringTable.GetString(1522688951), SetSetting7);
        TryApply<int>(dictionary, StringTable.GetString(1522688941), SetSetting8);
        TryApply<int>(dictionary, StringTable.GetString(1522688922), SetSetting9);
        TryApply<int>(dictionary, StringTable.GetString(1522688630), SetSetting10);
        TryApply<int>(dictionary, StringTable.GetString(1522688619), SetSetting11);
        // Settings 1 and 12 are the only bool entries; an int 0 or 1 stored under their keys is
        // ignored.
        TryApply<bool>(dictionary, StringTable.GetString(1522688583), SetSetting12);
        // String keys accept only string values; any other stored object, such as a number, leaves
        // the field unchanged.
        TryApply<string>(dictionary, StringTable.GetString(1522688573), SetSetting13);
        TryApply<string>(dictionary, StringTable.GetString(1522688555), SetSetting14);
        TryApply<string>(dictionary, StringTable.GetString(1522688514), SetSetting15);
        TryApply<string>(dictionary, StringTable.GetString(1522688737), SetSetting16);
        TryApply<int>(dictionary, StringTable.GetString(1522688721), SetSetting17);
        TryApply<int>(dictionary, StringTable.GetString(1522688695), SetSetting18);
        TryApply<int>(dictionary, StringTable.GetString(1522688674), SetSetting19);
        TryApply<int>(dictionary, StringTable.GetString(1522688671), SetSetting20);
        TryApply<int>(dictionary, StringTable.GetString(1522688648), delegate (int value)
        {
            setting21 = value;
            return;
        });
        TryApply<int>(dictionary, StringTable.GetString(1522703719), SetSetting22);
        TryApply<int>(dictionary, StringTable.GetString(1522703709), SetSetting23);
        TryApply<int>(dictionary, StringTable.GetString(1522703691), SetSetting24);
        TryApply<int>(dictionary, StringTable.GetString(1522703648), SetSetting25);
        TryApply<int>(dictionary, StringTable.GetString(1522703644), delegate (int value)
        {
            setting26 = value;
            return;
        });
        TryApply<int>(dictionary, StringTable.GetString(1522703857), SetSetting27);
        TryApply<int>(dictionary, StringTable.GetString(1522703853), SetSetting28);
        TryApply<string>(dictionary, StringTable.GetString(1522703837), SetSetting29);
        TryApply<string>(dictionary, StringTable.GetString(1522703823), SetSetting30);
        TryApply<int>(dictionary, StringTable.GetString(1522703806), SetSetting31);
        TryApply<string>(dictionary, StringTable.GetString(1522703791), SetSetting32);
        TryApply<int>(dictionary, StringTable.GetString(1522703748), SetSetting33);
        TryApply<string>(dictionary, StringTable.GetString(1522703478), SetSetting34);
    }

    /// <summary>
    /// Looks up key and calls set only when the stored object is a T, so the setter never receives
    /// a failed cast.
    /// </summary>
    private static void TryApply<T>(PropertyDictionary dictionary, string key, Action<T> set)
    {
        object obj;
        // For value types the is test needs the exact boxed type, so a long or short stored under
        // an int key fails it. A null entry fails it for every T, so a null string written by
        // ToPropertyMap is not restored.
        if (dictionary.TryGetValue(key, out obj) && obj is T)
            set((T)obj);
    }

    /// <summary>
    /// The named setters each assign one field and are passed as Action&lt;T&gt; to TryApply.
    /// </summary>
    private void SetSetting1(bool value)
    {
        setting1 = value;
    }

    private void SetSetting4(int value)
    {
        setting4 = value;
    }

    private void SetSetting5(int value)
    {
        setting5 = value;
    }

    private void SetSetting6(int value)
    {
        setting6 = value;
    }

    private void SetSetting7(int value)
    {
        setting7 = value;
    }

    private void SetSetting8(int value)
    {
        setting8 = value;
    }

    private void SetSetting9(int value)
    {
        setting9 = value;
    }

    private void SetSetting10(int value)
    {
        setting10 = value;
    }

    private void SetSetting11(int value)
    {
        setting11 = value;
    }

    private void SetSetting12(bool value)
    {
        setting12 = value;
    }

    private void SetSetting13(string value)
    {
        setting13 = value;
    }

    private void SetSetting14(string value)
    {
        setting14 = value;
    }

    private void SetSetting15(string value)
    {
        setting15 = value;
    }

    private void SetSetting16(string value)
    {
        setting16 = value;
    }

    private void SetSetting17(int value)
    {
        setting17 = value;
    }

    private void SetSetting18(int value)
    {
        setting18 = value;
    }

    private void SetSetting19(int value)
    {
        setting19 = value;
    }

    private void SetSetting20(int value)
    {
        setting20 = value;
    }

    private void SetSetting22(int value)
    {
        setting22 = value;
    }

    private void SetSetting23(int value)
    {
        setting23 = value;
    }

    private void SetSetting24(int value)
    {
        setting24 = value;
    }

    private void SetSetting25(int value)
    {
        setting25 = value;
    }

    private void SetSetting27(int value)
    {
        setting27 = value;
    }

    private void SetSetting28(int value)
    {
        setting28 = value;
    }

    private void SetSetting29(string value)
    {
        setting29 = value;
    }

    private void SetSetting30(string value)
    {
        setting30 = value;
    }

    private void SetSetting31(int value)
    {
        setting31 = value;
    }

    private void SetSetting32(string value)
    {
        setting32 = value;
    }

    private void SetSetting33(int value)
    {
        setting33 = value;
    }

    private void SetSetting34(string value)
    {
        setting34 = value;
    }
    #endregion
}
