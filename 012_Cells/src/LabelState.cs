/// <summary>
/// Text label with an enabled flag.
/// </summary>
internal sealed class LabelState
{
    internal LabelState()
    {
    }

    internal string Label;
    internal bool IsEnabled;
}
