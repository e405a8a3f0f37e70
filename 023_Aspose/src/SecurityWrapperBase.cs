/// <summary>
/// Abstract ReadContext that only hands the given context to its base constructor.
/// </summary>
internal abstract class SecurityWrapperBase : ReadContext
{
	protected SecurityWrapperBase(ReadContext context)
		: base(context)
	{
	}
}
