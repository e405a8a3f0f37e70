/*
 * Holds export settings for a graphic on top of what GraphicBase carries: scale and its derived
 * divisor, color mode, bit depth, a memory limit, thread count, encoder options, image and
 * thumbnail objects, header and footer bytes, metadata, unit, layout and pattern. SetScale
 * validates the scale and keeps the divisor in step with it through ComputeDivisor. The copy
 * constructor rebuilds an instance from another, partly field by field and partly through the
 * GraphicBase copy constructor.
 */
using System;

[eqa(fhc.Enabled)]
internal class ExportOptions : GraphicBase, IExportable, IResourceProvider, ISerializable, IDocumentElement, IConfigurable {
    private int scaleDivisor;
    private int scale;
    private alb encoderOptions;
    private gbp image;
    private gbp thumbnail;
    private cq colorMode;
    private string fileName;
    private brm filter;
    private byte bitDepth;
    private int memoryLimit;
    private int threadCount;
    private ect profile;
    private po region;
    private byte[] header;
    private byte[] footer;
    private cwe metadata;
    private bool isEnabled;
    private bpp unit;
    private fny layoutValue;
    private gdh pattern;

    [axh]
    public ExportOptions() : base() {
        this.colorMode = cq.Normal;
        this.bitDepth = 8;
        this.memoryLimit = 104857600;
        this.isEnabled = true;
        this.unit = bpp.Inch;
        // Goes through SetScale so the divisor is set as well: 75 gives 200 - 150 = 50.
        this.SetScale(75);
    }

    public ExportOptions(ExportOptions other) : base(other) {
        this.colorMode = cq.Normal;
        this.bitDepth = 8;
        this.memoryLimit = 104857600;
        this.isEnabled = true;
        this.unit = bpp.Inch;

        // Scale and divisor are copied directly instead of through SetScale, so the pair is
        // exactly as consistent as it was in other. Memory limit, thread count, profile, region,
        // header, footer, metadata, enablement and unit are not taken from other and keep the
        // defaults set above. Image and thumbnail refer to the same objects as in other.
        this.scale = other.scale;
        this.scaleDivisor = other.scaleDivisor;
        this.encoderOptions = other.encoderOptions;
        this.image = other.image;
        this.thumbnail = other.thumbnail;
        this.colorMode = other.colorMode;
        this.fileName = other.fileName;
        this.Layout = other.Layout;
        this.filter = other.filter;
        this.bitDepth = other.bitDepth;
        this.Pattern = other.Pattern;
        // The base copy constructor leaves this instance without a source, so SetSource only runs
        // its preparation step on other's source.
        this.SetSource(other.GetSource());
        this.Outline = other.Outline;
    }

    public int GetMemoryLimit() {
        return this.memoryLimit;
    }

    public void SetMemoryLimit(int value) {
        // Zero or negative values are ignored, and the previous limit stays in place.
        this.memoryLimit = (value > 0) ? value : this.memoryLimit;
    }

    public brm GetFilter() {
        return this.filter;
    }

    public void SetFilter(brm value) {
        this.filter = value;
    }

    public string GetFileName() {
        return this.fileName;
    }

    public void SetFileName(string value) {
        this.fileName = value;
    }

    [div]
    public fny Layout {
        get { return this.layoutValue; }
        set { this.layoutValue = value; }
    }

    aqj IResourceProvider.lgc() {
        return this.Layout;
    }

    void IResourceProvider.lgc(aqj value) {
        this.Layout = fny.aclx(value);
    }

    public alb GetEncoderOptions() {
        return this.encoderOptions;
    }

    public void SetEncoderOptions(alb value) {
        this.encoderOptions = value;
    }

    public cq GetColorMode() {
        return this.colorMode;
    }

    public void SetColorMode(cq value) {
        this.colorMode = value;
    }

    public byte GetBitDepth() {
        return this.bitDepth;
    }

    public void SetBitDepth(byte value) {
        this.bitDepth = value;
    }

    public int GetScale() {
        return this.scale;
    }

    public void SetScale(int value) {
        // Accepts 1 to 100 inclusive. Outside that range the call throws, and neither scale nor
        // divisor changes.
        if (value > 100 || value < 1) {
            throw new ArgumentOutOfRangeException(box.ptz(2079532956));
        }

        this.scale = value;
        this.scaleDivisor = ComputeDivisor(value);
    }

    public int GetScaleDivisor() {
        return this.scaleDivisor;
    }

    [div]
    public gdh Pattern {
        get { return this.pattern; }
        set { this.pattern = value; }
    }

    public gbp GetImage() {
        return this.image;
    }

    public void SetImage(gbp value) {
        this.image = value;
    }

    public gbp GetThumbnail() {
        return this.thumbnail;
    }

    public void SetThumbnail(gbp value) {
        this.thumbnail = value;
    }

    public int GetThreadCount() {
        return this.threadCount;
    }

    public void SetThreadCount(int value) {
        this.threadCount = value;
    }

    public ect GetProfile() {
        return this.profile;
    }

    public void SetProfile(ect value) {
        this.profile = value;
    }

    public po GetRegion() {
        return this.region;
    }

    public void SetRegion(po value) {
        this.region = value;
    }

    public byte[] GetHeader() {
        return this.header;
    }

    public void SetHeader(byte[] value) {
        this.header = value;
    }

    public byte[] GetFooter() {
        return this.footer;
    }

    public void SetFooter(byte[] value) {
        this.footer = value;
    }

    public cwe GetMetadata() {
        return this.metadata;
    }

    public void SetMetadata(cwe value) {
        this.metadata = value;
    }

    public bool GetEnabled() {
        return this.isEnabled;
    }

    public void SetEnabled(bool value) {
        this.isEnabled = value;
    }

    public bpp GetUnit() {
        return this.unit;
    }

    public void SetUnit(bpp value) {
        this.unit = value;
    }

    /// <summary>
    /// Clamps value to 1..100 and maps it to a divisor that falls as value rises. From 50 up the
    /// divisor is 200 - 2 * value (50 gives 100, 75 gives 50, 100 gives 0). Below 50 it is the
    /// integer quotient 5000 / value (1 gives 5000, 10 gives 500, 49 gives 102). Both formulas give
    /// 100 at 50, so the map has no jump there.
    /// </summary>
    internal static int ComputeDivisor(int value) {
        if (value <= 0) {
            value = 1;
        }

        if (value > 100) {
            value = 100;
        }

        if (value >= 50) {
            return 200 - value * 2;
        }

        return 5000 / value;
    }
}
