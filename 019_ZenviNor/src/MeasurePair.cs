/*
 * Holds a two-number ZOOM command. IndexOf parses its text, ToString writes it back, and Accept
 * passes both values to the Scale method of the document body's layout engine. Until the values
 * are set or parsed, scale is 1 and minimum is 0.
 */
using System.Text;

internal sealed class MeasurePair : NumericFormatBase
{
    private float firstValue = 0;
    private float secondValue = 1;

    /// <summary>
    /// Gets the command name.
    /// </summary>
    public override string GetName()
    {
        return "ZOOM";
    }

    public float GetScale()
    {
        return this.secondValue;
    }

    public void SetScale(float value)
    {
        this.secondValue = value;
    }

    public float GetMinimum()
    {
        return this.firstValue;
    }

    public void SetMinimum(float value)
    {
        this.firstValue = value;
    }

    /// <summary>
    /// Attaches the preceding data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Number of processed bytes</returns>
    public override int IndexOf(string data)
    {
        // The first two characters are skipped and the rest is split on commas. For 'xx1.5,2' the
        // scale becomes 1.5 and the minimum becomes 2. Two characters or fewer leave both values
        // and IsEnabled unchanged.
        if (data.Length > 2)
        {
            var tok = new StringTokenizer(data.Substring(2), ",");
            this.secondValue = float.Parse(tok.NextToken(), NumericFormatBase.DefaultFormat);
            this.firstValue = float.Parse(tok.NextToken(), NumericFormatBase.DefaultFormat);
            this.IsEnabled = true;
        }

        // Zero is returned whether or not anything was parsed.
        return 0;
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
        TextLayoutEngine2 engine = state.GetBody().GetLayoutEngine();
        engine.Scale(this.secondValue, this.firstValue);
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("ZOOM");
        // Values are written, scale first, only after a successful parse. Otherwise the output is
        // 'ZOOM;'.
        if (this.IsEnabled)
        {
            sb.Append(this.FormatSingle(this.secondValue, null));
            sb.Append(',');
            sb.Append(this.FormatSingle(this.firstValue, null));
        }

        sb.Append(';');
        return sb.ToString();
    }
}
