/// <summary>
/// Adds a fixed string label to the base wrapper built from the holder.
/// </summary>
internal class LabeledWrapper : ContextBase3
{
	private readonly string label;

	internal LabeledWrapper(ContextHolder4 holder, string label) : base(holder)
	{
		this.label = label;
	}

	internal string GetLabel()
	{
		return this.label;
	}
}
