/*
 * Holds the settings used together for a render: palette, quantizer, encoder, filter, pixel depth,
 * channel count and export settings.
 */
using System;

internal class RenderOptions6
{
    private global::ZenviNor.IColorPalette colorPalette;

    private ColorConverter3 quantizer;

    private IByteCopier encoder;

    private IBlockTransformer filter;

    private int pixelDepth;

    private int channelCount;

    /// <summary>
    /// Starts as null, so GetExportSettings returns null until a value is set, even though the
    /// setter refuses null.
    /// </summary>
    private ColorValue exportSettings;

    public ColorValue GetExportSettings()
    {
        ColorValue result = this.exportSettings;
        return result;
    }

    public void SetExportSettings(ColorValue value)
    {
        // Only the export settings are checked for null. The other setters store any value as
        // given, including null, and the two integers without a range check.
        if (value == null) throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744882));

        this.exportSettings = value;
    }

    public global::ZenviNor.IColorPalette GetColorPalette()
    {
        global::ZenviNor.IColorPalette result = this.colorPalette;
        return result;
    }

    public void SetColorPalette(global::ZenviNor.IColorPalette value)
    {
        this.colorPalette = value;
    }

    public ColorConverter3 GetQuantizer()
    {
        ColorConverter3 result = this.quantizer;
        return result;
    }

    public void SetQuantizer(ColorConverter3 value)
    {
        this.quantizer = value;
    }

    public IByteCopier GetEncoder()
    {
        IByteCopier result = this.encoder;
        return result;
    }

    public void SetEncoder(IByteCopier value)
    {
        this.encoder = value;
    }

    public IBlockTransformer GetFilter()
    {
        IBlockTransformer result = this.filter;
        return result;
    }

    public void SetFilter(IBlockTransformer value)
    {
        this.filter = value;
    }

    public int GetPixelDepth()
    {
        int result = this.pixelDepth;
        return result;
    }

    public void SetPixelDepth(int value)
    {
        this.pixelDepth = value;
    }

    public int GetChannelCount()
    {
        int result = this.channelCount;
        return result;
    }

    public void SetChannelCount(int value)
    {
        this.channelCount = value;
    }
}
