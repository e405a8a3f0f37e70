/// <summary>
/// Adds nothing to ContextBase; its one constructor passes the source context to the base
/// constructor.
/// </summary>
internal sealed class CopyWrapper2 : ContextBase
{
	internal CopyWrapper2(ContextBase source) : base(source)
	{
	}
}
