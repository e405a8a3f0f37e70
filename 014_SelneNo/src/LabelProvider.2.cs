/// <summary>
/// Supplies one fixed label through a static method that reads StringTable.
/// </summary>
internal sealed class LabelProvider
{
    public LabelProvider()
    {
    }

    public static string GetLabel()
    {
        return StringTable.GetString(1523053978);
    }
}
