/// <summary>
/// Visitor that applies a stored FieldElement2 to each point passed through Apply.
/// </summary>
internal sealed class ContextualTransform : BaseVisitor
{
	public ContextualTransform(FieldElement2 saveAttrs)
	{
		this.context = saveAttrs;
	}

	public IPoint Apply(IPoint bitmapEx)
	{
		return bitmapEx.Transform(this.context);
	}

	protected readonly FieldElement2 context;
}
