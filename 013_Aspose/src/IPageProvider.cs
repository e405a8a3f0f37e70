/// <summary>
/// Result provider that also returns a Factory3 from GetSegment.
/// </summary>
internal interface IPageProvider : IResultProvider
{
    Factory3 GetSegment();
}
