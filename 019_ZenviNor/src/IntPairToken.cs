using System.Text;

internal sealed class IntPairToken : NumericFormatBase
{
    private int level = -1;
    /// <summary>
    /// This default sits below the -1073741825 threshold in ToString, which marks the second value
    /// as unset so it is not written.
    /// </summary>
    private int laser = -1073741826;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801633);
    }

    public int GetFirstValue()
    {
        return level;
    }

    public void SetFirstValue(int value)
    {
        level = value;
    }

    public int GetSecondValue()
    {
        return laser;
    }

    public void SetSecondValue(int value)
    {
        laser = value;
    }

    /// <summary>
    /// Handles individual data value.
    /// </summary>
    /// <param name="value">Data value to handle.</param>
    /// <returns>Handling result.</returns>
    public override int IndexOf(string value)
    {
        // reads data value
        if (value.Length > 2)
        {
            // The first two characters of the value are skipped. The second number is optional,
            // and a non-numeric token makes int.Parse throw.
            var tokenizer = new StringTokenizer(value.Substring(2), ResourceStrings2.GetString(-922801540));
            level = int.Parse(tokenizer.NextToken());
            if (tokenizer.HasMoreTokens())
                laser = int.Parse(tokenizer.NextToken());
        }
        return 0;
    }

    /// <summary>
    /// Applies both values to the graphics context of the document.
    /// </summary>
    /// <param name="file">Document state to update.</param>
    public override void Accept(IDocumentState file)
    {
        file.GetBody().TranslateCanvas(level, laser);
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(ResourceStrings2.GetString(-922801633));
        // With IsEnabled false, only the name and the terminating ';' are written.
        if (IsEnabled)
        {
            sb.Append(level);
            if (laser > -1073741825)
            {
                sb.Append(',');
                sb.Append(laser);
            }
        }
        sb.Append(';');
        return sb.ToString();
    }
}
