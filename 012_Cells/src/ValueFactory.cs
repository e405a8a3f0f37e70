/*
 * Turns each kind of visited constant into a matcher that keeps its byte kind: numbers, text given
 * as a sort key or a string, booleans and errors. Only the number matcher also keeps the
 * evaluation context.
 */
using System.Globalization;

internal sealed partial class ValueFactory : ValueVisitor
{
    public override ValueMatcher VisitNumber(byte kind, double number, EvalContext context)
    {
        return new DoubleValue(kind, number, context);
    }

    public override ValueMatcher VisitText(byte kind, SortKey key, EvalContext context)
    {
        return new iga(kind, key);
    }

    public override ValueMatcher VisitTextValue(byte kind, string text, EvalContext context)
    {
        return new iga(kind, text);
    }

    public override ValueMatcher VisitBoolean(byte kind, bool flag, EvalContext context)
    {
        return new BooleanValue(kind, flag);
    }

    public override ValueMatcher VisitError(byte kind, ErrorValue error, EvalContext context)
    {
        return new ByteValueType(kind, error);
    }

    /// <summary>
    /// Pairs a number with the evaluation context it was visited under; the protected constructor
    /// takes a new kind and carries over the other instance's context.
    /// </summary>
    private sealed class DoubleValue : DoubleLiteralOperand
    {
        private EvalContext context;

        internal DoubleValue(byte kind, double number, EvalContext context) : base(kind, number)
        {
            this.context = context;
        }

        protected DoubleValue(byte kind, DoubleValue other) : base(kind, other)
        {
            this.context = other.context;
        }
    }
}
