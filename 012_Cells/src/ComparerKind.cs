/// <summary>
/// Visitor over value kinds: each Visit method takes an operator byte, a typed value and an
/// EvalContext and returns a ValueMatcher, while Dispatch takes an untyped Cell2.
/// </summary>
internal interface ComparerKind
{
    ValueMatcher VisitNumber(byte op, double value, EvalContext context);
    ValueMatcher VisitText(byte op, SortKey value, EvalContext context);
    ValueMatcher VisitTextValue(byte op, string value, EvalContext context);
    ValueMatcher VisitBoolean(byte op, bool value, EvalContext context);
    ValueMatcher VisitError(byte op, ErrorValue value, EvalContext context);
    ValueMatcher VisitEmpty(byte op, EvalContext context);
    ValueMatcher Dispatch(byte op, Cell2 value, EvalContext context);
}
