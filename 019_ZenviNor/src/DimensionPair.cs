/*
 * Holds a width and a height that are kept non-negative, plus an optional label. Both the
 * constructor and the setters reject negative values with ArgumentOutOfRangeException. ToString
 * writes the three values on separate lines using one shared format string.
 */
using System;
using System.Text;

internal sealed partial class DimensionPair : NodeBase4
{
    private float width;
    private float height;
    private string label;

    public DimensionPair(float width, float height)
        : this()
    {
        // Checked here as well as in the setters; a negative value stops construction before
        // anything is stored.
        if (width < 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923402456), ResourceStrings2.GetString(-923402435));
        }
        if (height < 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923406107), ResourceStrings2.GetString(-923406102));
        }
        this.SetWidth(width);
        this.SetHeight(height);
    }

    public float GetWidth()
    {
        return this.width;
    }

    public void SetWidth(float value)
    {
        // Zero is allowed, and NaN also passes because comparisons with NaN are false.
        if (value < 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923406127), ResourceStrings2.GetString(-923402435));
        }
        this.width = value;
    }

    public float GetHeight()
    {
        return this.height;
    }

    public void SetHeight(float value)
    {
        if (value < 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923406170), ResourceStrings2.GetString(-923406102));
        }
        this.height = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public override string ToString()
    {
        // Each value is wrapped in FloatValue2 and printed through its descriptor.
        FloatValue2 widthValue = new FloatValue2(this.GetWidth());
        FloatValue2 heightValue = new FloatValue2(this.GetHeight());
        StringBuilder stringBuilder = new StringBuilder();
        // Each call fills the format with a field name, its value and a newline character.
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406165), widthValue.GetDescriptor(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406147), heightValue.GetDescriptor(), '\n');
        // A null label is formatted as an empty string.
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406193), this.GetLabel(), '\n');
        return stringBuilder.ToString();
    }
}
