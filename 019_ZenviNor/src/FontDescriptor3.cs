/// <summary>
/// Contains data for SeedFile font
/// </summary>
internal sealed class FontDescriptor3
{
    private ItemHolder3 primaryTable;
    private string familyName;
    private string copyrightNotice;
    private string fullName;
    private ItemHolder3 secondaryTable;
    private int unitsPerEm;
    private double[] widths;
    private double[] heights;
    private double[] leftBearings;
    private double[] rightBearings;
    private double scale;
    private int minChar;
    private int maxChar;
    private string version;
    private string author;
    private string description;
    private string license;
    private bool isItalic;
    private int ascender;
    private int descender;
    private int lineGap;
    private string postscriptName;
    private bool isFixedPitch;

    /// <summary>
    /// Constructor
    /// </summary>
    public FontDescriptor3()
    {
        this.primaryTable = new ItemHolder3();
    }

    /// <summary>
    /// Returns the primary table.
    /// </summary>
    /// <returns>Primary table</returns>
    public ItemHolder3 GetPrimaryTable()
    {
        return this.primaryTable;
    }

    /// <summary>
    /// Setter for the primary table.
    /// </summary>
    /// <param name="value">Primary table</param>
    public void SetPrimaryTable(ItemHolder3 value)
    {
        this.primaryTable = value;
    }

    /// <summary>
    /// Returns the secondary table.
    /// </summary>
    /// <returns>Secondary table</returns>
    public ItemHolder3 GetSecondaryTable()
    {
        return this.secondaryTable;
    }

    /// <summary>
    /// Setter for the secondary table.
    /// </summary>
    /// <param name="value">Secondary table</param>
    public void SetSecondaryTable(ItemHolder3 value)
    {
        this.secondaryTable = value;
    }

    /// <summary>
    /// Returns the family name.
    /// </summary>
    /// <returns>Family name</returns>
    public string GetFamilyName()
    {
        return this.familyName;
    }

    /// <summary>
    /// Setter for the family name.
    /// </summary>
    /// <param name="value">Family name</param>
    public void SetFamilyName(string value)
    {
        this.familyName = value;
    }

    /// <summary>
    /// Returns the copyright notice.
    /// </summary>
    /// <returns>Copyright notice</returns>
    public string GetCopyrightNotice()
    {
        return this.copyrightNotice;
    }

    /// <summary>
    /// Setter for the copyright notice.
    /// </summary>
    /// <param name="value">Copyright notice</param>
    public void SetCopyrightNotice(string value)
    {
        this.copyrightNotice = value;
    }

    /// <summary>
    /// Returns the full name.
    /// </summary>
    /// <returns>Full name</returns>
    public string GetFullName()
    {
        return this.fullName;
    }

    /// <summary>
    /// Setter for the full name.
    /// </summary>
    /// <param name="value">Full name</param>
    public void SetFullName(string value)
    {
        this.fullName = value;
    }

    /// <summary>
    /// Returns the units per em.
    /// </summary>
    /// <returns>Units per em</returns>
    public int GetUnitsPerEm()
    {
        return this.unitsPerEm;
    }

    /// <summary>
    /// Setter for the units per em.
    /// </summary>
    /// <param name="value">Units per em</param>
    public void SetUnitsPerEm(int value)
    {
        this.unitsPerEm = value;
    }

    /// <summary>
    /// Returns the widths.
    /// </summary>
    /// <returns>Widths</returns>
    public double[] GetWidths()
    {
        return this.widths;
    }

    /// <summary>
    /// Setter for the widths.
    /// </summary>
    /// <param name="value">Widths</param>
    public void SetWidths(double[] value)
    {
        this.widths = value;
    }

    /// <summary>
    /// Returns the heights.
    /// </summary>
    /// <returns>Heights</returns>
    public double[] GetHeights()
    {
        return this.heights;
    }

    /// <summary>
    /// Setter for the heights.
    /// </summary>
    /// <param name="value">Heights</param>
    public void SetHeights(double[] value)
    {
        this.heights = value;
    }

    /// <summary>
    /// Returns the left bearings.
    /// </summary>
    /// <returns>Left bearings</returns>
    public double[] GetLeftBearings()
    {
        return this.leftBearings;
    }

    /// <summary>
    /// Setter for the left bearings.
    /// </summary>
    /// <param name="value">Left bearings</param>
    public void SetLeftBearings(double[] value)
    {
        this.leftBearings = value;
    }

    /// <summary>
    /// Returns the right bearings.
    /// </summary>
    /// <returns>Right bearings</returns>
    public double[] GetRightBearings()
    {
        return this.rightBearings;
    }

