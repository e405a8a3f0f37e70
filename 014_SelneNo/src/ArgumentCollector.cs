internal sealed class ArgumentCollector : ShapeStateBase
{
    private static object[] CollectArguments(ObjectStack stack, int count)
    {
        // A single argument is passed bare; more than one is wrapped in one ArrayValue.
        if (count == 1)
        {
            return new object[] { stack.Pop() };
        }

        return new object[] { new ArrayValue(stack.amwc(count)) };
    }
}
