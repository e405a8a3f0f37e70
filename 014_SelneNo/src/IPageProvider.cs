/// <summary>
/// Creates a page, returned as a PsdImageFormat value.
/// </summary>
[Tag]
internal interface IPageProvider
{
    PsdImageFormat CreatePage();
}