    /// <summary>
    /// Setter for the right bearings.
    /// </summary>
    /// <param name="value">Right bearings</param>
    public void SetRightBearings(double[] value)
    {
        this.rightBearings = value;
    }

    /// <summary>
    /// Returns the scale.
    /// </summary>
    /// <returns>Scale</returns>
    public double GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Setter for the scale.
    /// </summary>
    /// <param name="value">Scale</param>
    public void SetScale(double value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Returns the minimal character.
    /// </summary>
    /// <returns>Minimal character</returns>
    public int GetMinChar()
    {
        return this.minChar;
    }

    /// <summary>
    /// Setter for the minimal character.
    /// </summary>
    /// <param name="value">Minimal character</param>
    public void SetMinChar(int value)
    {
        this.minChar = value;
    }

    /// <summary>
    /// Returns the maximal character.
    /// </summary>
    /// <returns>Maximal character</returns>
    public int GetMaxChar()
    {
        return this.maxChar;
    }

    /// <summary>
    /// Setter for the maximal character.
    /// </summary>
    /// <param name="value">Maximal character</param>
    public void SetMaxChar(int value)
    {
        this.maxChar = value;
    }

    /// <summary>
    /// Returns the version.
    /// </summary>
    /// <returns>Version</returns>
    public string GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Setter for the version.
    /// </summary>
    /// <param name="value">Version</param>
    public void SetVersion(string value)
    {
        this.version = value;
    }

    /// <summary>
    /// Returns the author.
    /// </summary>
    /// <returns>Author</returns>
    public string GetAuthor()
    {
        return this.author;
    }

    /// <summary>
    /// Setter for the author.
    /// </summary>
    /// <param name="value">Author</param>
    public void SetAuthor(string value)
    {
        this.author = value;
    }

    /// <summary>
    /// Returns the description.
    /// </summary>
    /// <returns>Description</returns>
    public string GetDescription()
    {
        return this.description;
    }

    /// <summary>
    /// Setter for the description.
    /// </summary>
    /// <param name="value">Description</param>
    public void SetDescription(string value)
    {
        this.description = value;
    }

    /// <summary>
    /// Returns the license.
    /// </summary>
    /// <returns>License</returns>
    public string GetLicense()
    {
        return this.license;
    }

    /// <summary>
    /// Setter for the license.
    /// </summary>
    /// <param name="value">License</param>
    public void SetLicense(string value)
    {
        this.license = value;
    }

    /// <summary>
    /// Returns whether the font is italic.
    /// </summary>
    /// <returns>Italic flag</returns>
    public bool GetIsItalic()
    {
        return this.isItalic;
    }

    /// <summary>
    /// Setter for the italic flag.
    /// </summary>
    /// <param name="value">Italic flag</param>
    public void SetIsItalic(bool value)
    {
        this.isItalic = value;
    }

    /// <summary>
    /// Returns the ascender.
    /// </summary>
    /// <returns>Ascender</returns>
    public int GetAscender()
    {
        return this.ascender;
    }

    /// <summary>
    /// Setter for the ascender.
    /// </summary>
    /// <param name="value">Ascender</param>
    public void SetAscender(int value)
    {
        this.ascender = value;
    }

    /// <summary>
    /// Returns the descender.
    /// </summary>
    /// <returns>Descender</returns>
    public int GetDescender()
    {
        return this.descender;
    }

    /// <summary>
    /// Setter for the descender.
    /// </summary>
    /// <param name="value">Descender</param>
    public void SetDescender(int value)
    {
        this.descender = value;
    }

    /// <summary>
    /// Returns the line gap.
    /// </summary>
    /// <returns>Line gap</returns>
    public int GetLineGap()
    {
        return this.lineGap;
    }

    /// <summary>
    /// Setter for the line gap.
    /// </summary>
    /// <param name="value">Line gap</param>
    public void SetLineGap(int value)
    {
        this.lineGap = value;
    }

    /// <summary>
    /// Returns the PostScript name.
    /// </summary>
    /// <returns>PostScript name</returns>
    public string GetPostscriptName()
    {
        return this.postscriptName;
    }

    /// <summary>
    /// Setter for the PostScript name.
    /// </summary>
    /// <param name="value">PostScript name</param>
    public void SetPostscriptName(string value)
    {
        this.postscriptName = value;
    }

    /// <summary>
    /// Returns whether the font has a fixed pitch.
    /// </summary>
    /// <returns>Fixed pitch flag</returns>
    public bool GetIsFixedPitch()
    {
        return this.isFixedPitch;
    }

    /// <summary>
    /// Setter for the fixed pitch flag.
    /// </summary>
    /// <param name="value">Fixed pitch flag</param>
    public void SetIsFixedPitch(bool value)
    {
        this.isFixedPitch = value;
    }
}
