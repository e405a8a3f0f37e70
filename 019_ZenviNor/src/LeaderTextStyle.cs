/// <summary>
/// When a write finishes, passes the LeaderExtendedToText attachment kind to ccui.
/// </summary>
internal sealed class LeaderTextStyle : DefaultLeaderStyleBuilder
{
    protected override void OnEndWrite() => ccui(TextAttachmentKind.LeaderExtendedToText);
}
