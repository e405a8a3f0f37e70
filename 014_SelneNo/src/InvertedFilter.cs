/// <summary>
/// Wraps another processor and matches exactly when it does not; ApplyTo first hands the entity to
/// the inner processor through SetContext, and the name states the inverted ValueType condition.
/// </summary>
internal sealed class InvertedFilter : NamedDicomElementBase
{
	private ProcessorBase2 inner;

	public InvertedFilter(ProcessorBase2 inner) : base("ValueType")
	{
		this.inner = inner;
	}

	public override bool Matches(IScopedConfig config, string value)
	{
		return (inner.Matches(config, value) == false);
	}

	public override void ApplyTo(EntityBase entity)
	{
		inner.SetContext(entity);
		base.ApplyTo(entity);
	}

	public override string GetName()
	{
		return string.Format("{0} was set to \"{1}\" or {0} was not used.", "ValueType", inner.GetText());
	}
}
