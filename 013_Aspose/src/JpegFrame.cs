/// <summary>
/// For Jpeg or Ojpeg compression, requires exactly three samples of one depth from 2 to 8 bits,
/// such as {8,8,8}, before running the base validation; other compressions go straight to it.
/// Silent mode returns false instead of throwing.
/// </summary>
internal sealed class JpegFrame : TiffImageValidator, IValidatable {
  public JpegFrame(ImageSource source) : base(source) {
  }
  public override bool Validate(bool silent) {
    if (this.compression == TiffCompression.Jpeg || this.compression == TiffCompression.Ojpeg)
    {
        if (bitsPerSample.Length != 3 || bitsPerSample[0] != bitsPerSample[1] || bitsPerSample[0] != bitsPerSample[2] || bitsPerSample[0] < 2 || bitsPerSample[0] > 8)
        {
            if (silent)
            {
                return false;
            }

            throw new DecodeException(string.Format(StringTable.Get(2013420082), TiffImageValidator.FormatArray(bitsPerSample), this.photometric, this.compression), ErrorCode.PhotometricSppMismatch);
        }
    }
    return base.Validate(silent);
  }
}
