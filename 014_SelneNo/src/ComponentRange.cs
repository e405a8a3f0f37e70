/// <summary>
/// Holds a start and an end ARGB color and builds a display name from them. GetName formats each
/// red, green and blue pair with one shared StringTable template, joins the three parts with
/// separator strings, and then wraps the result in two further prefix and suffix pairs.
/// </summary>
internal sealed class ComponentRange : INameProvider
{
    private ArgbColor startColor;
    private ArgbColor endColor;

    public ComponentRange()
    {
    }

    public ComponentRange(ArgbColor startColor, ArgbColor endColor)
    {
        this.startColor = startColor;
        this.endColor = endColor;
    }

    public string GetName()
    {
        string rectangleTemplate = StringTable.GetString(1522552758);
        string rectangleString = StringTable.GetString(1522552735);

        rectangleString += string.Format(rectangleTemplate, startColor.GetRed(), endColor.GetRed());
        rectangleString += StringTable.GetString(1522552716);
        rectangleString += string.Format(rectangleTemplate, startColor.GetGreen(), endColor.GetGreen());
        rectangleString += StringTable.GetString(1522552444);
        rectangleString += string.Format(rectangleTemplate, startColor.GetBlue(), endColor.GetBlue());
        string intersectString = StringTable.GetString(1522552416) + rectangleString + StringTable.GetString(1522552378);
        return StringTable.GetString(1522552362) + intersectString + StringTable.GetString(1522552556);
    }
}
