using System;

/// <summary>
/// Numeric setting read from a text line.
/// </summary>
internal sealed class NumericSetting : NumericFormatBase
{
    #region Private fields
    private Int32 number;
    #endregion

    #region Overrides of NumericFormatBase

    /// <summary>
    /// Gets the name of the setting.
    /// </summary>
    /// <returns>The setting name.</returns>
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797348);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public Int32 GetValue()
    {
        return number;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetValue(Int32 value)
    {
        number = value;
    }

    #region Overrides of NumericFormatBase

    /// <summary>
    /// Reads the value from its string representation.
    /// </summary>
    /// <param name="line">The string representation.</param>
    /// <returns>Always 0.</returns>
    public override Int32 IndexOf(string line)
    {
        // The first two characters and the last one are dropped; for "X(12)" the text parsed is
        // "12".
        string idText = line.Substring(2, line.Length - 1 - 2);
        // A value containing a dot is parsed as a float and truncated toward zero, so "3.7" gives
        // 3 and "-3.7" gives -3.
        if (idText.IndexOf('.') > -1)
        {

            number = (Int32)Single.Parse(idText, NumericFormatBase.DefaultFormat);
        }
        else
        {
            // Parsing throws on empty or non-numeric text and leaves the previous number
            // unchanged.
            number = Int32.Parse(idText);
        }
        return 0;
    }

    #endregion

    #region Overrides of NumericFormatBase

    /// <summary>
    /// Applies the value to the render options of the document state.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
        var options = state.GetContext();
        // The parsed number goes straight to the render options without any range check.
        options.SetCap(number);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797406).Replace(ResourceStrings2.GetString(-923331296), number.ToString());
    }

    #endregion
    #endregion
}
