/*
 * Holds a context and, on request, draws a random prime from the context's range and source. It
 * returns that prime paired with its ModularExponent result over the same range. SetValue must run
 * before GetValue, because GetValue reads the stored context.
 */
using ZenbeMex;
using ZenbeMex.Tables;


internal sealed class LayoutSourceProvider : IValueHolder4
{
    private ContextWrapper context;


    public LayoutSourceProvider()
    {
    }


    public void SetValue(CountedItem item)
    {
        // The cast throws InvalidCastException if the item is not a ContextWrapper.
        context = (ContextWrapper)item;
    }


    public QueryPair GetValue()
    {
        RangeDescriptor2 range = context.GetRange();
        BigNumber secret = PrimeGenerator.GenerateRandomPrime(range, context.GetSource());

        return new QueryPair(new FieldRecord(PrimeGenerator.ModularExponent(range, secret), range), new LayoutSegmentPair(secret, range));
    }
}
