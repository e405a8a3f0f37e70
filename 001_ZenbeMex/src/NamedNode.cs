/// <summary>
/// Holds a name, set through cndi, and a fixed text; on accept it calls the visitor's aita, then
/// the base traversal, then aitb.
/// </summary>
internal sealed class NamedNode : VisitableNode2
{
	private readonly string text;

	public NamedNode(string name, string text)
	{
		cndi(name);
		this.text = text;
	}

	/// <summary>
	/// Accepts a visitor.
	/// </summary>
	public override void ahgu(ElementVisitor visitor)
	{
		visitor.aita(this);

		base.ahgu(visitor);

		visitor.aitb(this);
	}

	public string Text()
	{
		return text;
	}
}
