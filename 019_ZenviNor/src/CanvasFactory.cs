/*
 * Builds the frame object used to write a TIFF image onto a canvas region. A TiffPlainFrame is the
 * default, and only Baseline files get a more specific frame, picked from the pixel format that
 * PixelFormatDetector finds in the options. The canvas and destination rectangle pass through
 * unchanged.
 */
using System;
using ZenviNor;

internal static class CanvasFactory
{
    public static TiffFrameBase Create(TiffImageOptions options, RasterCanvas canvas, Rectangle dstRect)
    {
        // Options are checked first because both the file standard and the pixel format come from
        // them.
        if (options == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923769602));
        TiffFrameBase frame = new TiffPlainFrame(canvas, options, dstRect);
        // Non-Baseline standards, and detected kinds with no case below, keep the plain frame
        // created above.
        if (options.GetFileStandard() == TiffFileStandards.Baseline)
            switch (PixelFormatDetector.DetectPixelFormat(options))
            {
                    case PixelFormatKind.Codec:

                        frame = new TiffCodecOptions(canvas, options, dstRect);

                        break;

                    case PixelFormatKind.Sampled:

                        frame = new TiffSampleFilter(canvas, options, dstRect);

                        break;

                    case PixelFormatKind.Tagged:

                        frame = new TiffTagFilter(canvas, options, dstRect);

                        break;

                    case PixelFormatKind.Converted:

                        frame = new TiffFormatConverter(canvas, options, dstRect);

                        break;

                     default:

                        break;
            }
        
        return frame;
        
    }
}
