/*
 * Chooses one sampler per requested component by comparing the component's phq and aepk against
 * the frame's jpegWidth and jpegHeight. Equal values, half in width only, and half in both width
 * and height each select a different sampler type; anything else throws JpegException. The
 * samplers array has the same order as componentIndices.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class SubsamplingSelector
{
	private readonly LegacyBase[] samplers;

	public SubsamplingSelector(int[] componentIndices, JpegFrameInfo frame)
	{
    	var jpegWidth = frame.aexs();
    	var jpegHeight = frame.qrt();
    	this.samplers = new LegacyBase[componentIndices.Length];
    	for(var i = 0; i < componentIndices.Length; i++)
    	{
			// Each entry of componentIndices indexes the frame's component list, so an
			// out-of-range value throws.
			var component = frame.aexq()[componentIndices[i]];
			// With jpegWidth 640 and jpegHeight 480, phq 320 with aepk 480 takes the second
			// branch, and 320 with 240 takes the third. The checks use exact integers, so a
			// 641-wide frame with phq 320 throws.
			if (component.phq() == jpegWidth && component.aepk() == jpegHeight)
			{
				this.samplers[i] = new PlaceholderSection2();
			}
			else if (component.phq()*2 == jpegWidth && component.aepk() == jpegHeight)
			{
				this.samplers[i] = new LegacyStub();
			}
			else if (component.phq()*2 == jpegWidth && component.aepk()*2 == jpegHeight)
			{
				this.samplers[i] = new EmptyOptions2();
			}
			else
			{
    			throw new JpegException("Unsupported subsampling ration.", new NotSupportedException("Aspose.PSD doesn't support decoding of the image with such subsampling ration."));
			}
    	}
	}
}
