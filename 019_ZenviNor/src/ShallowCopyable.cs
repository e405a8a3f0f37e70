/// <summary>
/// Base for types copied with MemberwiseClone: fields are duplicated, and referenced objects are
/// shared.
/// </summary>
internal class ShallowCopyable
{
	internal virtual ShallowCopyable Clone()
	{
		return (ShallowCopyable)MemberwiseClone();
	}
}
