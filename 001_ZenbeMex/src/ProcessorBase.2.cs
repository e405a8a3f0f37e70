/// <summary>
/// Abstract processor with a public matrix filter delegate, a completion callback and an abstract
/// Apply(bool).
/// </summary>
internal abstract class ProcessorBase
{
	protected ProcessorBase()
	{
	}

	public MatrixPredicate Filter;
	public CompletionHandler Completed;

	public abstract void Apply(bool value);

	public delegate bool MatrixPredicate(ShortBuffer[][] data);

	public delegate void CompletionHandler();
}
