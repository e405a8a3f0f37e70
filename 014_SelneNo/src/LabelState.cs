internal sealed class LabelState : ElementContainer
{
    private string label;
    private ObjectProperties style;
    private int level;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public ObjectProperties GetStyle()
    {
        return style;
    }

    public void SetStyle(ObjectProperties value)
    {
        style = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    private object GetLabelObject()
    {
        return GetLabel();
    }

    /// <summary>
    /// The object-typed accessors cast directly. A wrong type throws, and null fails for the int
    /// level.
    /// </summary>
    private void SetLabelObject(object value)
    {
        SetLabel((string)value);
    }

    private object GetStyleObject()
    {
        return GetStyle();
    }

    private void SetStyleObject(object value)
    {
        SetStyle((ObjectProperties)value);
    }

    private object GetLevelObject()
    {
        return GetLevel();
    }

    private void SetLevelObject(object value)
    {
        SetLevel((int)value);
    }
}
