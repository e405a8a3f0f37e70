/// <summary>
/// Resolves an object key to an IChunkHolder.
/// </summary>
internal interface IResolver
{
	IChunkHolder Resolve(object key);
}
