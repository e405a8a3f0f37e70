/// <summary>
/// Change record that holds a text string, set once in the constructor; the other arguments go to
/// RecordHeader5.
/// </summary>
internal sealed class TextChange : RecordHeader5
{
    private string text;

    internal TextChange(string a, ChangeSource b, long c, int l, int s)
        : base(b, c, l, s)
    {
        SetText(a);
    }

    public string GetText()
    {
        return text;
    }

    private void SetText(string a)
    {
        this.text = a;
    }
}
