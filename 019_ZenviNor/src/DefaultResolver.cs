/// <summary>
/// Reads every value as 0 and writes nothing, so this block carries no stored data.
/// </summary>
internal sealed class DefaultResolver : ContentBlock
{
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 0;
    }

    protected override void WriteValue(ContextScope scope)
    {
    }
}
