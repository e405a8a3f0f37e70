/*
 * Mutable box holding one ApiException, read and replaced through Error.
 */
namespace Aspose.PSD
{
	internal sealed class ErrorHolder
	{
		private ApiException error;

		public ErrorHolder()
		{
		}

		public ApiException Error
		{
			get
			{
				return error;
			}
			set
			{
				error = value;
			}
		}
	}
}
