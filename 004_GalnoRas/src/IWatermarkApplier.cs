using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Search.SearchCriteria;

/// <summary>
/// Adds or searches watermarks on a GalnoRas.Watermark ContentPart.
/// </summary>
internal interface IWatermarkApplier
{
    GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult AddWatermark(ContentPart p0, Watermark p1, SettingsCollection p2);

    GalnoRas.Watermark.Search.PossibleWatermarkCollection SearchWatermarks(ContentPart p0, SearchCriteria p1);
}
