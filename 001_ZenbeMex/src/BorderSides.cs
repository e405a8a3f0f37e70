/// <summary>
/// All is 3, the same as Left | Right; None is 0.
/// </summary>
internal enum BorderSides : int
{
    None = 0,
    Left = 1,
    Right = 2,
    All = 3
}
