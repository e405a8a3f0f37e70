namespace SelneNo.AsyncTask
{
    using System;

    /// <summary>
    /// Async Task progress
    /// </summary>
    public class AsyncTaskProgress
    {
        /// <summary>
        /// The duration
        /// </summary>
        public readonly TimeSpan Duration;

        /// <summary>
        /// The progress percentage
        /// </summary>
        public readonly int ProgressPercentage;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncTaskProgress"/> class.
        /// </summary>
        /// <param name="progressPercentage">The progress percentage.</param>
        /// <param name="duration">The duration.</param>
        public AsyncTaskProgress(int progressPercentage, TimeSpan duration)
        {
            // Stored without range checks, so ProgressPercentage may lie outside 0 to 100.
            Duration = duration;
            ProgressPercentage = progressPercentage;
        }
    }
}
