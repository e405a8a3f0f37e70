/// <summary>
/// Empty abstract base; its only constructor is protected, so only subclasses create instances.
/// </summary>
internal abstract class AbstractComponent
{
	
	protected AbstractComponent()
	{
	}
}
