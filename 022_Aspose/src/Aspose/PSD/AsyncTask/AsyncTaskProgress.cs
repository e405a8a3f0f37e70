/*
 * An immutable pair of a progress percentage and a duration, both readonly and set once by the
 * constructor.
 */
using System;

namespace Aspose.PSD.AsyncTask
{
	public class AsyncTaskProgress
	{
		public readonly TimeSpan Duration;
		public readonly int ProgressPercentage;

		public AsyncTaskProgress(int progressPercentage, TimeSpan duration)
		{
			Duration = duration;
			ProgressPercentage = progressPercentage;
		}
	}
}
