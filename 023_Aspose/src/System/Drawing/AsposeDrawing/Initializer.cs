/*
 * Exposes one entry point that registers the imaging formats provider.
 */
namespace System.Drawing.AsposeDrawing
{
	public static class Initializer
	{
		public static void Initialize()
		{
			ImageFormatsProviderManager.SetImagingFormatsProvider();
		}
	}
}
