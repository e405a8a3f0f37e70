/// <summary>
/// Abstract base in which subclasses supply a code, a pattern, a length and a Matches test against
/// a drawing document and a string. SetOwner stores a ComponentBase that subclasses read back
/// through GetOwner.
/// </summary>
internal abstract class DwgObjectBase : IStringMatcher
{
	private ComponentBase owner;

	[System.Runtime.CompilerServices.SpecialName]
	public abstract short GetCode();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract string GetPattern();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract int GetLength();

	public abstract bool Matches(IDrawingDocument p0, string p1);

	protected ComponentBase GetOwner()
	{
		return owner;
	}

	public virtual void SetOwner(ComponentBase p0)
	{
		owner = p0;
	}
}
