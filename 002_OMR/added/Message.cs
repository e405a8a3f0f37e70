/// <summary>
/// Messages of the exceptions that the layout and rotation code throws.
/// </summary>
internal static class Message
{
    internal const string NotImplementedMessage = "The rotate/flip mode has no inverse.";

    internal const string OverflowImpossiblity = "The element overflows its area and no ancestor has an area left to continue in.";

    internal const string NoRotationType = "No rotate/flip mode turns the given rotation point into the wanted one.";
}
