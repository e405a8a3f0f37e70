/// <summary>
/// For Jpeg or Ojpeg compression, requires exactly three equal enz entries between 2 and 8, then
/// defers to the base check. On failure it returns false when the flag is true and throws
/// TiffException when the flag is false.
/// </summary>
internal sealed class JpegPhotometricValidator : PhotometricBase, IPhotometricValidator {
    public JpegPhotometricValidator(TiffDirectory dir) : base(dir) {
    }

    public override bool Validate(bool exceptionThrownIfComplainsFound) {
        if (t == CompressionType.Jpeg || t == CompressionType.Ojpeg) {
            if (enz.Length != 3 ||
                enz[0] != enz[1] || enz[0] != enz[2] ||
                (enz[0] < 2 || enz[0] > 8)) {
                if (exceptionThrownIfComplainsFound)
                    return false;

                throw new TiffException(
                    string.Format(ResourceDecoder.GetString(-1300549995), 
                        PhotometricBase.d(enz), v, t),
                    ErrorCode.PhotometricSppMismatch);
            }
        }

        return base.Validate(exceptionThrownIfComplainsFound);
    }
}
