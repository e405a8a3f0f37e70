/// <summary>
/// Loads from an EntropySource and returns a LayoutResult page.
/// </summary>
internal interface IPageSource
{
    void Load(EntropySource p0);

    LayoutResult GetPage();
}
