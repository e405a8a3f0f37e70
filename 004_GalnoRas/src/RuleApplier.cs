/// <summary>
/// Applying it always marks the given output as failed.
/// </summary>
internal sealed class RuleApplier : ObjectFactory
{
	public override void Apply(StreamInflater output) => output.MarkFailed();
}
