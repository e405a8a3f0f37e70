internal sealed class PhotometricValidator2 : DirectoryValidator, IFlagFilter
{
    public PhotometricValidator2(TiffDirectory directory) : base(directory)
    {
    }

    /// <summary>Tests whether the bits per sample configuration is supported
    /// for JPEG compressed images.</summary>
    /// <param name="returnOnIncorrect"> if set to <c>true</c>, returns
    /// <c>false</c> on an unsupported configuration instead of throwing. </param>
    /// <returns> <c>true</c> if condition checked; else, <c>false</c>.
    /// </returns>
    /// <exception cref="T:ResultException"> If the <paramref
    /// name="returnOnIncorrect" /> is <c>false</c> and the configuration is unsupported.
    /// </exception>
    public override bool Filter(bool returnOnIncorrect)
    {
        if (compression == TiffCompression.Jpeg || compression == TiffCompression.Ojpeg)
        {
            // JPEG data here must have exactly three samples of equal depth between 2 and 8 bits;
            // e.g. {8,8,8} passes, {8,8} or {16,16,16} fail.
            if (bitsPerSample.Length != 3 || bitsPerSample[0] != bitsPerSample[1] || bitsPerSample[0] != bitsPerSample[2] || bitsPerSample[0] < 2 || bitsPerSample[0] > 8)
            {
                // With returnOnIncorrect set, a mismatch returns false instead of throwing, and
                // the base checks are skipped.
                if (returnOnIncorrect) return false;
                throw new ResultException(string.Format(ResourceStrings.GetString(-1405833297), DirectoryValidator.d(bitsPerSample), this.v, this.compression), TiffStatus.PhotometricSppMismatch);
            }
        }

        return base.Filter(returnOnIncorrect);
    }
}
