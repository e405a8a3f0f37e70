/// <summary>
/// Resolves a tag or type name by delegating entirely to shm.dxoo.ayok.
/// </summary>
internal sealed class TypefaceResolver : IFieldResolver
{
	public Binding Resolve(string tagOrType)
	{
		return shm.dxoo.ayok(tagOrType);
	}
}
