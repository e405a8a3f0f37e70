/*
 * Holds the settings a media query is evaluated against, as plain get and set pairs with no
 * validation. The constructor sets font defaults, a 96 dpi resolution and color off. CreateDefault
 * then adds a screen media type, a viewport sized from the primary screen or else 1024 by 768, a
 * matching device size, and an orientation derived from that size.
 */
using System;
using Aspose.Css.Common;
using Aspose.Css.Model.Type;

internal sealed class MediaQueryContext
{
    private MediaType mediaType;
    private System.Drawing.Size viewportSize;
    private System.Drawing.Size deviceSize;
    private Orientation orientation;
    private FontDefaults fontDefaults;
    private CssMeasure resolution;
    private TvScan tvScan;
    private bool colorEnabled;
    public MediaQueryContext()
    {
        fontDefaults = FontDefaults.CreateDefaults();
        resolution = new CssMeasure(96f, CssUnitType.Dpi);
        colorEnabled = false;
    }
    internal static MediaQueryContext CreateDefault()
    {
        MediaQueryContext context = new MediaQueryContext();
        context.SetMediaType(MediaType.Screen);
        try
        {
            // Reading the primary screen may fail. Only NotImplementedException and
            // SecurityException fall back to 1024 by 768; any other exception escapes
            // CreateDefault.
            context.SetViewportSize(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size);
        }
        catch (NotImplementedException)
        {
            context.SetViewportSize(new System.Drawing.Size(1024, 768));
        }
        catch (System.Security.SecurityException)
        {
            context.SetViewportSize(new System.Drawing.Size(1024, 768));
        }
        // Size is a struct, so the device size is a copy, and setting the viewport later doesn't
        // change it.
        context.SetDeviceSize(context.GetViewportSize());
        Orientation orientation;
        // Only a strictly taller viewport is portrait: 768 by 1024 is portrait, while 1024 by 768
        // and a square 800 by 800 are both landscape.
        if (context.GetViewportSize().Width < context.GetViewportSize().Height)
        {
            orientation = Orientation.Portrait;
        }
        else
        {
            orientation = Orientation.Landscape;
        }
        context.SetOrientation(orientation);
        return context;
    }
    public MediaType GetMediaType()
    {
        return mediaType;
    }
    public void SetMediaType(MediaType value)
    {
        mediaType = value;
    }
    public System.Drawing.Size GetViewportSize()
    {
        return viewportSize;
    }
    public void SetViewportSize(System.Drawing.Size value)
    {
        viewportSize = value;
    }
    public Orientation GetOrientation()
    {
        return orientation;
    }
    public void SetOrientation(Orientation value)
    {
        orientation = value;
    }
    public System.Drawing.Size GetDeviceSize()
    {
        return deviceSize;
    }
    public void SetDeviceSize(System.Drawing.Size value)
    {
        deviceSize = value;
    }
    /// <summary>
    /// Returns this context's own instance, so setting values on it changes this context's
    /// defaults.
    /// </summary>
    public FontDefaults GetFontDefaults()
    {
        return fontDefaults;
    }
    public CssMeasure GetResolution()
    {
        return resolution;
    }
    public void SetResolution(CssMeasure value)
    {
        resolution = value;
    }
    public TvScan GetTvScan()
    {
        return tvScan;
    }
    public void SetTvScan(TvScan value)
    {
        tvScan = value;
    }
    public bool GetColorEnabled()
    {
        return colorEnabled;
    }
    public void SetColorEnabled(bool value)
    {
        colorEnabled = value;
    }
    /// <summary>
    /// Only CreateDefaults can build one, because the constructor is private; each new instance
    /// starts at font size 8 with zero line spacing and zero margin.
    /// </summary>
    public sealed class FontDefaults
    {
        private int fontSize;
        private int marginSize;
        private int lineSpacing;
        private FontDefaults()
        {
            SetFontSize(8);
            SetLineSpacing(0);
            SetMarginSize(0);
        }
        internal static FontDefaults CreateDefaults()
        {
            return new FontDefaults();
        }
        public int GetFontSize()
        {
            return fontSize;
        }
        public void SetFontSize(int value)
        {
            fontSize = value;
        }
        public int GetLineSpacing()
        {
            return lineSpacing;
        }
        public void SetLineSpacing(int value)
        {
            lineSpacing = value;
        }
        public int GetMarginSize()
        {
            return marginSize;
        }
        public void SetMarginSize(int value)
        {
            marginSize = value;
        }
    }
}
