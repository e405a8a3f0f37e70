/// <summary>
/// Names of the messages of the exceptions that the layout and rotation code throws; their texts are not held here.
/// </summary>
internal static class Message
{
    internal const string NotImplementedMessage = null;

    internal const string OverflowImpossiblity = null;

    internal const string NoRotationType = null;
}
