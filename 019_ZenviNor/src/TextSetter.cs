/// <summary>
/// Name validator that accepts any non-empty string and keeps it as its text; GetText returns null
/// until a value has been accepted. BuildHandler hands this instance to a new PointTextParser's
/// GetSegment and returns the resulting ShapeGroup.
/// </summary>
internal sealed class TextSetter : NameValidator
{
    private string text;

    internal ShapeGroup BuildHandler()
    {
        PointTextParser parser = new PointTextParser();
        ShapeGroup segment = ((IToolCursor)parser).GetSegment(this);
        return segment;
    }

    internal string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    internal override bool IsValidName(string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            SetText(value);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
}
