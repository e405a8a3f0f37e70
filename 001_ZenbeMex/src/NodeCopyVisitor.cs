/// <summary>
/// A Region3 visitor carrying a Brush4 context; visiting a matrix returns a new visitor whose
/// context comes from cmcs and is updated through cmcr, while this visitor's own context is left as
/// it was.
/// </summary>
internal sealed class NodeCopyVisitor : Region3
{
	private readonly Brush4 context;

	public NodeCopyVisitor(Brush4 context)
	{
		this.context = context;
	}

	public override void Visit(ISectionCollection sections)
	{
		sections.esyk(this);
	}

	public override Region3 Visit(AffineMatrix matrix)
	{
		Brush4 copy = GetContext().cmcs();
		copy.cmcr(matrix);
		return new NodeCopyVisitor(copy);
	}

	protected override Brush4 CreateContext()
	{
		return GetContext().cmcs();
	}

	public Brush4 GetContext()
	{
		return context;
	}
}
