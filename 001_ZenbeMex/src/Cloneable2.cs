/// <summary>
/// Abstract base for objects that copy state from a visitor and produce clones.
/// </summary>
internal abstract class Cloneable2
{
	public abstract void CopyFrom(NodeVisitor4 visitor);

	public abstract Cloneable2 Clone();

	protected Cloneable2()
	{
	}
}
