/// <summary>
/// Defines the <see cref="CountThresholdChecker" />
/// </summary>
internal sealed class CountThresholdChecker
{
	private OperandStack stack;

    public CountThresholdChecker(OperandStack stack)
    {
        this.stack = stack;
    }

    /// <summary>
    /// Checks whether the stack holds any items
    /// </summary>
    public bool HasItems()
    {
        CountThresholdChecker self = this;

        // This gives the same result as HasAtLeast(1).
        bool result = self.stack.GetDepth() > 0;
        return result;
    }

    /// <summary>
    /// Checks whether the stack holds at least two items
    /// </summary>
    /// <returns>The <see cref="bool"/></returns>
    public bool HasAtLeastTwo()
    {
        bool result = HasAtLeast(2);
        return result;
    }

    /// <summary>
    /// Checks whether the stack holds at least the expected number of items
    /// </summary>
    public bool HasAtLeast(int count)
    {
        CountThresholdChecker self = this;

        // A count of zero or less is always true, even for an empty stack.
        bool result = self.stack.GetDepth() >= count;
        return result;
    }
}
