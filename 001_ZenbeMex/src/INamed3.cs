/// <summary>
/// Exposes a read-only Name for types that need only a name.
/// </summary>
internal interface INamed3
{
	string Name { get; }
}
