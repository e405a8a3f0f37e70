/// <summary>
/// Abstract base that forwards capacityOnly to AsymmetricKey and keeps a fixed number system, which
/// GetContext returns unchanged.
/// </summary>
internal abstract class ContextualNode : AsymmetricKey
{
	private readonly NumberSystemKind numberSystem;

	internal ContextualNode(bool capacityOnly, NumberSystemKind numberSystem)
		: base(capacityOnly)
	{
		this.numberSystem = numberSystem;
	}

	public NumberSystemKind GetContext()
	{
		return numberSystem;
	}
}
