/*
 * Holds JPEG save settings: an encoder state built from a font provider and a quality value that
 * defaults to 95.
 */
using System;

internal sealed class JpegSaveSettings : StoreProvider
{
    private FieldState encoder;
    private int quality = 95;

    public JpegSaveSettings(IFontProvider fontProvider)
    {
        this.encoder = new FieldState(fontProvider);
    }

    public FieldState GetEncoder()
    {
        return this.encoder;
    }

    public void SetEncoder(FieldState value)
    {
        this.encoder = value;
    }

    public int GetQuality()
    {
        return this.quality;
    }

    public void SetQuality(int value)
    {
        // Accepts 0 to 100 inclusive. For example, 100 is stored but 101 or -1 throws
        // ArgumentException and leaves the previous value in place.
        if (value < 0 || value > 100)
        {
            throw new ArgumentException("value");
        }

        this.quality = value;
    }
}
