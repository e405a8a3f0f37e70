/// <summary>
/// Accepts an operator when the top of the stack holds a plain value.
/// </summary>
internal sealed class StackValueFilter : StringMatcherBase
{
    public StackValueFilter()
    {
    }

    public override bool Matches(string index, MarkedStack operandStack)
    {
        // Matches only one operator name, and only when the top operand is neither an array nor a
        // byte string.
        return index == StringTable.GetString(1522692642) && operandStack.IsMatchAt(0, new Selector<object, bool>(ArgumentIsValid));
    }

    private static bool ArgumentIsValid(object argument)
    {
        return !(argument is ObjectArrayList) && !(argument is ByteText);
    }
}
