/// <summary>
/// Adds a JPEG-specific check ahead of the base TIFF validation.
/// </summary>
internal sealed class JpegTiffValidator : TiffImageBase, IFlagHolder {
    public JpegTiffValidator(Aspose.PSD.ImageOptions.TiffOptions options) : base(options) {
    }
    /// <summary>
    /// For Jpeg or Ojpeg compression, bitsPerSample must have three equal entries from 2 to 8:
    /// {8,8,8} passes on to the base check, while {8,8} or {16,16,16} fails. A silent failure
    /// returns false; otherwise it throws with PhotometricSppMismatch. Other compressions go
    /// straight to the base.
    /// </summary>
    public override bool ApplyFlag(bool silent) {
        if (this.compression == Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Jpeg || this.compression == Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg) {
            if (this.bitsPerSample.Length != 3 || this.bitsPerSample[0] != this.bitsPerSample[1] || this.bitsPerSample[0] != this.bitsPerSample[2] || this.bitsPerSample[0] < 2 || this.bitsPerSample[0] > 8) {
                if (silent) {
                    return false;
                }
                string message = string.Format(StringTable.DecodeString(2109679325), TiffImageBase.FormatArray(this.bitsPerSample), this.photometric, this.compression);
                throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(message, Aspose.PSD.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
            }
        }
        return base.ApplyFlag(silent);
    }
}
