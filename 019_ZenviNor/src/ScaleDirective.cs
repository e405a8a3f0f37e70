/// <summary>
/// A directive carrying an integer value
/// </summary>
sealed class ScaleDirective : NumericFormatBase
{
    /// <summary>
    /// The value
    /// </summary>
    int value;

    /// <summary>
    /// The Name
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803298);
    }

    /// <summary>
    /// The Value
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// The Value
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetValue(int value)
    {
        this.value = value;
    }

    /// <summary>
    /// Parses the value after the equals sign
    /// </summary>
    /// <param name="command">The command<see cref="string"/></param>
    /// <returns>The <see cref="int"/></returns>
    public override int IndexOf(string command)
    {
        // Without '=', IndexOf gives -1, so the whole command is parsed. Text that is not an
        // integer throws FormatException from int.Parse, and the old value stays.
        string value = command.Substring(command.IndexOf('=') + 1).Trim();
        this.value = int.Parse(value);
        // The return value is always 0, whatever the input.
        return 0;
    }

    /// <summary>
    /// Applies the value to the engine's options
    /// </summary>
    /// <param name="engine">The engine<see cref="IDocumentState"/></param>
    public override void Accept(IDocumentState engine)
    {
        // Zero and negative values leave the options unchanged.
        if (this.value > 0)
        {
            IColorAdjustment font = engine.GetOptions();
            // The value is read in tenths. With value 25 and alpha 1.0, dif is 1.5. Alpha becomes
            // 2.5, and green moves by the same 1.5.
            float dif = ((float)this.value / 10f) - font.GetAlpha();
            font.SetAlpha(font.GetAlpha() + dif);
            font.SetGreen(font.GetGreen() + dif);
            // The scale is truncated to an int before it is applied, so 2.9 counts as 2.
            font = (CadStyleRecord)font.WithFactor((int)engine.GetContext().GetScale());
            engine.SetOptions(font);
        }
    }

    /// <summary>
    /// The ToString
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string ToString()
    {
        string content = ResourceStrings2.GetString(-922803351);
        string toReplace = ResourceStrings2.GetString(-923331296);
        return content.Replace(toReplace, this.value.ToString());
    }
}
