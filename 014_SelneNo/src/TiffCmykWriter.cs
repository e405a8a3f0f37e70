[Newtonsoft.Json.JsonObjectAttribute(MemberSerialization = Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class TiffCmykWriter : TiffPixelEncoders.IndexedRowEncoderBase {
    /// <summary>
    /// Passes the options' bits per pixel to the base and keeps their ICC profile stream, which
    /// selects the profile-based conversion in WriteCmykRow.
    /// </summary>
    public TiffCmykWriter(SelneNo.ImageOptions.TiffOptions options, int width, int height, int rowsPerStrip, StreamSink sink) : base(options, width, height, rowsPerStrip, options.BitsPerPixel, sink) {
        iccProfile = options.IccProfile;
    }
    /// <summary>
    /// Json.NET includes only attributed members here, so the profile travels as its bytes, with
    /// null meaning no profile.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    protected byte[] SerializableStream {
        get {
            if (iccProfile == null) {
                return null;
            }
            byte[] data = new byte[iccProfile.Length];
            // The position is saved and restored so copying leaves the stream where it was.
            long position = iccProfile.Position;
            iccProfile.Position = 0L;
            // Reads the whole stream until it ends, its length cast to int.
            StreamHelpers2.ReadFully(iccProfile, data, 0, (int)iccProfile.Length);
            iccProfile.Position = position;
            return data;
        }
        set {
            // A null value leaves the current profile unchanged.
            if (value != null) {
                iccProfile = new MemoryBufferStream();
                iccProfile.Write(value, 0, value.Length);
            }
        }
    }
    private bool IsCmykWithAlpha() {
        // 40 bits per pixel means five bytes per pixel: four CMYK channels plus alpha.
        bool result = bitsPerPixel == 40;
        return result;
    }
    /// <summary>
    /// Converts count pixels into the buffer at bufferIndex, then advances bufferIndex by 5 bytes
    /// per pixel with alpha or 4 without, so 10 pixels at 40 bits take 50 bytes. With a profile,
    /// the default RGB profile and the stored profile go to the converter.
    /// </summary>
    protected override void WriteCmykRow(int[] pixels, int startIndex, int count) {
        byte[] target = buffer;
        int targetIndex = bufferIndex;
        System.IO.Stream profile = iccProfile;
        int written;
        if (IsCmykWithAlpha()) {
            if (profile == null) {
                SelneNo.CmykColorHelper.ToCmyka(pixels, startIndex, count, target, targetIndex);
            } else {
                SelneNo.CmykColorHelper.ToCmykaWithProfiles(pixels, startIndex, count, target, targetIndex, ProfileLoader.GetDefaultRgbProfile().Stream, profile);
            }
            written = count * 5;
        } else {
            if (profile == null) {
                SelneNo.CmykColorHelper.ToCmyk(pixels, startIndex, count, target, targetIndex);
            } else {
                SelneNo.CmykColorHelper.ToCmykWithProfiles(pixels, startIndex, count, target, targetIndex, ProfileLoader.GetDefaultRgbProfile().Stream, profile);
            }
            written = count * 4;
        }
        bufferIndex += written;
    }
}
