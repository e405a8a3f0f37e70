/// <summary>
/// Adds nothing to ContextBase beyond a constructor passing source to base.
/// </summary>
internal sealed class RecordWrapper : ContextBase
{
    internal RecordWrapper(ContextBase source) : base(source)
    {
    }
}
