/// <summary>
/// Record type with only an empty constructor; all other behaviour is inherited.
/// </summary>
internal sealed class CodeBlockItem : RecordBase2
{
    public CodeBlockItem()
    {
    }
}
