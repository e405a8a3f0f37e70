using System;

    /// <summary>
    /// Holds the scan mode, orientation and string comparison settings.
    /// </summary>
internal sealed class ComparisonSettings
{
    private ScanMode scanMode;

    private Orientation2 orientation;

    private StringComparison comparison;

    /// <summary>
    /// Initializes a new instance of the <see cref="ComparisonSettings"/> class.
    /// </summary>
    public ComparisonSettings()
    {
        // Ordinal is the default; other settings start at the zero value of their enums.
        comparison = StringComparison.Ordinal;
    }

    /// <summary>
    /// Gets the scan mode.
    /// </summary>
    /// <returns>The scan mode.</returns>
    public ScanMode GetScanMode()
    {
        return scanMode;
    }

    /// <summary>Sets the scan mode.</summary>
    /// <param name="value">The scan mode.</param>
    public void SetScanMode(ScanMode value)
    {
        // Only values 0 to 3 are accepted.
        if ((int) value < 0 || (int) value > 3)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523568920));

        scanMode = value;
    }

    /// <summary>
    /// Gets the orientation.
    /// </summary>
    /// <returns>The orientation.</returns>
    public Orientation2 GetOrientation()
    {
        return orientation;
    }

    /// <summary>Sets the orientation.</summary>
    /// <param name="value">The orientation.</param>
    public void SetOrientation(Orientation2 value)
    {
        // Only values 0 and 1 are accepted.
        if ((int) value < 0 || (int) value > 1)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523568909));

        orientation = value;
    }

    /// <summary>
    /// Gets the string comparison type.
    /// The default value is StringComparison.Ordinal.
    /// </summary>
    /// <returns>The string comparison type.</returns>
    public StringComparison GetComparison()
    {
        return comparison;
    }

    /// <summary>Sets the string comparison type.</summary>
    /// <param name="value">The string comparison type.</param>
    public void SetComparison(StringComparison value)
    {
        // 0 to 5 covers the six StringComparison members.
        if ((int)value <0 || (int) value > 5)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523569142));

        comparison = value;
    }
}
