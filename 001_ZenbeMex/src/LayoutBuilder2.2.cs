/// <summary>
/// Holds a ContextWrapper set by SetValue, which must run first; GetValue draws a random prime
/// exponent from its range and source, returning that exponent's modular exponent alongside it.
/// </summary>
internal sealed class LayoutBuilder2 : IValueHolder4
{
    private ContextWrapper _context;

    public void SetValue(CountedItem item)
    {
        _context = (ContextWrapper)item;
    }

    public QueryPair GetValue()
    {
        RangeDescriptor2 range = _context.GetRange();
        BigNumber exponent = PrimeGenerator.GenerateRandomPrime(range, _context.GetSource());
        return new QueryPair(
            new FieldRecord(PrimeGenerator.ModularExponent(range, exponent), range),
            new LayoutSegmentPair(exponent, range));
    }
}
