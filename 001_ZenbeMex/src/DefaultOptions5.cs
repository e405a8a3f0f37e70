/// <summary>
/// Shares one handle instance built from the legacy handle constant.
/// </summary>
internal static class DefaultOptions5
{
    internal static readonly NativeHandle2 Default = new NativeHandle2(HandleConstants.LegacyHandle);
}
