/// <summary>
/// Segments a list of measures into line layouts, using a measurable cache provider.
/// </summary>
internal interface IRenderEngine
{
	[MarkerAttribute2(true)]
	System.Collections.Generic.IList<LineLayout> Segment(System.Collections.Generic.IList<IMeasure> options, IMeasurable cacheProvider);
}
