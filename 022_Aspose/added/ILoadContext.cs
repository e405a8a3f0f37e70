/// <summary>
/// The context a strip loader is created with; its holders only keep it.
/// </summary>
internal interface ILoadContext
{
}
