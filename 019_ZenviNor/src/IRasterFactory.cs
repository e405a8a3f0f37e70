/*
 * Builds a streamed image from a stream container at a buffer start position, using a PSD header,
 * a palette, mask and alpha stream sources, and an appearance.
 */
using ZenviNor;
using ZenviNor.Sources;

[StringValue]
internal interface IRasterFactory : IResourceProvider2 {

	IStreamedImage CreateImage(StreamContainer streamContainer, long bufferStartPosition, PsdHeader header, IColorPalette palette, StreamSource maskStreamSource, StreamSource alphaStreamSource, EntityAppearance dataConverter);
}
