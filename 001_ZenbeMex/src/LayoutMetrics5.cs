/// <summary>
/// Holds a width, a height, a maximum length and a FormatKey2 matrix. Width and height start as
/// NaN, and the maximum length starts at double.MaxValue. Clone uses MemberwiseClone, so the copy
/// shares the same FormatKey2 instance as the original until Matrix(value) replaces one side's
/// reference.
/// </summary>
internal sealed class LayoutMetrics5
{
    private double width = double.NaN;

    private double height = double.NaN;

    private double maxLength = double.MaxValue;

    private FormatKey2 matrix = new FormatKey2();

    internal FormatKey2 Matrix()
    {
        return matrix;
    }

    internal void Matrix(FormatKey2 value)
    {
        matrix = value;
    }

    internal double Width()
    {
        return width;
    }

    internal void Width(double value)
    {
        width = value;
    }

    internal double Height()
    {
        return height;
    }

    internal void Height(double value)
    {
        height = value;
    }

    internal double MaxLength()
    {
        return maxLength;
    }

    internal void MaxLength(double value)
    {
        maxLength = value;
    }

    internal LayoutMetrics5 Clone()
    {
        return (LayoutMetrics5)MemberwiseClone();
    }
}
