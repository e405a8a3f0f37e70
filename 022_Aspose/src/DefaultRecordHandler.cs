/// <summary>
/// Empty sealed subclass of IdTableBase; all behaviour comes from the base.
/// </summary>
internal sealed class DefaultRecordHandler : IdTableBase
{
}
