/// <summary>
/// Has no members or base class, so it holds no state.
/// </summary>
internal sealed partial class ExportContext
{
}
