/// <summary>
/// Provides a page by creating a new ToleranceEntity on every call.
/// </summary>
[Label]
internal sealed class Jpeg2000HandlerFactory : IPageProvider
{
	public Jpeg2000HandlerFactory ( )
	{
	}

	public CadEntity5 GetPage ( )
	{
		return new ToleranceEntity( );
	}
}
