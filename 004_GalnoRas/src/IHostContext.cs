/*
 * Adds a watermark to a given content part.
 */
using GalnoRas.Watermark.Contents;

internal interface IHostContext
{
	void AddWatermark(ContentPart part, GalnoRas.Watermark.Watermark watermark);
}
