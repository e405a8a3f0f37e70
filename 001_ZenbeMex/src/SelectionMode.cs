/// <summary>
/// Three modes numbered 0 to 2; Single (0) is the default.
/// </summary>
internal enum SelectionMode
{
    Single,
    Multi,
    Extended
}
