/*
 * Factory that builds a CAD raster image from a stream container, an image, and a width and
 * height.
 */
using ZenviNor;

internal interface IEntityFactory2
{
	CadRasterImage2 Create(StreamContainer stream, ImageBase image, int width, int height);
}
