/// <summary>
/// Lists the seven inputs a filter can draw on, including source and background images, their
/// alpha, and fill and stroke paint.
/// </summary>
internal enum FilterInput : int
{
    SourceGraphic = 0,
    SourceAlpha = 1,
    BackgroundImage = 2,
    BackgroundAlpha = 3,
    FillPaint = 4,
    StrokePaint = 5,
    Filter = 6,
}
