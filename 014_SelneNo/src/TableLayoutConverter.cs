using System;
using Aspose.Css.Model.Type;

/// <summary>
/// Converts 'table-layout' values to and from strings.
/// </summary>
internal sealed class TableLayoutConverter : EnumConverterBase<TableLayout>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TableLayoutConverter"/> class.
    /// </summary>
    public TableLayoutConverter()
    {
    }

    /// <summary>
    /// Converts value of 'table-layout' attribute to its string representation.
    /// </summary>
    /// <param name="value">
    /// Value of 'table-layout' attribute to convert
    /// </param>
    /// <returns>
    /// String representation of specified value
    /// </returns>
    public override string ToString(TableLayout value)
    {
        // Only Fixed and Auto have strings; any other value throws.
        switch (value)
        {
            case TableLayout.Fixed:
                return StringTable.GetString(1522926622);
            case TableLayout.Auto:
                return StringTable.GetString(1522926965);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Parses string value and convert it to 'table-layout' attribute's value
    /// </summary>
    /// <param name="source">
    /// String to process
    /// </param>
    /// <param name="result">
    /// Converted table-layout attribute value
    /// </param>
    /// <returns>
    /// true if attribute's value was parsed successfully; an exception is thrown otherwise
    /// </returns>
    public override bool TryParse(string source, out TableLayout result)
    {
        // Input is lowered before matching, so case does not matter; a null source throws here.
        var k = source.ToLower();

        if (k == StringTable.GetString(1522926622))
        {
            result = TableLayout.Fixed;
            return true;
        }

        if (k == StringTable.GetString(1522926965))
        {
            result = TableLayout.Auto;
            return true;
        }

        // Unknown strings throw instead of returning false, so the method never returns false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
