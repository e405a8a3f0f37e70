/// <summary>
/// Stores each value in its own field behind an overloaded pair: the parameterless method returns
/// the field and the one taking a short replaces it, with no range checks or conversions. The
/// constructor only hands the source record to RecordBase4 and never sets these fields, so all
/// eight start at zero until set. Any short, including negatives, is stored as given.
/// </summary>
internal sealed class BitmapHeader : RecordBase4
{
    private short first;
    private short second;
    private short third;
    private short fourth;
    private short fifth;
    private short sixth;
    private short seventh;
    private short eighth;

    internal BitmapHeader(RecordBase4 source) : base(source)
    {
    }

    internal short First()
    {
        return first;
    }

    internal void First(short value)
    {
        first = value;
    }

    internal short Second()
    {
        return second;
    }

    internal void Second(short value)
    {
        second = value;
    }

    internal short Third()
    {
        return third;
    }

    internal void Third(short value)
    {
        third = value;
    }

    internal short Fourth()
    {
        return fourth;
    }

    internal void Fourth(short value)
    {
        fourth = value;
    }

    internal short Fifth()
    {
        return fifth;
    }

    internal void Fifth(short value)
    {
        fifth = value;
    }

    internal short Sixth()
    {
        return sixth;
    }

    internal void Sixth(short value)
    {
        sixth = value;
    }

    internal short Seventh()
    {
        return seventh;
    }

    internal void Seventh(short value)
    {
        seventh = value;
    }

    internal short Eighth()
    {
        return eighth;
    }

    internal void Eighth(short value)
    {
        eighth = value;
    }
}
