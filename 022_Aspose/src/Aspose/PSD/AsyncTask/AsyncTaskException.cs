/*
 * An exception type whose only constructor passes a message to Exception.
 */
using System;

namespace Aspose.PSD.AsyncTask
{
	public class AsyncTaskException : Exception
	{
		public AsyncTaskException(string message)
			: base(message)
		{
		}
	}
}
