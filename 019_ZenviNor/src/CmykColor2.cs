/*
 * Holds a CMYK color whose four components are each a percentage from 0 to 100. The constructor
 * and every setter check the range and throw ArgumentOutOfRangeException outside it. ToString
 * appends one formatted line per component after the base class text.
 */
using System;
using System.Text;

internal sealed partial class CmykColor2 : KeyedItem
{
    private float cyan;
    private float magenta;
    private float yellow;
    private float black;

    /// <summary>
    /// All four arguments are checked before any of them is stored, so a bad fourth argument throws
    /// before cyan is set. The setters then check each value a second time.
    /// </summary>
    public CmykColor2(float cyan, float magenta, float yellow, float black) : this()
    {
        Validate(cyan, ResourceStrings2.GetString(-923321548));
        Validate(magenta, ResourceStrings2.GetString(-923321526));
        Validate(yellow, ResourceStrings2.GetString(-923321505));
        Validate(black, ResourceStrings2.GetString(-923321567));
        SetCyan(cyan);
        SetMagenta(magenta);
        SetYellow(yellow);
        SetBlack(black);
    }

    public float Cyan()
    {
        return cyan;
    }

    public void SetCyan(float value)
    {
        Validate(value, ResourceStrings2.GetString(-923434344));
        cyan = value;
    }

    public float Magenta()
    {
        return magenta;
    }

    public void SetMagenta(float value)
    {
        Validate(value, ResourceStrings2.GetString(-923434388));
        magenta = value;
    }

    public float Yellow()
    {
        return yellow;
    }

    public void SetYellow(float value)
    {
        Validate(value, ResourceStrings2.GetString(-923434388));
        yellow = value;
    }

    public float Black()
    {
        return black;
    }

    public void SetBlack(float value)
    {
        Validate(value, ResourceStrings2.GetString(-923434409));
        black = value;
    }

    /// <summary>
    /// Both bounds are inclusive: 0 and 100 are accepted, while -0.1 or 100.5 throw. The message
    /// names the component and the 0 to 100 range.
    /// </summary>
    private void Validate(float value, string name)
    {
        if (value < 0f || value > 100f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923402649), string.Format(ResourceStrings2.GetString(-923402644), name, 0f, 100f));
        }
    }

    /// <summary>
    /// Each line uses one shared format with three arguments: a label, the value formatted by
    /// float.ToString in the current culture, and a '\n' terminator.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.ToString());
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402660), Cyan().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402709), Magenta().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402693), Yellow().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402744), Black().ToString(), '\n');
        return builder.ToString();
    }
}
