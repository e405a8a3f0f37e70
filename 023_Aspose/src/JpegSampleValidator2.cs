/*
 * Adds a JPEG bit-depth check on top of the base directory validation and can either report
 * failure silently or throw.
 */
using System.Text;

internal sealed class JpegSampleValidator2 : DirectoryValidator, IFlagFilter
{
    public JpegSampleValidator2(TiffDirectory directory) : base(directory)
    {
    }

    public override bool Filter(bool silent)
    {
        // Applies only to Jpeg or Ojpeg compression, which needs exactly one bits-per-sample value
        // from 2 to 8.
        if ((compression == TiffCompression.Jpeg || compression == TiffCompression.Ojpeg)
            && (bitsPerSample.Length != 1 || bitsPerSample[0] < 2
                || bitsPerSample[0] > 8))
        {
            // In silent mode a failed check just returns false.
            if (silent)
            {
                return false;
            }

            string msg = ResourceStrings.GetString(-1405833684);
            throw new ResultException(string.Format(msg,
                DirectoryValidator.BitsPerSampleToString(bitsPerSample),
                directory,
                compression,
                (ushort)2,
                (ushort)8), TiffStatus.PhotometricBitsPerSampleMismatch);
        }

        // Directories that pass, or that use other compression, go on to the base checks.
        return base.Filter(silent);
    }
}
