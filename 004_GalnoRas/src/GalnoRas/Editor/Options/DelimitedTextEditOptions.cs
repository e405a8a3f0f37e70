using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Open options for delimited text formats (CSV, GARVIRA, etc.) which specifies methods for interpreting such formats
    /// </summary>
    [ComVisible(false)]
    public sealed class DelimitedTextEditOptions : IEditOptions
    {
        /// <summary>
        /// The separator is the only required value; every other option starts as false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string separator;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool convertDataTimeData;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private bool convertNumericData;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool treatConsecutiveDelimitersAsOne;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool optimizeMemoryUsage;

        /// <summary>
        /// Initializes a new, default instance of the <see cref="DelimitedTextEditOptions"/> class
        /// </summary>
        /// <param name="separator">Column separator in rows, e.g. comma, semicolon, <see cref="Constants.TabSeparator"/>, single space, etc.</param>
        public DelimitedTextEditOptions(string separator)
        {
            // Assigning through the setter makes a null or empty separator fail here with
            // ArgumentException, not on first read.
            this.Separator = separator;
        }

        /// <summary>
        /// Gets or sets the separator (delimiter) for columns that used to open values of a document
        /// </summary>
        public string Separator
        {
            // The constructor and the setter both refuse null or empty values, so this throw
            // guards a state that neither of them can produce.
            get => string.IsNullOrEmpty(this.separator) 
                ? throw new InvalidOperationException("This instance was incorrectly created or damaged after creation, because a separator is null or empty string, which is prohibited") 
                : this.separator;
            set
            {
                // Only null and empty are refused; a multi-character or whitespace separator is
                // stored as given.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException("Separator (delimiter) cannot be NULL or empty string for edit options", nameof(value));

                this.separator = value;
            }
        }
    
        /// <summary>
        /// Gets or sets a value indicating that we should try to interpret values as dates and time, if those are not numbers
        /// </summary>
        public bool ConvertDateTimeData
        {
            get => this.convertDataTimeData;
            set => this.convertDataTimeData = value;
        }

        /// <summary>
        /// Gets or sets a value indicating that we should try to interpret values as numbers and keep them as numbers.
        /// </summary>
        public bool ConvertNumericData
        {
            get => this.convertNumericData;
            set => this.convertNumericData = value;
        }

        /// <summary>
        /// Gets or sets a value indicating that we should treat consecutive separators as one
        /// </summary>
        public bool TreatConsecutiveDelimitersAsOne
        {
            get => this.treatConsecutiveDelimitersAsOne;
            set => this.treatConsecutiveDelimitersAsOne = value;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to read only initial lines of the input file to reconstruct its format.
        /// The downside of enabling it is that some data may not fit into the cells and loss of fidelity may occur.
        /// </summary>
        public bool OptimizeMemoryUsage
        {
            // Off by default, so the whole file is read unless a caller opts in.
            get => this.optimizeMemoryUsage;
            set => this.optimizeMemoryUsage = value;
        }
    }
}
