using System.Text;

/// <summary>
/// Command holding a level and its values.
/// </summary>
internal sealed class LevelValuesOption : NumericFormatBase
{
    private int level;
    private float[] values;

    /// <summary>
    /// Get command name.
    /// </summary>
    /// <returns></returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923661668);
    }

    /// <summary>
    /// Returns the level.
    /// </summary>
    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Sets the level.
    /// </summary>
    public void SetLevel(int value)
    {
        this.level = value;
    }

    /// <summary>
    /// Returns the values.
    /// </summary>
    public float[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    public void SetValues(float[] value)
    {
        this.values = value;
    }

    /// <summary>
    /// Converts parameters to class members
    /// </summary>
    /// <param name="value">Parameters string</param>
    /// <returns>
    /// Always 0.
    /// </returns>
    public override int IndexOf(string value)
    {
        // The first two characters are skipped; the rest is split into the level followed by any
        // number of float values.
        if (value.Length > 2)
        {
            StringTokenizer paramList = new StringTokenizer(value.Substring(2), ResourceStrings2.GetString(-922801540));

            // int.Parse throws when the level is not an integer. The level is parsed with the
            // current culture and the values with DefaultFormat.
            level = int.Parse(paramList.NextToken());

            if (paramList.HasMoreTokens())
            {
                // The array is sized from the remaining token count. If only a level is given,
                // values keeps its earlier content.
                values = new float[paramList.CountRemainingTokens()];
                int pos = 0;
                while (paramList.HasMoreTokens())
                {
                    values[pos] = float.Parse(paramList.NextToken(), DefaultFormat);
                    pos++;
                }
            }

            // The option is enabled only when parameters were given. Strings of two characters or
            // fewer change nothing.
            IsEnabled = true;
        }
        return 0;
    }

    /// <summary>
    /// Applies the level and its values to the curve settings.
    /// </summary>
    /// <param name="graph">Target document state</param>
    public override void Accept(IDocumentState graph)
    {
        // A disabled option only rebuilds the curve cache.
        if (!IsEnabled)
        {
            CurveSettings.RebuildCache();
            return;
        }
        // Level 0 and levels outside -8 to 8 are ignored. With no values the defaults for the
        // level are loaded; otherwise the given values are registered.
        if (level != 0)
        {
            if (level >= -8 && level <= 8)
            {
                if (values == null || values.Length == 0)
                {
                    CurveSettings.LoadDefaults(level);
                }
                else
                {
                    CurveSettings.RegisterSamples(level, values);
                }
            }
        }
    }

    /// <summary>
    /// Converts members of the class to a command string.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Writes the name, then level and values separated by commas, and always ends with ';'. A
        // disabled option gives just the name and ';'.
        StringBuilder sb = new StringBuilder(ResourceStrings2.GetString(-923661668));

        if (IsEnabled)
        {
            sb.Append(level);

            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    sb.Append(',');
                    sb.Append(FormatSingle(values[i], null));
                }
            }
        }

        sb.Append(';');
        return sb.ToString();
    }
}
