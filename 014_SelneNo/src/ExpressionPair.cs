/// <summary>
/// Holds a document loader and a document store, both fixed at construction and returned unchanged
/// by the two getters.
/// </summary>
internal sealed class ExpressionPair
{
	private readonly IDocumentLoader2 left;

	private readonly IDocumentStore right;

	public ExpressionPair(IDocumentLoader2 left, IDocumentStore right)
	{
		this.left = left;
		this.right = right;
	}

	public IDocumentLoader2 GetLeft() { return left; }

	public IDocumentStore GetRight() { return right; }
}
