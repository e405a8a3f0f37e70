/// <summary>
/// Plain holder pairing an integer index with a label and a value string.
/// </summary>
internal sealed class LabelledValue
{
    public int Index { get; set; }

    public string Label { get; set; }

    public string Value { get; set; }
}
