/*
 * Builds an SvgImage of the given size only when options is SvgOptions. Any other options,
 * including null, give null instead of an exception.
 */
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

internal sealed class SvgImageCreator : IImageCreator
{
    public SvgImageCreator()
    {
    }

    public Image Create( StreamContainer streamContainer, ImageOptionsBase options, int width, int height )
	{

        Image result = null;

        var svgLoadOptions = options as SvgOptions;
        if( svgLoadOptions != null )
        {
            result = new SvgImage( svgLoadOptions, width, height );
        }

		return result;
	}
}
