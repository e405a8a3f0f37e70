/// <summary>
/// Accepts an argument only when the supplied IFlagChecker passes it under the given strictness,
/// and then wraps the argument in an EvalResult. TrySelectWithIndex tests the single argument at
/// one position and reports one consumed argument on a match or zero otherwise. SelectMatch tests
/// the first argument only.
/// </summary>
internal abstract class FilteredSelector : OperandParser {
    private readonly IFlagChecker flagChecker;
    /// <summary>
    /// A null default value gives the base a null default result instead of an EvalResult around
    /// null.
    /// </summary>
    protected FilteredSelector(string name, bool flag, ValueKind3 defaultValue, IFlagChecker checker) : base(name, flag, defaultValue != null ? new EvalResult(defaultValue) : null) {
        flagChecker = checker;
    }
    internal override PropertyItem2 TrySelectWithIndex(ArgumentList3 arguments, int index, bool named, bool strict, out int consumed) {
        EvalResult result = MatchValue(arguments[index], strict);
        if (result != null) {
            consumed = 1;
            return new NamedAttribute(dxnp(), result, named);
        }
        consumed = 0;
        return null;
    }
    protected override EvalResult SelectMatch(ArgumentList3 arguments, bool strict) {
        // Returns null unless arguments.fbjo() is 1.
        if (arguments.fbjo() != 1) {
            return null;
        }
        return MatchValue(arguments[0], strict);
    }
    private EvalResult MatchValue(ValueKind3 value, bool strict) {
        if (!flagChecker.CheckFlag(value, strict)) {
            return null;
        }
        return new EvalResult(value);
    }
}
