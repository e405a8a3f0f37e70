/// <summary>
/// Holds three static strings read from the resource table; the first two share one resource id, so
/// they are equal.
/// </summary>
[StringValue]
internal sealed class SettingKeys
{
    public readonly static string FirstValue = ResourceStrings2.GetString(-923327130);
    public readonly static string SecondValue = ResourceStrings2.GetString(-923327130);
    public readonly static string ThirdValue = ResourceStrings2.GetString(-923326498);
}
