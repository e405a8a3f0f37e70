using System;

/// <summary>
/// Level setting read from a text line.
/// </summary>
internal sealed class LevelSetting : NumericFormatBase
{
    #region Private fields
    /// <summary>
    /// This default stays in effect until a line is parsed or a value is set.
    /// </summary>
    private Int32 level = 252;
    #endregion

    #region Overrides of NumericFormatBase

    /// <summary>
    /// Gets the name of the setting.
    /// </summary>
    /// <returns>The setting name.</returns>
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802578);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Gets the level.
    /// </summary>
    /// <returns>The level.</returns>
    public Int32 GetValue()
    {
        return level;
    }
    /// <summary>
    /// Sets the level.
    /// </summary>
    /// <param name="value">The level.</param>
    public void SetValue(Int32 value)
    {
        level = value;
    }
    #region Overrides of NumericFormatBase
    /// <summary>
    /// Reads the level from its string representation.
    /// </summary>
    /// <param name="line">The string representation.</param>
    /// <returns>Always 0.</returns>
    public override Int32 IndexOf(string line)
    {
        // The first two characters and the last one are stripped before parsing; a line shorter
        // than three characters makes Substring throw.
        level = Int32.Parse(line.Substring(2, line.Length - 1 - 2));
        return 0;
    }
    #endregion
    #region Overrides of NumericFormatBase
    /// <summary>
    /// Applies the setting to the document state; the level has no effect there.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
    }
    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802572).Replace(ResourceStrings2.GetString(-923331296), level.ToString());
    }
    #endregion
    #endregion
}
