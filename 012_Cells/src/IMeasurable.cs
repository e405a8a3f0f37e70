/// <summary>
/// Contract that returns long and int arrays plus tag and owner objects. Its Amount setters take a
/// long or a decimal, optionally with a fullPrecision flag.
/// </summary>
internal interface IMeasurable
{
    long[] Amount();

    long[] Samples();

    int[] Indices();

    object Tag();

    object Owner();

    void Amount(decimal d);

    void Amount(long n);

    void Amount(long n, bool fullPrecision);

    void Amount(decimal d, bool fullPrecision);

    decimal Total();

    long Capacity();
}
