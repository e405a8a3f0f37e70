/// <summary>
/// Holds two label strings set at construction and changeable through setters. GetDescriptor
/// formats both with a resource format string, first label then second. The static table of six
/// resource strings is built once when the type loads, and GetLabels returns that same array rather
/// than a copy, so a change made through it is seen by every caller.
/// </summary>
internal sealed class LabelPair2 : BooleanValueBase
{
    private string firstLabel;

    private string secondLabel;

    private static readonly string[] labels = new string[]
    {
        ResourceStrings2.GetString(-923329222),
        ResourceStrings2.GetString(-923405109),
        ResourceStrings2.GetString(-923405089),
        ResourceStrings2.GetString(-923405151),
        ResourceStrings2.GetString(-923302816),
        ResourceStrings2.GetString(-923405131)
    };

    public LabelPair2(string first, string second)
    {
        SetFirstLabel(first);
        SetSecondLabel(second);
    }

    public string GetFirstLabel()
    {
        return this.firstLabel;
    }

    public void SetFirstLabel(string value)
    {
        this.firstLabel = value;
    }

    public string GetSecondLabel()
    {
        return this.secondLabel;
    }

    public void SetSecondLabel(string value)
    {
        this.secondLabel = value;
    }

    public static string[] GetLabels()
    {
        return labels;
    }

    public override string GetDescriptor()
    {
        return string.Format(ResourceStrings2.GetString(-923405179), GetFirstLabel(), GetSecondLabel());
    }
}
