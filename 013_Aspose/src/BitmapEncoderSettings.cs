/// <summary>
/// Holds bitmap encoding options: bits per pixel, pixel format and color profile, defaulting to 32
/// bits with bitfields and a 96 by 96 resolution. The copy constructor takes every option from
/// another instance. JsiFd derives per-channel bit depths and a color space from the bit count,
/// then combines them with the base class's frame in a new BitmapFrame.
/// </summary>
internal sealed class BitmapEncoderSettings : ImageEncoder
{
    private int bitsPerPixel;
    private PixelFormat pixelFormat;
    private ColorProfile colorProfile;

    public BitmapEncoderSettings()
    {
        this.bitsPerPixel = 32;
        this.pixelFormat = PixelFormat.Bitfields;
        JsiFd(new Resolution(96.0, 96.0));
    }

    public BitmapEncoderSettings(BitmapEncoderSettings other) : base(other)
    {
        this.bitsPerPixel = other.GetBitsPerPixel();
        this.pixelFormat = PixelFormat.Bitfields;
        this.SetPixelFormat(other.GetPixelFormat());
        this.SetColorProfile(other.GetColorProfile());
    }

    public int GetBitsPerPixel() => this.bitsPerPixel;
    public void SetBitsPerPixel(int v) => this.bitsPerPixel = v;

    public PixelFormat GetPixelFormat() => this.pixelFormat;
    public void SetPixelFormat(PixelFormat v) => this.pixelFormat = v;
    internal ColorProfile GetColorProfile() => this.colorProfile;
    internal void SetColorProfile(ColorProfile v) => this.colorProfile = v;

    internal override BitmapFrame JsiFd()
    {
        // Rounds up to whole bytes: 32 bits gives 4 channels, 24 gives 3, 12 gives 2.
        var spp = (this.GetBitsPerPixel() + 7)/8;
        var bitsPerChannel = new int[spp];
        for (var i = 0; i < spp; i++)
        {
            // Channel bits are split evenly by integer division, so 12 bits gives two 6-bit
            // channels.
            bitsPerChannel[i] = this.GetBitsPerPixel()/spp;
        }

        var colorType = ColorSpace.Bgr;
        // Only 1 to 3 bits per pixel count as grayscale; 4 or more stay Bgr.
        if (this.GetBitsPerPixel() < 4)
        {
    		colorType = ColorSpace.Grayscale;
        }

        var temp = new BitmapFrame();
        temp.d(new FrameData(bitsPerChannel, colorType, null, false));
        temp.d(base.JsiFd());
        return temp;
    }
}
