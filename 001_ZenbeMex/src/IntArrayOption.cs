/// <summary>
/// Option of kind 3 holding an int array: every accessor reads or writes the one public Values
/// field, and SetKind casts its argument to int[].
/// </summary>
internal sealed class IntArrayOption : IntOptionBase
{
    public int[] Values;

    public override int GetKind()
    {
        return 3;
    }

    public override object GetValue()
    {
        return Values;
    }

    public override void SetKind(object value)
    {
        Values = (int[])value;
    }

    public int[] GetValues()
    {
        return Values;
    }

    public void SetValues(int[] values)
    {
        Values = values;
    }
}
