/// <summary>
/// Has no members or base class, so it holds no state.
/// </summary>
internal sealed class ExportContext
{
}
