/*
 * Holds a width, a height and an optional label, and renders them as a multi-line text
 * description. The constructor and both setters throw ArgumentOutOfRangeException for negative
 * values, so width and height stay at zero or above; zero is accepted. The label is never checked
 * and may be null.
 */
using System;
using System.Text;

internal sealed partial class Size2D : NodeBase4
{
    private int width;
    private int height;
    private string label;

    /// <summary>
    /// The chained this() call runs the parameterless constructor before validation, so its setup
    /// happens even when an argument is then rejected.
    /// </summary>
    public Size2D(int width, int height)
        : this()
    {
        if (width < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405697), ResourceStrings2.GetString(-923402435));
        }

        if (height < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405756), ResourceStrings2.GetString(-923406102));
        }

        this.width = width;
        this.height = height;
    }

    public int Width()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405751), ResourceStrings2.GetString(-923402435));
        }

        width = value;
    }

    public int Height()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405730), ResourceStrings2.GetString(-923406102));
        }

        height = value;
    }

    public string Label()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public override string Describe()
    {
        StringBuilder builder = new StringBuilder();
        // Every line uses the same format string with a caption, a value and a newline character.
        // The first line pairs two fixed resource strings, and a null label formats as empty text.
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405789), ResourceStrings2.GetString(-923405762), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405821), Width().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405793), Height().ToString(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405334), Label(), '\n');
        return builder.ToString();
    }
}
