/*
 * Holds red, green and blue bytes on top of a KeyedItem and appends them to the base text in
 * ToString.
 */
using System.Text;

/// <summary>
/// A keyed item holding red, green and blue components.
/// </summary>
internal sealed partial class RgbColor3 : KeyedItem
{
    private byte red;
    private byte green;
    private byte blue;

    public RgbColor3(byte red, byte green, byte blue)
        : this()
    {
        SetRed(red);
        SetGreen(green);
        SetBlue(blue);
    }

    public byte GetRed()
    {
        return red;
    }

    public void SetRed(byte value)
    {
        red = value;
    }

    public byte GetGreen()
    {
        return green;
    }

    public void SetGreen(byte value)
    {
        green = value;
    }

    public byte GetBlue()
    {
        return blue;
    }

    public void SetBlue(byte value)
    {
        blue = value;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.ToString());
        // Each component line uses the same format string, with a label, the byte value in decimal
        // (0 to 255) and a newline character as its arguments, after the base class text.
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402322), GetRed().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402305), GetGreen().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402354), GetBlue().ToString(), '\n');
        return builder.ToString();
    }
}
