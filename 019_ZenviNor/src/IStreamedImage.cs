/*
 * A positioned, bounds-aware image that renders regions and keeps primary and secondary stream
 * sources, each of which can be read and replaced.
 */
using ZenviNor.Sources;

[StringValue]
internal interface IStreamedImage : IPositionable2, IBoundsAware, IBoundsHandler, IRegionRenderer {

	StreamSource GetPrimarySource();

	void SetPrimarySource(StreamSource value);

	StreamSource GetSecondarySource();

	void SetSecondarySource(StreamSource value);
}
