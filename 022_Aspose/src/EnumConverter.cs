/// <summary>
/// Converts gradient kinds and noise color models between their enum values and four-character
/// keys, plus a short numeric code for the color model. For the listed values the parse and format
/// sides are inverses: GdFl/ClNs for kind, and RGBC/HSBC/LbCl and 3/4/6 for color model. Each parse
/// method throws ArgumentException on an unlisted input.
/// </summary>
internal static class EnumConverter
{
    public static Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind ParseGradientKind(string name)
    {
        // A null name matches no case and falls through to the throw; the message then shows empty
        // quotes.
        switch (name)
        {
            case "GdFl":
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Solid;

            case "ClNs":
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Noise;
        }

        throw new System.ArgumentException("Gradient kind '" + name + "' is not supported.");
    }

    public static string FormatGradientKind(Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind kind)
    {
        switch (kind)
        {
            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Solid:
                return "GdFl";

            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Noise:
                return "ClNs";
        }

        // Unlike the other formatting method, an unlisted kind yields null instead of an
        // exception, so callers receive a null key.
        return null;
    }

    public static Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel ParseNoiseColorModel(string name)
    {
        switch (name)
        {
            case "RGBC":
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.RGB;

            case "HSBC":
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.HSB;

            case "LbCl":
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.LAB;
        }

        throw new System.ArgumentException("Color model '" + name + "' is not supported.");
    }

    public static string FormatNoiseColorModel(Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel model)
    {
        switch (model)
        {
            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.RGB:
                return "RGBC";

            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.HSB:
                return "HSBC";

            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.LAB:
                return "LbCl";
        }

        // Reached for any value other than the three listed, since an enum variable itself cannot
        // hold null.
        throw new System.ArgumentException("Null is not a valid value for color model.");
    }

    public static Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel NoiseColorModelFromCode(short value)
    {
        switch (value)
        {
            // The codes are not consecutive: 3 is RGB, 4 is HSB and 6 is LAB. The value 5 and
            // every other short throw.
            case 3:
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.RGB;

            case 4:
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.HSB;

            case 6:
                return Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.LAB;
        }

        throw new System.ArgumentException("Color model '" + value + "' is not supported.");
    }

    /// <summary>
    /// Inverse of NoiseColorModelFromCode, so a round trip through both methods returns the same
    /// model.
    /// </summary>
    public static short NoiseColorModelToCode(Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel value)
    {
        switch (value)
        {
            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.RGB:
                return 3;

            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.HSB:
                return 4;

            case Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseColorModel.LAB:
                return 6;
        }

        throw new System.ArgumentException("Null is not a valid value for color model.");
    }
}
