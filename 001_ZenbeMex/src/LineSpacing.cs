/// <summary>
/// Has just two members: None at zero, which is the default, and Single at one.
/// </summary>
internal enum LineSpacing
{
    None = 0,
    Single = 1,
}
