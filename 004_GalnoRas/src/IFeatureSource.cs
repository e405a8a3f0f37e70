/// <summary>
/// Supplies a list of element sources and one metrics source.
/// </summary>
internal interface IFeatureSource
{
	System.Collections.Generic.IList<IElementSource> GetElements();

	IMetricsSource GetMetrics();
}
