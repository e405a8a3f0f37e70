using System;
using System.Resources;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a position determined by a <see cref="Expression"/>.
    /// </summary>
    public sealed class TemplateRegexPosition : TemplatePosition
    {
        private string expression;
        private bool matchCase;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateRegexPosition"/> class.
        /// </summary>
        /// <param name="expression">A RegEx template.</param>
        /// <param name="matchCase">True, if the <see cref="Expression"/> match should be case sensitive.</param>
        public TemplateRegexPosition(string expression, bool matchCase)
        {
            if (string.IsNullOrEmpty(expression))
                throw new ArgumentException(nameof(expression));

            SetExpression(expression);
            SetMatchCase(matchCase);
        }

        /// <summary>
        /// Gets a RegEx expression.
        /// </summary>
        public string Expression => expression;

        private void SetExpression(string value)
        {
            expression = value;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Expression"/> match should be case sensitive.
        /// </summary>
        public bool MatchCase => matchCase;

        private void SetMatchCase(bool value)
        {
            matchCase = value;
        }

        /// <summary>
        /// A regex position has no geometry, so scaling returns an equal copy whatever the factor.
        /// </summary>
        internal override TemplatePosition ScaleBy(double factor)
        {
            return new TemplateRegexPosition(this.Expression, this.MatchCase);
        }
    }
}
