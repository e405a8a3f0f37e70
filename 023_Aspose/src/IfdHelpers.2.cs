/// <summary>
/// Has no members, so nothing depends on it.
/// </summary>
internal static partial class IfdHelpers
{
}
