/*
 * Each method wraps the workbook in a one-element argument array. It passes that array, a resource
 * stream and a fixed string key to the handler from EmbeddedResourceLoader. Notify and Publish
 * call bjmc without using a result, while IsEnabled calls bjlw and casts its result to bool.
 */
namespace Aspose.Cells.GridDesktop
{
	abstract class MessageHelper
	{
		internal static void Notify(Workbook workbook)
		{
			object[] args = new object[] {workbook};
			ClientProxy proxy = EmbeddedResourceLoader.GetHandler();
			System.IO.Stream stream = EmbeddedResourceLoader.GetResourceStream();
			proxy.bjmc(stream, "?URCR5sRe*", args);
		}
		internal static bool IsEnabled(Workbook3 workbook)
		{
			object[] args = new object[] {workbook};
			return (bool) EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "AOK$X5sRe2", args);
		}
		internal static void Publish(Workbook3 workbook)
		{
			object[] args = new object[] {workbook};
			ClientProxy proxy = EmbeddedResourceLoader.GetHandler();
			System.IO.Stream stream = EmbeddedResourceLoader.GetResourceStream();
			proxy.bjmc(stream, "c9t/l5sRe2", args);
		}
	}
}
