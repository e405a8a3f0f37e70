/// <summary>
/// Abstract base whose subclasses must implement IsSupported.
/// </summary>
internal abstract class ValidatorBase : ValidationBase
{
	public abstract bool IsSupported();

	protected ValidatorBase() { }
}
