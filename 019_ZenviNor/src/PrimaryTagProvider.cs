/// <summary>
/// Reports a fixed constant through GetSize and holds no state.
/// </summary>
[StringValue]
internal sealed class PrimaryTagProvider : ItemCollection11
{
    public override int GetSize
    {
        get { return 1819175731; }
    }
}
