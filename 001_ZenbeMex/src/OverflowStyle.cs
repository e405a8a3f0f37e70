/// <summary>
/// Selects how overflow is shown: plainly, with an arrow, with an ellipsis, or by reducing.
/// </summary>
internal enum OverflowStyle
{
    Plain = 0,
    Arrow = 1,
    Ellipsis = 2,
    Reduce = 3,
}
