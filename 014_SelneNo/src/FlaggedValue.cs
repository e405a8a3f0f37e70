/// <summary>
/// Holds an integer and a flag, both marked for binary serialization.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class FlaggedValue
{
    [Serialized]
    private int value;
    [Serialized]
    private bool flag;
    public FlaggedValue(int value, bool flag)
    {
        this.value = value;
        this.flag = flag;
    }
}
