/// <summary>
/// Four fixed string keys held as static readonly fields and set at type initialization.
/// </summary>
internal static class Labels
{
	internal static readonly string HeaderKey = "save";

	internal static readonly string ContentKey = "unblockUserRangeEditing";

	internal static readonly string FormatKey = "repair";

	internal static readonly string SuffixKey = "license";
}
