/*
 * Overridable hook that takes loading args, and its default OnLoading does nothing.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public class ExternalResourceHandler
	{
		public virtual void OnLoading(ExternalResourceLoadingArgs args)
		{
		}
	}
}
