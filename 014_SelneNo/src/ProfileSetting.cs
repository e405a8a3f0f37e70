/// <summary>
/// Holds a label, a nullable limit and a priority. The label goes through
/// ByteOrderMarkHelper.NormalizeBomPrefix both when it is set and when it is read, and the read
/// stores the normalized result back. The private object accessors box and unbox the values. A
/// wrong type throws on the cast, a null limit is allowed, and a null priority throws.
/// </summary>
internal sealed class ProfileSetting : ElementContainer
{
    private string label;

    private int? limit;

    private int priority;

    public string Label()
    {
        this.label = ByteOrderMarkHelper.NormalizeBomPrefix(this.label);
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = ByteOrderMarkHelper.NormalizeBomPrefix(value);
    }

    public int? Limit()
    {
        return this.limit;
    }

    public void SetLimit(int? value)
    {
        this.limit = value;
    }

    public int Priority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    private object GetLabelValue()
    {
        return this.Label();
    }

    private void SetLabelValue(object value)
    {
        this.SetLabel((string)value);
    }

    private object GetLimitValue()
    {
        return this.Limit();
    }

    private void SetLimitValue(object value)
    {
        this.SetLimit((int?)value);
    }

    private object GetPriorityValue()
    {
        return this.Priority();
    }

    private void SetPriorityValue(object value)
    {
        this.SetPriority((int)value);
    }
}
