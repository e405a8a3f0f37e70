/// <summary>
/// Provides a shared 256-byte identity lookup table and a serializable set of export settings.
/// ByteIdentityTable keeps one static array that every instance returns from GetDigest, so
/// replacing or editing it through the static accessors changes what all instances see.
/// ExportOptions3 holds strings, a flag and two integers behind get and set pairs. CopyFrom copies
/// them from another instance or clears them, and AreCompatible compares only a few of them.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ByteIdentityTable : IDigestSource
{
    #region Fields

    /// <summary>
    /// The map table
    /// </summary>
    [Serialized]
    private static byte[] table;

    #endregion
    #region Constructor

    static ByteIdentityTable()
    {
        // Filled once so that table[i] == i for 0 to 255; the loop writes through GetSharedTable,
        // which returns this same array.
        table = new byte[256];
        for (int index = 0; index <= 255; index++)
        {
            GetSharedTable()[index] = (byte)index;
        }
    }

    public ByteIdentityTable()
    {
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the map table.
    /// </summary>
    public byte[] GetDigest()
    {
        // Returns the shared array itself, so writing into the result changes the table for every
        // caller.
        return GetSharedTable();
    }

    /// <summary>
    /// Gets the map table.
    /// </summary>
    /// <returns>The map table.</returns>
    public static byte[] GetSharedTable()
    {
        return ByteIdentityTable.table;
    }

    /// <summary>
    /// Sets the map table.
    /// </summary>
    /// <param name="value">The map table.</param>
    public static void SetSharedTable(byte[] value)
    {
        // Accepts any array, null included, and every instance's GetDigest returns it from then
        // on.
        ByteIdentityTable.table = value;
    }
    #endregion
}

[Configuration(FormatKind.Binary)]
internal sealed class ExportOptions3
{
    #region Private fields

    [Serialized]
    private string title;

    /// <summary>
    /// note has no accessors; CopyFrom is the only code here that copies or clears it.
    /// </summary>
    [Serialized]
    private string note;

    [Serialized]
    private string category;

    [Serialized]
    private bool enabled;

    [Serialized]
    private string path;

    [Serialized]
    private string folderPath;

    [Serialized]
    private string pattern;

    [Serialized]
    private string prefix;

    [Serialized]
    private string suffix;

    [Serialized]
    private string separator;

    [Serialized]
    private string culture;

    [Serialized]
    private string encoding;

    [Serialized]
    private string alias;

    [Serialized]
    private string source;

    [Serialized]
    private int priority;

    [Serialized]
    private int depth;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportOptions3"/> class.
    /// </summary>
    [DefaultConstructor]
    public ExportOptions3()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportOptions3"/> class.
    /// </summary>
    /// <param name="linkToSource">The link to source.</param>
    public ExportOptions3(ExportOptions3 linkToSource)
    {
        // Passing null gives an instance with every field at its default, because CopyFrom clears
        // the strings and the flag and the integers are still 0.
        CopyFrom(linkToSource);
    }
    #endregion

    #region Public methods

    public string GetPath()
    {
        return this.path;
    }

    public void SetPath(string value)
    {
        this.path = value;
    }

    public string GetFolderPath()
    {
        return this.folderPath;
    }

    public void SetFolderPath(string value)
    {
        this.folderPath = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public string GetPattern()
    {
        return this.pattern;
    }

    public void SetPattern(string value)
    {
        this.pattern = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    public string GetPrefix()
    {
        return this.prefix;
    }

    public void SetPrefix(string value)
    {
        this.prefix = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public string GetSource()
    {
        return this.source;
    }

    public void SetSource(string value)
    {
        this.source = value;
    }

    public string GetAlias()
    {
        return this.alias;
    }

    public void SetAlias(string value)
    {
        this.alias = value;
    }

    public string GetEncoding()
    {
        return this.encoding;
    }

    public void SetEncoding(string value)
    {
        this.encoding = value;
    }

    public string GetCulture()
    {
        return this.culture;
    }

    public void SetCulture(string value)
    {
        this.culture = value;
    }

    public string GetSeparator()
    {
        return this.separator;
    }

    public void SetSeparator(string value)
    {
        this.separator = value;
    }

    public string GetSuffix()
    {
        return this.suffix;
    }

    public void SetSuffix(string value)
    {
        this.suffix = value;
    }

    public string GetCategory()
    {
        return this.category;
    }

    public void SetCategory(string value)
    {
        this.category = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Copies the properties.
    /// </summary>
    /// <param name="linkToSource">The link to source.</param>
    public void CopyFrom(ExportOptions3 linkToSource)
    {
        // Priority and depth are not reset here.
        if (linkToSource == null)
        {
            this.SetEncoding(null);
            this.SetAlias(null);
            this.SetSource(null);
            this.SetPath(null);
            this.SetFolderPath(null);
            this.SetPattern(null);
            this.SetPrefix(null);
            this.SetSuffix(null);
            this.SetEnabled(false);
            this.SetSeparator(null);
            this.SetCulture(null);
            this.SetTitle(null);
            this.note = null;
            this.SetCategory(null);
            return;
        }

        // Every field, note included, is copied from the source.
        this.SetTitle(linkToSource.GetTitle());
        this.note = linkToSource.note;
        this.SetCategory(linkToSource.GetCategory());
        this.SetPath(linkToSource.GetPath());
        this.SetFolderPath(linkToSource.GetFolderPath());
        this.SetPattern(linkToSource.GetPattern());
        this.SetPrefix(linkToSource.GetPrefix());
        this.SetSuffix(linkToSource.GetSuffix());
        this.SetSeparator(linkToSource.GetSeparator());
        this.SetCulture(linkToSource.GetCulture());
        this.SetEnabled(linkToSource.GetEnabled());
        this.SetEncoding(linkToSource.GetEncoding());
        this.SetAlias(linkToSource.GetAlias());
        this.SetSource(linkToSource.GetSource());
        this.SetPriority(linkToSource.GetPriority());
        this.SetDepth(linkToSource.GetDepth());
    }

    /// <summary>
    /// Determines whether two instances are compatible.
    /// </summary>
    /// <param name="left">The left operand.</param>
    /// <param name="right">The right operand.</param>
    /// <returns>
    /// True in case the operands are compatible, false - otherwise.
    /// </returns>
    public static bool AreCompatible(ExportOptions3 left, ExportOptions3 right)
    {
        // Two nulls are compatible; a null and a non-null never are.
        if (left == null)
        {
            if (right == null)
            {
                return true;
            }
            return false;
        }

        if (right == null)
        {
            return false;
        }

        // Only whether path is set matters, not its value: paths "a" and "b" are compatible, while
        // "a" and null are not.
        if ((left.GetPath() == null) != (right.GetPath() == null))
        {
            return false;
        }

        if (left.GetEnabled() != right.GetEnabled())
        {
            return false;
        }

        // A side counts as having both targets only when folderPath and pattern are both set, and
        // the two sides must agree on that. Title, note, category, prefix, suffix, separator,
        // culture, encoding, alias, source, priority and depth are not compared.
        bool leftPiture = left.GetFolderPath() != null && left.GetPattern() != null;
        bool rightPicture = right.GetFolderPath() != null && right.GetPattern() != null;

        return (leftPiture == rightPicture);
    }
    #endregion
}
