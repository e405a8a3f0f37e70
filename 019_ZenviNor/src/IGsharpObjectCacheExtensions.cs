/// <summary>
/// Holds an integer id and two floats; a generic two-argument delegate follows.
/// </summary>
internal struct PackedVertex
{
    internal int Id;
    internal float Weight;
    internal float Scale;
}

internal delegate TResult ConvertFunc<TFirst, TSecond, TResult>(TFirst first, TSecond second);
