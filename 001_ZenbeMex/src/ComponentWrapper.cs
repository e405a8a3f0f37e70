/// <summary>
/// Concrete Component with pass-through constructors: parameterless, or forwarding a RandomSource
/// to the base.
/// </summary>
internal class ComponentWrapper : Component
{

	public ComponentWrapper()
	{
	}

	public ComponentWrapper(RandomSource random) : base(random)
	{
	}
}
