/// <summary>
/// Page orientation, with Portrait as the zero default value.
/// </summary>
internal enum PageOrientation3
{
    Portrait,
    Landscape
}
