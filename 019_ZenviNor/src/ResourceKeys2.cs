/// <summary>
/// Three static strings fetched once from ResourceStrings2 when the class is first initialized.
/// </summary>
internal sealed class ResourceKeys2
{
    public static readonly string KeyOne = ResourceStrings2.GetString(-923329857);

    public static readonly string KeyTwo = ResourceStrings2.GetString(-923329917);

    public static readonly string KeyThree = ResourceStrings2.GetString(-923329909);
}
