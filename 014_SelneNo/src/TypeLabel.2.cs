/// <summary>
/// Formats as T's short type name plus a fixed suffix, so a T named Foo gives "FooCHunkParser".
/// </summary>
internal sealed class TypeLabel<T> : CommandContext
	where T : PropertyEntity
{
	private readonly string typeName;

	public TypeLabel()
	{
		this.typeName = typeof(T).Name;
	}

	public override string ToString()
	{
		return string.Format("{0}CHunkParser", this.typeName);
	}
}
