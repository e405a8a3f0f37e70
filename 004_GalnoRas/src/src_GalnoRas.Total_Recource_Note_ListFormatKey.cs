internal sealed partial class ListFormatKey : HtmlDataAttribute
{
    /// <summary>
    /// These shared keys carry only a name; the For methods below build new keys that carry values.
    /// </summary>
    public static readonly ListFormatKey BulletType = new ListFormatKey("bullet-type");

    public static readonly ListFormatKey ListLevel = new ListFormatKey("list-level");

    /// <summary>
    /// A new instance keeps the shared BulletType key free of a value; the as cast gives null if
    /// SetValue returns another type.
    /// </summary>
    internal static ListFormatKey ForBulletTypeIndex(int value)
    {
        return new ListFormatKey("bullet-type").SetValue(value) as ListFormatKey;
    }

    internal static ListFormatKey ForBulletTypeName(string value)
    {
        return new ListFormatKey("bullet-type").SetValue(value) as ListFormatKey;
    }

    internal static ListFormatKey ForListLevel(int value)
    {
        return new ListFormatKey("list-level").SetValue(value) as ListFormatKey;
    }
}
