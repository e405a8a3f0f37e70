/// <summary>
/// Compares two NumericFormat values by their GetNumber() results, returns the equality as a
/// BoolResult, and reports opcode 7.
/// </summary>
internal sealed class EqualityMatcher : ComparerBase2
{
    protected override FieldValueBase BuildEqualityFilter(NumericFormat valueOne, NumericFormat valueTwo)
    {
        return new BoolResult(valueOne.GetNumber() == valueTwo.GetNumber());
    }

    internal override int GetOpcode()
    {
        return 7;
    }
}
