/// <summary>
/// Groups three values of one type in mutable fields, set together by the constructor.
/// </summary>
internal struct Triple3<T>
{
    internal T First;
    internal T Second;
    internal T Third;

    internal Triple3(T first, T second, T third)
    {
        First = first;
        Second = second;
        Third = third;
    }
}
