/// <summary>
/// Single-method contract that reports whether a flag is currently set.
/// </summary>
internal interface IFlag
{
    bool IsSet();
}
