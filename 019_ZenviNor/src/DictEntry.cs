using System;

#nullable disable

/// <summary>
/// A named entry with an id, a category and a default value.
/// </summary>
internal sealed class DictEntry
{
    #region fields

    /// <summary>
    /// The name of the entry.
    /// </summary>
    private string name;

    /// <summary>
    /// The id of the entry.
    /// </summary>
    private uint id;

    /// <summary>
    /// The category of the entry.
    /// </summary>
    private string category;

    /// <summary>
    /// The default value of the entry.
    /// </summary>
    private object value;

    /// <summary>
    /// The primary entries.
    /// </summary>
    private static DictEntry[] primaryEntries = new[]
    {
        new DictEntry(ResourceStrings2.GetString(-923391652),            0x0000, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923531369),                0x0001, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923353444),           0x04B0, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923531366),              0x0002, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923531413),              0x0003, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923531398),                 0x0004, ResourceStrings2.GetString(-923531391), null),
        new DictEntry(ResourceStrings2.GetString(-923451260),        0x04B1, ResourceStrings2.GetString(-923531443), 0),
        new DictEntry(ResourceStrings2.GetString(-923531440),        0x04B2, ResourceStrings2.GetString(-923531443), 0),
        new DictEntry(ResourceStrings2.GetString(-923531474),       0x04B3, ResourceStrings2.GetString(-923531443), -100),
        new DictEntry(ResourceStrings2.GetString(-923531514),              0x04B4, ResourceStrings2.GetString(-923531443), 50),
        new DictEntry(ResourceStrings2.GetString(-923531491),               0x04B5, ResourceStrings2.GetString(-923531443), 0),
        new DictEntry(ResourceStrings2.GetString(-923526931),              0x04B6, ResourceStrings2.GetString(-923531443), 2),
        new DictEntry(ResourceStrings2.GetString(-923526920),          0x04B7, ResourceStrings2.GetString(-923526953), new double[] { 0.001, 0, 0, 0.001, 0, 0 }),
        new DictEntry(ResourceStrings2.GetString(-923526989),               0x000D, ResourceStrings2.GetString(-923531443), null),
        new DictEntry(ResourceStrings2.GetString(-923527036),             0x0005, ResourceStrings2.GetString(-923527019), new int[4]),
        new DictEntry(ResourceStrings2.GetString(-923527053),     0x04B8, ResourceStrings2.GetString(-923531443), 0),
        new DictEntry(ResourceStrings2.GetString(-923527103),        0x000E, string.Empty, null),
        new DictEntry(ResourceStrings2.GetString(-923531299),          0x000F, ResourceStrings2.GetString(-923354051), 0),
        new DictEntry(ResourceStrings2.GetString(-923359247),              0x0010, ResourceStrings2.GetString(-923354051), 0),
        new DictEntry(ResourceStrings2.GetString(-923527082),           0x0011, ResourceStrings2.GetString(-923354051), 0),
        new DictEntry(ResourceStrings2.GetString(-923527132),                0x0012, ResourceStrings2.GetString(-923527114), new int[2]),
    };

    /// <summary>
    /// The extended entries.
    /// </summary>
    private static DictEntry[] extendedEntries = new[]
    {
        new DictEntry(ResourceStrings2.GetString(-923531319),                  0x0013, ResourceStrings2.GetString(-923354051), 0),
        new DictEntry(ResourceStrings2.GetString(-923531759),               0x0014, ResourceStrings2.GetString(-923531443), 0),
        new DictEntry(ResourceStrings2.GetString(-923531283),              0x0015, ResourceStrings2.GetString(-923531443), 0),
    };

    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DictEntry"/> class.
    /// </summary>
    /// <param name="inputName">Name of the input.</param>
    /// <param name="type">The type.</param>
    /// <param name="outputName">Name of the output.</param>
    /// <param name="defaultValue">The default value.</param>
    public DictEntry(string inputName, uint type, string outputName, object defaultValue)
    {
        // inputName is stored as the name, type as the id, outputName as the category, and
        // defaultValue as the value. The setters are private, so an entry cannot change after
        // construction.
        this.SetName(inputName);
        this.SetId(type);
        this.SetCategory(outputName);
        this.SetValue(defaultValue);
    }
    #endregion

    #region properties

    /// <summary>
    /// Gets the input name.
    /// </summary>
    /// <value>
    /// The name of the input.
    /// </value>
    public string GetName()
    {
        // The name comes from the resource string given at construction.
        return this.name;
    }

    /// <summary>
    /// Sets the name of the input.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetName(string value)
    {
        this.name = value;
    }

    /// <summary>
    /// Gets the type as an unsigned integer.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public uint GetId()
    {
        // Primary ids are not in ascending order, since 0x04B0 sits between 0x0001 and 0x0002. A
        // lookup cannot rely on sorted ids.
        return this.id;
    }

    /// <summary>
    /// Sets the type.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetId(uint value)
    {
        this.id = value;
    }

    /// <summary>
    /// Gets the output name.
    /// </summary>
    /// <value>
    /// The name of the output.
    /// </value>
    public string GetCategory()
    {
        // The category may be an empty string; one primary entry is built with string.Empty.
        return this.category;
    }

    /// <summary>
    /// Sets the name of the output.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetCategory(string value)
    {
        this.category = value;
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <returns>The default value.</returns>
    public object GetValue()
    {
        // The value may be null, a boxed number or an array. Arrays live in the static tables and
        // the same reference is returned each time, so a change to an element is seen by every
        // later caller.
        return this.value;
    }

    /// <summary>
    /// Sets the default value.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetValue(object value)
    {
        this.value = value;
    }
    #endregion

    #region static methods

    /// <summary>
    /// Gets the primary entries.
    /// </summary>
    /// <returns>Array of primary entries</returns>
    public static DictEntry[] GetPrimaryEntries()
    {
        // Returns the static array itself, not a copy. Replacing an element changes the table for
        // every caller.
        return primaryEntries;
    }

    /// <summary>
    /// Gets the extended entries.
    /// </summary>
    /// <returns>Array of extended entries</returns>
    public static DictEntry[] GetExtendedEntries()
    {
        // The extended ids 0x0013 to 0x0015 continue after 0x0012, the highest low id in the
        // primary table.
        return extendedEntries;
    }
    #endregion
}
