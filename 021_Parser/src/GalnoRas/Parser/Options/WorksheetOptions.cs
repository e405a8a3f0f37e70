using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Provides worksheet options.
    /// </summary>
    public sealed class WorksheetOptions
    {
        private readonly ReadOnlyCollection<WorksheetRange> ranges;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetOptions" /> class.
        /// </summary>
        /// <param name="ranges">The ranges to extract data from.</param>
        /// <exception cref="System.ArgumentNullException">params</exception>
        public WorksheetOptions(params WorksheetRange[] ranges)
        {
            // Guards the whole array; a call with no arguments gives an empty array and is
            // allowed.
            if (ranges == null)
                throw new ArgumentNullException(nameof(ranges));

            // A private copy, so later changes to the caller's array do not show up in Ranges.
            var newRanges = new WorksheetRange[ranges.Length];
            for (int i = 0; i < ranges.Length; i++)
            {
                // Each element is checked so no null range gets in; the exception names the
                // offending index, e.g. "ranges[2]".
                if (ranges[i] == null)
                {
                    throw new ArgumentNullException($"{nameof(ranges)}[{i}]");
                }
                newRanges[i] = ranges[i];
            }
            // A read-only wrapper, so adding, removing or replacing items through Ranges throws
            // NotSupportedException.
            this.ranges = new ReadOnlyCollection<WorksheetRange>(newRanges);
        }

        /// <summary>
        /// Gets the ranges.
        /// </summary>
        /// <value>
        /// The ranges.
        /// </value>
        public IList<WorksheetRange> Ranges
        {
            get { return this.ranges; }
        }
    }
}
