/*
 * Holds a window's display configuration as plain get/set pairs: theme, window and minimum size,
 * orientation, insets, scaling, layout and an initialization flag. The constructor seeds only the
 * insets, the scaling and the flag. Create fills in the rest and derives the minimum size and the
 * orientation from the window size. An instance built with the constructor alone keeps default
 * values for those fields.
 */
using System.Drawing;

internal sealed class DisplaySettings
{
    private ColorKind theme;
    private System.Drawing.Size windowSize;
    private System.Drawing.Size minimumSize;
    private DisplayMode displayMode;
    private DisplaySettings.Insets insets;
    private SizedStyleKey scaling;
    private ConversionMode2 layout;
    /// <summary>
    /// Starts false and is changed only through SetInitialized.
    /// </summary>
    private bool initialized;

    public DisplaySettings()
    {
        insets = DisplaySettings.Insets.Create();
        // Scaling defaults to 96 in Dpi units.
        scaling = new SizedStyleKey(96f, CssUnit.Dpi);
        initialized = false;
    }

    internal static DisplaySettings Create()
    {
        DisplaySettings settings = new DisplaySettings();
        settings.SetTheme(ColorKind.Default);
        settings.SetWindowSize(new System.Drawing.Size(1024, 768));

        // Size is a struct, so this copies the value and later SetWindowSize calls leave the
        // minimum size unchanged; both fields start at 1024 by 768.
        settings.SetMinimumSize(settings.GetWindowSize());
        System.Drawing.Size size = settings.GetWindowSize();
        DisplayMode mode;
        // With 1024 by 768 the width wins, giving Landscape; a square size also counts as
        // Landscape.
        if (size.Width >= size.Height)
            mode = DisplayMode.Landscape;
        else
            mode = DisplayMode.Portrait;
        settings.SetDisplayMode(mode);
        return settings;
    }

    public ColorKind GetTheme()
    {
        return theme;
    }

    public void SetTheme(ColorKind value)
    {
        theme = value;
    }

    public System.Drawing.Size GetWindowSize()
    {
        return windowSize;
    }

    public void SetWindowSize(System.Drawing.Size value)
    {
        windowSize = value;
    }

    public DisplayMode GetDisplayMode()
    {
        return displayMode;
    }

    public void SetDisplayMode(DisplayMode value)
    {
        displayMode = value;
    }

    public System.Drawing.Size GetMinimumSize()
    {
        return minimumSize;
    }

    public void SetMinimumSize(System.Drawing.Size value)
    {
        minimumSize = value;
    }

    public DisplaySettings.Insets GetInsets()
    {
        return insets;
    }

    public SizedStyleKey GetScaling()
    {
        return scaling;
    }

    public void SetScaling(SizedStyleKey value)
    {
        scaling = value;
    }

    public ConversionMode2 GetLayout()
    {
        return layout;
    }

    public void SetLayout(ConversionMode2 value)
    {
        layout = value;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    public void SetInitialized(bool value)
    {
        initialized = value;
    }

    /// <summary>
    /// Keeps only top, bottom and left margins. The private constructor forces creation through
    /// Create, which yields top 8 and the other two 0.
    /// </summary>
    public sealed class Insets
    {
        private int top;
        private int bottom;
        private int left;

        private Insets()
        {
            SetTop(8);
            SetLeft(0);
            SetBottom(0);
        }

        internal static DisplaySettings.Insets Create()
        {
            return new DisplaySettings.Insets();
        }

        public int GetTop()
        {
            return top;
        }

        public void SetTop(int value)
        {
            top = value;
        }

        public int GetLeft()
        {
            return left;
        }

        public void SetLeft(int value)
        {
            left = value;
        }

        public int GetBottom()
        {
            return bottom;
        }

        public void SetBottom(int value)
        {
            bottom = value;
        }
    }
}
