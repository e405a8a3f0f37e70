/// <summary>
/// Three label strings loaded once from resources; FirstLabel and SecondLabel use the same key.
/// </summary>
internal static class MessageLabels
{
    public static readonly string FirstLabel = ResourceStrings2.GetString(-923327130);
    public static readonly string SecondLabel = ResourceStrings2.GetString(-923327130);
    public static readonly string ThirdLabel = ResourceStrings2.GetString(-923326498);
}
