/// <summary>
/// Three label strings, each fetched from ResourceStrings2 once when the class is initialized.
/// </summary>
[StringValue]
internal sealed class ResourceKeys3 {
    public static readonly string LabelFirst = ResourceStrings2.GetString(-923326498);
    public static readonly string LabelSecond = ResourceStrings2.GetString(-923327130);
    public static readonly string LabelThird = ResourceStrings2.GetString(-923327130);
}
