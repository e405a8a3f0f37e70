using System.Collections;

/// <summary>
/// Holds a name table with default names, margins and scale.
/// </summary>
internal class NameFilter2
{
    /// <summary>
    /// Scale
    /// </summary>
    [Serialized]
    private float scale;

    /// <summary>
    /// Left margin
    /// </summary>
    [Serialized]
    internal float leftMargin;

    /// <summary>
    /// Top margin
    /// </summary>
    [Serialized]
    internal float topMargin;

    [Serialized]
    internal float alpha;

    /// <summary>
    /// Name table
    /// </summary>
    [Serialized]
    private Hashtable nameTable = new Hashtable();

    /// <summary>
    /// Initializes a new instance filled with the default names.
    /// </summary>
    public NameFilter2()
    {
        foreach (string key in GetDefaultNames())
        {
            this.GetNameTable().Add(key, null);
        }
    }

    /// <summary>
    /// Default names
    /// </summary>
    #pragma warning disable SA1307 // Accessible fields should begin with upper-case letter
    private static ArrayList defaultNames = new ArrayList(new string[]
    #pragma warning restore SA1307 // Accessible fields should begin with upper-case letter
    {
        StringTable.GetString(1522890082),
        StringTable.GetString(1522692989),
        StringTable.GetString(1522890015)
    });

    /// <summary>
    /// Default names list.
    /// </summary>
    /// <returns>A list of default names.</returns>
    public static ArrayList GetDefaultNames()
    {
        return NameFilter2.defaultNames;
    }

    /// <summary>
    /// Set default names list
    /// </summary>
    public static void SetDefaultNames(ArrayList value)
    {
        NameFilter2.defaultNames = value;
    }

    /// <summary>
    /// Name Hash Table
    /// </summary>
    public Hashtable GetNameTable()
    {
        return this.nameTable;
    }

    /// <summary>
    /// Set Name Hash Table
    /// </summary>
    public void SetNameTable(Hashtable value)
    {
        this.nameTable = value;
    }

    /// <summary>
    /// Get Scale
    /// </summary>
    public float GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Set Scale
    /// </summary>
    public void SetScale(float value)
    {
        this.scale = value;
    }
}
