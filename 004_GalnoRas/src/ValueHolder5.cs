/// <summary>
/// Holds a string, an int and a bool given to the constructor as name, link and isExternal. The
/// setters are private, so the getters return these values unchanged for the object's lifetime.
/// </summary>
internal sealed class ValueHolder5
{
    private string text;

    private int number;

    private bool flag;

    public ValueHolder5(string name, int link, bool isExternal)
    {
        SetText(name);
        SetNumber(link);
        SetFlag(isExternal);
    }

    public string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    public int GetNumber()
    {
        return number;
    }

    private void SetNumber(int value)
    {
        number = value;
    }

    public bool GetFlag()
    {
        return flag;
    }

    private void SetFlag(bool value)
    {
        flag = value;
    }
}
