/// <summary>
/// Abstract base for a coding state that stores the image header fields (size, bit depth, color
/// type, interlace, filter and compression methods) as plain settable values and leaves symbol
/// mapping, comparison, sign extension, masking and reading to subclasses.
/// </summary>
internal abstract class PngHeader2
{
    private int width;
    private int height;
    private int bitDepth;
    private int colorType;
    private int interlaceMethod;
    private int filterMethod;
    private int compressionMethod;

    public abstract int MapIndex(int p0);

    public abstract bool AreEqual(int p0, int p1);

    public abstract int SignExtend(int p0);

    public abstract int ApplyMask(int p0, int p1);

    public abstract int ReadSymbol(int p0);

    #region Properties

    /// <summary>
    /// The header accessors store and return values as they are given, with no range checks.
    /// </summary>
    public int GetWidth() => width;

    public void SetWidth(int value) => width = value;

    public int GetHeight() => height;

    public void SetHeight(int value) => height = value;

    public int GetBitDepth() => bitDepth;

    public void SetBitDepth(int value) => bitDepth = value;

    public int GetColorType() => colorType;

    public void SetColorType(int value) => colorType = value;

    public int GetInterlaceMethod() => interlaceMethod;

    public void SetInterlaceMethod(int value) => interlaceMethod = value;

    public int GetFilterMethod() => filterMethod;

    public void SetFilterMethod(int value) => filterMethod = value;

    public int GetCompressionMethod() => compressionMethod;

    public void SetCompressionMethod(int value) => compressionMethod = value;

    #endregion Properties

    /// <summary>
    /// Gets the least n such that <c>val &lt;= (1 &lt;&lt; n)</c>.
    /// </summary>
    /// <returns>
    /// The new value.
    /// </returns>
    /// <param name="val">The value.</param>
    protected static int CeilLog2(int val)
    {
        var i = 0;

        // For val 5, i goes 1, 2, 3, stopping when 5 <= 8, so the result is 3. For val 8 it is
        // also 3, and any val of 1 or less gives 0.
        while (val > 1 << i)
            i++;

        return i;
    }
}
