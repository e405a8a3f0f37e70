/// <summary>
/// Two-way direction, with Forward as the zero default value.
/// </summary>
internal enum Direction2
{
    Forward,
    Backward
}
