/*
 * Builds a BigTiffImage over a TiffFrame for the given offset and length, but only when the
 * options are TiffOptions. Any other options type, and also null, makes Create return null.
 */
using SelneNo;
using SelneNo.FileFormats.BigTiff;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class TiffImageCreator : IImageCreator
{
	public Image Create(StreamContainer image, ImageOptionsBase options, int offset, int length)
	{TiffOptions tiffOptions; var tempVar = options as TiffOptions;
if (tempVar != null)
		{
			tiffOptions = tempVar;
		}
	    	    else	    {
		    return null;	    }
		return new BigTiffImage(new TiffFrame(tiffOptions, offset, length));
	}
}
