/// <summary>
/// Overrides BuildOutput to return null for every context.
/// </summary>
internal sealed class NullPolicy : PriorityItemBase
{
	public override Brush2 BuildOutput(DrawingContext2 context)
	{
		return null;
	}
}
