/// <summary>
/// Returns an empty label whatever invoker is passed.
/// </summary>
internal sealed class EmptyNameProvider : TextFormatterBase
{
    public string GetLabel(SafeInvoker invoker)
    {
        return string.Empty;
    }
}
