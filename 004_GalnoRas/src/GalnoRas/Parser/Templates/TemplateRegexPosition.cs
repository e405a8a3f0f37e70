using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents template field position that able to detect value by start-end expression.
    /// List of supported expressions using <see href="https://msdn.microsoft.com/en-us/library/hs600312.aspx">regex</see>.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateRegexPosition : TemplatePosition
    {
        /// <summary>
        /// Expression
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string expression;
        
        /// <summary>
        /// Match case flag
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool matchCase;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateRegexPosition"/> class.
        /// </summary>
        /// <param name="expression">Expression.</param>
        /// <param name="matchCase">A value indicating whether match case should be used.</param>
        /// <exception cref="ArgumentException">Expression can't be null or empty string</exception>
        public TemplateRegexPosition(string expression, bool matchCase)
        {
            // Only null or empty strings are rejected. A whitespace-only expression passes. The
            // pattern is not compiled here, so invalid regex syntax is not detected by this
            // constructor.
            if (string.IsNullOrEmpty(expression))
            {
                throw new ArgumentException("Expression can't be null or empty string");
            }

            this.SetExpression(expression);
            // The flag is stored as given and does not alter the stored expression.
            this.SetMatchCase(matchCase);
        }

        /// <summary>
        /// Gets the regex expression.
        /// </summary>
        /// <value>The expression.</value>
        public string Expression
        {
            get { return this.expression; }
        }

        /// <summary>
        /// Sets the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        private void SetExpression(string expression)
        {
            this.expression = expression;
        }

        /// <summary>
        /// Gets a value indicating whether match case should be used.
        /// </summary>
        /// <value><c>true</c> if [match case]; otherwise, <c>false</c>.</value>
        public bool MatchCase
        {
            get { return this.matchCase; }
        }

        /// <summary>
        /// Sets the match case flag.
        /// </summary>
        /// <param name="matchCase">if set to <c>true</c> match case.</param>
        private void SetMatchCase(bool matchCase)
        {
            this.matchCase = matchCase;
        }
    }
}
