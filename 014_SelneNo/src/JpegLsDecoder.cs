/*
 * Parses the header part of a JPEG-LS stream into an ImageContext. SkipToScan walks marker
 * segments from SOI up to SOS. It parses frame and preset-parameter segments, skips APP0, APP1,
 * APP2 and APP14, and throws on any other marker. It stops just after the SOS marker, so
 * ReadScanHeader is then called with headerConsumed set to true. ReadScanHeader reads the width
 * from imageBounds, which must be set beforehand.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;

internal sealed class JpegLsDecoder : StateHolder2
{
    private ImageContext frameInfo;
    private SelneNo.Rectangle imageBounds;

    public JpegLsDecoder()
    {
        this.frameInfo = new ImageContext();
    }
    public ImageContext GetFrameInfo() => this.frameInfo;
    public void SetFrameInfo(ImageContext value) => this.frameInfo = value;
    public SelneNo.Rectangle GetImageBounds() => this.imageBounds;
    public void SetImageBounds(SelneNo.Rectangle value) => this.imageBounds = value;
    public void SkipToScan(SelneNo.StreamContainer stream)
    {
        if (this.ReadMarker(stream) != JpegMarkers.Soi)
            throw new FrameworkException("Expected SOI marker at start of stream");
        while (true)
        {
            var marker = this.ReadMarker(stream);
            if (marker == JpegMarkers.SOS)
                break;
            // The segment length counts its own two bytes, hence the +2. An APP0 with length 16
            // parses 0 bytes, so 14 are skipped. A three-component SOF55 parses 15 bytes, so a
            // length of 17 leaves 0.
            var length = JpegLsDecoder.ReadUInt16(stream);
            var consumed = this.ReadMarkerSegment(marker, stream) + 2;
            var remaining = length - consumed;
            // A segment whose parser read more than its declared length is rejected rather than
            // seeking backwards.
            if (remaining < 0)
                throw new FrameworkException("Data length is too long for supplied data array.");
            stream.Seek(remaining, SeekOrigin.Current);
        }
    }
    public void ReadScanHeader(bool headerConsumed, SelneNo.StreamContainer stream)
    {
        if (!headerConsumed)
        {
            if (stream.ReadByte() != 0xff)
                throw new FrameworkException("ParseScanHeader expected to see beginning of a scan header.");
            if (stream.ReadByte() != 0xda)
                throw new FrameworkException("ParseScanHeader expected to see beginning of a scan header.");
        }
        // The scan header length is read and discarded; the fields are consumed one at a time
        // instead.
        JpegLsDecoder.ReadUInt16(stream);
        var componentCount = stream.ReadByte();
        if (componentCount != 1 && componentCount != this.frameInfo.ddxd())
            throw new FrameworkException("Scan must have one component per data chunk or one data chunk per component.");
        // Each component entry is two bytes, and both are skipped unchecked.
        for (var index = 0; index < componentCount; ++index)
        {
            stream.ReadByte();
            stream.ReadByte();
        }
        // In JPEG-LS the bytes after the component list are NEAR, the interleave mode, and a
        // point-transform byte that must be zero.
        this.frameInfo.ddxg(stream.ReadByte());
        this.frameInfo.ddxi((JpegLsInterleaveMode)stream.ReadByte());
        if (stream.ReadByte() != 0)
            throw new FrameworkException("Data length is too long for supplied data array.");
        // ddxc is filled only while it is still 0, as components times width times whole bytes per
        // sample. Width 100 with one plane of 12-bit samples gives 1 * 100 * ((12 + 7) / 8) = 200;
        // three interleaved 8-bit components give 300.
        if (this.frameInfo.ddxb() == 0)
        {
            var width = this.imageBounds.Width;
            // Interleave None counts one component per scan; any other mode counts ddxd() of them.
            componentCount = this.frameInfo.ddxh() == JpegLsInterleaveMode.None ? 1 : this.frameInfo.ddxd();
            this.frameInfo.ddxc(componentCount * width * ((this.frameInfo.ddwz() + 7) / 8));
        }
    }
    private static ege CreateCodec(ImageContext context, SelneNo.FileFormats.Jpeg.JpegLsPresetCodingParameters parameters, BitReaderBase reader)
    {
        var codec = new ege(jlx.cmgx(context), context, reader);
        codec.cmgy(parameters);
        return codec;
    }
    private static int ReadUInt16(SelneNo.StreamContainer stream)
    {
        // Big-endian: the bytes 0x01, 0x0A give 266.
        var high = stream.ReadByte() << 8;
        return high | stream.ReadByte();
    }
    private JpegMarkers ReadMarker(SelneNo.StreamContainer stream)
    {
        var value = stream.ReadByte();
        if (value != 0xff)
            throw new FrameworkException("Did not see marker where expected.");
        // Extra 0xFF bytes are fill before the marker code and are skipped.
        do
        {
            value = stream.ReadByte();
        } while (value == 0xff);
        // Codes outside JpegMarkers become NotAMarker, which ReadMarkerSegment rejects with an
        // exception.
        return System.Enum.IsDefined(typeof(JpegMarkers), (byte)value) ? (JpegMarkers)(byte)value : JpegMarkers.NotAMarker;
    }
    private int ReadMarkerSegment(JpegMarkers marker, SelneNo.StreamContainer stream)
    {
        switch (marker)
        {
            case JpegMarkers.Sof55: return this.ReadStartOfFrame(stream);
            case JpegMarkers.Lse: return this.ReadPresetParameters(stream);
            // APP segments report 0 bytes parsed, so SkipToScan seeks over their whole body.
            case JpegMarkers.App0: case JpegMarkers.App1: case JpegMarkers.App2: case JpegMarkers.App14: return 0;
        }
        throw new FrameworkException("Marker " + ((byte)marker).ToString() + " appeared in JPEG-LS stream where it is not supported. Does your encoding library support JPEG-LS?");
    }
    private int ReadPresetParameters(SelneNo.StreamContainer stream)
    {
        var type = stream.ReadByte();
        if (type != 1)
            throw new FrameworkException("Unknown LSE type: 0x" + type.ToString() + " in jpeg-ls stream.");
        this.frameInfo.ddxk(new SelneNo.FileFormats.Jpeg.JpegLsPresetCodingParameters());
        this.frameInfo.ddxj().MaximumSampleValue = JpegLsDecoder.ReadUInt16(stream);
        this.frameInfo.ddxj().Threshold1 = JpegLsDecoder.ReadUInt16(stream);
        this.frameInfo.ddxj().Threshold2 = JpegLsDecoder.ReadUInt16(stream);
        this.frameInfo.ddxj().Threshold3 = JpegLsDecoder.ReadUInt16(stream);
        this.frameInfo.ddxj().ResetValue = JpegLsDecoder.ReadUInt16(stream);
        // One type byte plus five 16-bit values makes 11 bytes.
        return 11;
    }
    private int ReadStartOfFrame(SelneNo.StreamContainer stream)
    {
        // SOF fields in the standard's order: sample precision, line count, samples per line, then
        // the component count.
        this.frameInfo.ddxa(stream.ReadByte());
        this.frameInfo.ddwy(JpegLsDecoder.ReadUInt16(stream));
        this.frameInfo.ddww(JpegLsDecoder.ReadUInt16(stream));
        this.frameInfo.ddxe(stream.ReadByte());
        this.frameInfo.ddxo(new byte[this.frameInfo.ddxd()]);
        this.frameInfo.ddxq(new byte[this.frameInfo.ddxd()]);
        for (var index = 0; index < this.frameInfo.ddxd(); ++index)
        {
            stream.ReadByte();
            var sampling = stream.ReadByte();
            stream.ReadByte();
            // The upper nibble goes to ddxn and the lower nibble to ddxp, so 0x21 gives 2 and 1.
            // The identifier and table bytes on either side are discarded.
            this.frameInfo.ddxn()[index] = (byte)(sampling >> 4 & 15);
            this.frameInfo.ddxp()[index] = (byte)(sampling & 15);
        }
        this.frameInfo.ddxz();
        // Six fixed bytes plus three per component, so three components give 15.
        return 6 + this.frameInfo.ddxd() * 3;
    }
}
