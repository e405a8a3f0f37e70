using System;
using System.Text;

/// <summary>
/// Timing code with frames, seconds, tenths, alpha and units parts.
/// </summary>
internal sealed class TimingCode : NumericFormatBase
{
    /// <summary>
    /// -10 marks a part as unset; ToString omits unset parts and Accept skips an unset alpha.
    /// </summary>
    private int frames = -10;
    private int seconds = -10;
    private int tenths = -10;
    private int alpha = -10;
    private int units = -10;

    public TimingCode()
        : base()
    {
    }

    /// <summary>
    /// Gets the code name.
    /// </summary>
    /// <returns>Code name.</returns>
    public override string GetName()
    {
        return "AcDbBlockAttDef";
    }

    /// <summary>
    /// Gets the frames value.
    /// </summary>
    /// <value>Frames value.</value>
    public int GetFrames()
    {
        return frames;
    }

    /// <summary>
    /// Sets the frames value.
    /// </summary>
    /// <param name="value">Frames value.</param>
    public void SetFrames(int value)
    {
        frames = value;
    }

    /// <summary>
    /// Gets the tenths value.
    /// </summary>
    /// <value>Tenths value.</value>
    public int GetTenths()
    {
        return tenths;
    }

    /// <summary>
    /// Sets the tenths value.
    /// </summary>
    /// <param name="value">Tenths value.</param>
    public void SetTenths(int value)
    {
        tenths = value;
    }

    /// <summary>
    /// Gets the seconds value.
    /// </summary>
    /// <value>Seconds value.</value>
    public int GetSeconds()
    {
        return seconds;
    }

    /// <summary>
    /// Sets the seconds value.
    /// </summary>
    /// <param name="value">Seconds value.</param>
    public void SetSeconds(int value)
    {
        seconds = value;
    }


    /// <summary>
    /// Gets the alpha value.
    /// </summary>
    /// <value>Alpha value.</value>
    public int GetAlpha()
    {
        return alpha;
    }

    /// <summary>
    /// Sets the alpha value.
    /// </summary>
    /// <param name="value">Alpha value.</param>
    public void SetAlpha(int value)
    {
        alpha = value;
    }

    /// <summary>
    /// Reads the code value.
    /// </summary>
    /// <param name="value">The data to read.</param>
    /// <returns>Position increment.</returns>
    public override int IndexOf(string value)
    {
        // The first two characters are the code prefix; input shorter than two characters throws.
        value = value.Substring(2);// skip the prefix
        StringBuilder sb = new StringBuilder();

        // Digits collect until a letter names the part they belong to, so "12f3s" sets frames to
        // 12 and seconds to 3. Other characters are dropped, and trailing digits with no letter
        // after them are ignored.
        foreach (char ch in value.ToCharArray())
        {
            if (char.IsLetter(ch))
            {
                ApplyValue(ch, sb);
                // A fresh builder per letter keeps digits from one part from leaking into the
                // next.
                sb = new StringBuilder();
            }
            else if (char.IsDigit(ch))
                sb.Append(ch);
        }
        return 0;
    }

    /// <summary>
    /// Applies the code to the document state.
    /// </summary>
    /// <param name="encoder">Current document state.</param>
    public override void Accept(IDocumentState encoder)
    {
        // Only units of 1, 3 or -3 change shading; other values are kept for output alone.
        if (units == 1 || units == 3 || units == -3)
        {
            ShadingState capsSetting = ColorMapCodec.CreateColorMap(units);
            encoder.SetShading(capsSetting);
        }
        encoder.GetStyle().Apply(this);
        // Alignment is set only when an alpha was parsed or assigned.
        if (alpha != -10)
            encoder.SetAlignment(alpha);
    }

    /// <summary>
    /// Text representation of the code
    /// </summary>
    /// <returns>String value</returns>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
        stringBuilder.Append("AcDbBlockAttDef");
        if (frames != -10)
        {
            stringBuilder.Append(frames);
            stringBuilder.Append('f');
        }
        if (seconds != -10)
        {
            stringBuilder.Append(seconds);
            stringBuilder.Append('s');
        }
        if (tenths != -10)
        {
            stringBuilder.Append(tenths);
            stringBuilder.Append('t');
        }

        if (alpha != -10)
        {
            stringBuilder.Append(alpha);
            stringBuilder.Append('a');
        }
        if (units != -10)
        {
            stringBuilder.Append(units);
            stringBuilder.Append('U');
        }
        // The last suffix letter is upper-cased, so frames-only output ends in "F" rather than
        // "f"; a trailing "U" is left as it is.
        char currentChar = stringBuilder[stringBuilder.Length - 1];
        if (char.IsLower(currentChar))
            stringBuilder.Replace(currentChar, char.ToUpper(currentChar), stringBuilder.Length - 1, 1);

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Sets a parsed value
    /// </summary>
    /// <param name="value">Value kind letter</param>
    /// <param name="stringBuilder">Collected digits</param>
    private void ApplyValue(char value, StringBuilder stringBuilder)
    {
        // A letter with no digits before it leaves the part unchanged.
        if (stringBuilder.Length == 0)
            return;
        if (value == 'F' || value == 'f')
        {
            // int.Parse throws on digit runs too long for an int.
            frames = int.Parse(stringBuilder.ToString());
        }
        else if (value == 'S' || value == 's')
        {
            seconds = int.Parse(stringBuilder.ToString());
        }
        else if (value == 'T' || value == 't')
        {
            tenths = int.Parse(stringBuilder.ToString());
        }
        else if (value == 'U' || value == 'u')
        {
            units = int.Parse(stringBuilder.ToString());
        }
        else if (value == 'A' || value == 'a')
        {
            alpha = int.Parse(stringBuilder.ToString());
            // Any alpha above 1 becomes 0, so a parsed alpha is 0 or 1.
            if (alpha > 1)
                alpha = 0;
        }
    }
}
