/// <summary>
/// Returns a new RevolvedSurfaceEntity on each GetPage call, as an IPageProvider.
/// </summary>
[Label]
internal sealed class SecondaryContextFactory :  IPageProvider
	{
		public SecondaryContextFactory()
		{
		}

		public CadEntity5 GetPage()
		{
			return new RevolvedSurfaceEntity();
		}
	}
