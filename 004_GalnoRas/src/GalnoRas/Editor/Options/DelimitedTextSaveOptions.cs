using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Save options for delimited text formats (CSV, GARVIRA, etc.) which specifies methods for interpreting such formats
    /// </summary>
    [ComVisible(false)]
    public sealed class DelimitedTextSaveOptions : ISaveOptions
    {
        /// <summary>
        /// The parameterless constructor sets ";" through the setter, so every instance starts with
        /// a valid separator.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private string separator;
    
        /// <summary>
        /// There is no default encoding; it stays null until set, and the setter does no checks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private Encoding encoding;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool trimLeadingBlankRowAndColumn;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private bool keepSeparatorsForBlankRow;

        /// <summary>
        /// Initializes a new, default instance of the <see cref="DelimitedTextSaveOptions"/> class with semicolon (<c>;</c>) as the column separator
        /// </summary>
        public DelimitedTextSaveOptions() => this.Separator = ";";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DelimitedTextSaveOptions"/> class
        /// </summary>
        /// <param name="separator">Column separator in rows, e.g. comma, semicolon, <see cref="Constants.TabSeparator"/>, single space, etc.</param>
        public DelimitedTextSaveOptions(string separator)
        {
            // Assigning through the setter makes a null or empty separator fail here with
            // ArgumentException.
            this.Separator = separator;
        }

        /// <summary>
        /// Gets or sets the separator (delimiter) for columns that used to save values of a document
        /// </summary>
        public string Separator
        {
            // The constructors and the setter both refuse null or empty values, so this throw
            // guards a state that neither of them can produce.
            get => string.IsNullOrEmpty(this.separator) 
                ? throw new InvalidOperationException("This instance was incorrectly created or damaged after creation, because a separator is null or empty string, which is prohibited") 
                : this.separator;
            set
            {
                // Only null and empty are refused; multi-character separators are accepted.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException("Separator (delimiter) cannot be NULL or empty string for save options", nameof(value));

                this.separator = value;
            }
        }

        /// <summary>
        /// Gets or sets an encoding of a file to be generated.
        /// </summary>
        /// <remarks>Encoding may also be specified via <see cref="System.Text.UTF8Encoding"/>, <see cref="System.Text.Encoding.Unicode"/>, <see cref="System.Text.UTF32Encoding"/>, <see cref="System.Text.ASCIIEncoding"/>, <see cref="System.Text.UTF7Encoding"/></remarks>
        public Encoding Encoding
        {
            // Null is accepted and returned as is.
            get => this.encoding;
            set => this.encoding = value;
        }

        /// <summary>
        /// Gets or sets a value indicating if we should remove leading blank rows and columns
        /// </summary>
        public bool TrimLeadingBlankRowAndColumn
        {
            get => this.trimLeadingBlankRowAndColumn;
            set => this.trimLeadingBlankRowAndColumn = value;
        }
        
        /// <summary>
        /// Gets or sets a valued indicating if we should create a blank line with separators for each blank row
        /// </summary>
        public bool KeepSeparatorsForBlankRow
        {
            get => this.keepSeparatorsForBlankRow;
            set => this.keepSeparatorsForBlankRow = value;
        }
    }
}
