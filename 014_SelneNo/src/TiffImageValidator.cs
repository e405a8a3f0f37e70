/*
 * Adds a JPEG-specific check before the base TIFF option validation: with Jpeg or Ojpeg
 * compression, exactly one bits-per-sample value between 2 and 8 is required. A failure returns
 * false when exceptions are suppressed, and throws a TiffImageException otherwise.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffImageValidator : TiffOptionsValidator, IFlagQuery
{
public override bool Check(bool suppressException)
{
if (Compression == TiffCompressions.Jpeg || Compression == TiffCompressions.Ojpeg)
{
if (BitsPerSample.Length != 1 || !(BitsPerSample[0] >= 2 && BitsPerSample[0] <= 8))
{
if (suppressException)
{
return false;
}
throw new TiffImageException(
string.Format(StringDecoder.DecodeString(312933971), FormatSamples(BitsPerSample), Photometric, Compression, (UInt16)2, (UInt16)8),
TiffOptionsError.PhotometricBitsPerSampleMismatch);
}
}
return base.Check(suppressException);
}
}
