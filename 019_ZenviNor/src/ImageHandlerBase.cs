/*
 * Handler that lists its supported formats, tests whether an image can be decoded, and converts an
 * image at an index.
 */
using System.Collections.Generic;

internal interface ImageHandlerBase
{
    List<ZenviNor.FileFormat> GetSupportedFormats();
    bool CanDecode(ZenviNor.Image image);
    IRangeSet Convert(ZenviNor.Image image, int index);
}
