/// <summary>
/// Returns an array of product edition segments.
/// </summary>
internal interface ISegmentProvider {

	ProductEdition[] GetSegments();
}
