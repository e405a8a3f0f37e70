/// <summary>
/// Holds a CMYK color as four floats, each kept between 0 and 100 inclusive by a setter that checks
/// the value before assigning it. The four-argument constructor checks all four values before
/// calling any setter, so an out-of-range argument throws before any field changes. The
/// parameterless constructor passes oC.Cmyk to the base. NCiFd adds one text line per channel after
/// the base text.
/// </summary>
[Codec((MarkerKind)1)]
internal sealed class CmykColor : ZC
{
    [Exposed]
    private float cyan;

    [Exposed]
    private float magenta;

    [Exposed]
    private float yellow;

    [Exposed]
    private float black;

    [Constructor]
    public CmykColor() : base(oC.Cmyk)
    {
    }

    public CmykColor(float cyan, float magenta, float yellow, float black) : this()
    {
        ValidateRange(cyan, StringTable.d(2013309990));
        ValidateRange(magenta, StringTable.d(2013310044));
        ValidateRange(yellow, StringTable.d(2013310019));
        ValidateRange(black, StringTable.d(2013310005));
        SetCyan(cyan);
        SetMagenta(magenta);
        SetYellow(yellow);
        SetBlack(black);
    }

    public float GetCyan()
    {
        return cyan;
    }

    public void SetCyan(float value)
    {
        ValidateRange(value, StringTable.d(2013318615));
        cyan = value;
    }

    public float GetMagenta()
    {
        return magenta;
    }

    public void SetMagenta(float value)
    {
        ValidateRange(value, StringTable.d(2013291501));
        magenta = value;
    }

    public float GetYellow()
    {
        return yellow;
    }

    public void SetYellow(float value)
    {
        ValidateRange(value, StringTable.d(2013291501));
        yellow = value;
    }

    public float GetBlack()
    {
        return black;
    }

    public void SetBlack(float value)
    {
        ValidateRange(value, StringTable.d(2013293431));
        black = value;
    }

    public override string NCiFd()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(base.NCiFd());
        // All four lines use the same format string: a label, the value from float.ToString in the
        // current culture, then a newline character.
        builder.AppendFormat(StringTable.d(2013402573), StringTable.d(2013403806), GetCyan().ToString(), '\n');
        builder.AppendFormat(StringTable.d(2013402573), StringTable.d(2013403791), GetMagenta().ToString(), '\n');
        builder.AppendFormat(StringTable.d(2013402573), StringTable.d(2013403519), GetYellow().ToString(), '\n');
        builder.AppendFormat(StringTable.d(2013402573), StringTable.d(2013403498), GetBlack().ToString(), '\n');
        return builder.ToString();
    }

    private void ValidateRange(float value, string name)
    {
        // Both bounds are inclusive, so 0 and 100 pass and 100.5 throws. NaN fails both
        // comparisons and so passes.
        if (value < 0f || value > 100f)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.d(2013403480), string.Format(StringTable.d(2013403471), name, 0f, 100f));
        }
    }
}
