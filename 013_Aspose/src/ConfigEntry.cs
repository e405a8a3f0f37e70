/// <summary>
/// Holds a setting's name, numeric id, description and default value, all fixed at construction
/// because the setters are private. A static constructor builds two fixed tables of entries. The
/// names and descriptions are fetched from StringTable by number, and the default values are null,
/// integers or arrays. Both table getters return the shared static arrays themselves rather than
/// copies.
/// </summary>
internal sealed class ConfigEntry {
    private string name;

    private uint id;

    private string description;

    private object defaultValue;

    /// <summary>
    /// Twenty-one entries whose ids are not in order (0, 1, 1200, 2, ...), so an entry's position
    /// in the array does not equal its id.
    /// </summary>
    private static ConfigEntry[] primaryEntries;

    /// <summary>
    /// Three entries with ids 19 to 21, continuing after the highest small id (18) in the primary
    /// table.
    /// </summary>
    private static ConfigEntry[] secondaryEntries;

    public ConfigEntry(string name, uint id, string description, object defaultValue)
        : base()
    {
        SetName(name);
        SetId(id);
        SetDescription(description);
        SetDefaultValue(defaultValue);
    }
    /// <summary>
    /// Runs once, before the first use of the type. Each array default (ids 1207, 5 and 18) is a
    /// single instance, and GetDefaultValue hands that same instance to every caller.
    /// </summary>
    static ConfigEntry() {
        primaryEntries = new ConfigEntry[] {
            new ConfigEntry(StringTable.d(2013329320), 0u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013316230), 1u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013316235), 1200u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013315963), 2u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013315946), 3u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013315931), 4u, StringTable.d(2013316240), null),
            new ConfigEntry(StringTable.d(2013315916), 1201u, StringTable.d(2013315899), 0),
            new ConfigEntry(StringTable.d(2013315884), 1202u, StringTable.d(2013315899), 0),
            new ConfigEntry(StringTable.d(2013315866), 1203u, StringTable.d(2013315899), -100),
            new ConfigEntry(StringTable.d(2013316082), 1204u, StringTable.d(2013315899), 50),
            new ConfigEntry(StringTable.d(2013316075), 1205u, StringTable.d(2013315899), 0),
            new ConfigEntry(StringTable.d(2013316059), 1206u, StringTable.d(2013315899), 2),
            new ConfigEntry(StringTable.d(2013316020), 1207u, StringTable.d(2013316005), new double[] {0.001, 0.0, 0.0, 0.001, 0.0, 0.0}),
            new ConfigEntry(StringTable.d(2013315969), 13u, StringTable.d(2013315899), null),
            new ConfigEntry(StringTable.d(2013315696), 5u, StringTable.d(2013315683), new int[4]),
            new ConfigEntry(StringTable.d(2013315649), 1208u, StringTable.d(2013315899), 0),
            new ConfigEntry(StringTable.d(2013315647), 14u, string.Empty, null),
            new ConfigEntry(StringTable.d(2013316317), 15u, StringTable.d(2013315618), 0),
            new ConfigEntry(StringTable.d(2013316303), 16u, StringTable.d(2013315618), 0),
            new ConfigEntry(StringTable.d(2013315607), 17u, StringTable.d(2013315618), 0),
            new ConfigEntry(StringTable.d(2013315589), 18u, StringTable.d(2013315831), new int[2]),
        };
        secondaryEntries = new ConfigEntry[] {
            new ConfigEntry(StringTable.d(2013316329), 19u, StringTable.d(2013315618), 0),
            new ConfigEntry(StringTable.d(2013316113), 20u, StringTable.d(2013315899), 0),
            new ConfigEntry(StringTable.d(2013316109), 21u, StringTable.d(2013315899), 0),
        };
    }

    public string GetName() { return name; }
    private void SetName(string value) { name = value; }

    public uint GetId() { return id; }
    private void SetId(uint value) { id = value; }

    public string GetDescription() { return description; }
    private void SetDescription(string value) { description = value; }

    public object GetDefaultValue() { return defaultValue; }
    private void SetDefaultValue(object value) { defaultValue = value; }

    /// <summary>
    /// Callers receive the shared array, so replacing an element changes it for every later caller.
    /// </summary>
    public static ConfigEntry[] GetPrimaryEntries() {
        return primaryEntries;
    }

    public static ConfigEntry[] GetSecondaryEntries() {
        return secondaryEntries;
    }
}
