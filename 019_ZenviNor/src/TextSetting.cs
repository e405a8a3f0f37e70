/// <summary>
/// Holds a string that goes through ByteOrderMarks.EnsureBomPrefix on every set and every get, with
/// the result stored back; the object accessors only forward.
/// </summary>
internal sealed class TextSetting : ComponentBase2
{
    private string text;

    public string GetValue()
    {
        text = ByteOrderMarks.EnsureBomPrefix(text);
        return text;
    }

    public void SetValue(string value)
    {
        text = ByteOrderMarks.EnsureBomPrefix(value);
    }

    private object GetBoxedValue()
    {
        return GetValue();
    }

    private void SetBoxedValue(object value)
    {
        SetValue((string)value);
    }
}
