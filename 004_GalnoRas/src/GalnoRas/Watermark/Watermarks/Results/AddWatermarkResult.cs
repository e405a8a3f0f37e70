using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks.Results
{
    /// <summary>
    /// Represents the result of adding the watermark.
    /// In case of batch operation of adding a few watermarks the result collects an information about each watermark.
    /// </summary>
    [ComVisible(false)]
    public class AddWatermarkResult
    {
        internal void SetAppliedCount(int value)
        {
        }

        /// <summary>
        /// Gets the number of applied watermarks.
        /// </summary>
        /// <value>
        /// The number of applied watermarks.
        /// </value>
        public int NumberAppliedWatermarks => Succeeded != null ? Succeeded.Count() : 0;

        /// <summary>
        /// Gets the succeeded results.
        /// </summary>
        /// <returns>Registration attempts which have been completed successfully or partially, with or without warnings.</returns>
        public IEnumerable<BaseWatermarkResult> Succeeded { get; private set; }

        internal void SetSucceeded(IEnumerable<BaseWatermarkResult> succeeded)
        {
            // The sequence is stored as given, not copied. NumberAppliedWatermarks enumerates it
            // on every read, so a lazy sequence is evaluated again each time, and null yields 0.
            Succeeded = succeeded;
        }
    }
}
