/*
 * Turns a BitmapImage into 24-bit pixel data for vectorization. SetTag blends each ARGB pixel onto
 * the background colour from the load options and runs the result through an optional
 * preprocessor. It then keeps the contour options and hands the bytes to InitializeFromBytes.
 * CreateExportSettings maps vectorization options onto a ColorClassifier wrapped in
 * ExportSettings.
 */
using System;
using System.Drawing;

using ZenviNor;
using ZenviNor.FileFormats.Bitmap;

internal sealed class BitmapVectorizer : PaletteImageBase
{
    /// <summary>
    /// Stays null unless the image's load options carry PaperToCadOptions.
    /// </summary>
    private ZenviNor.ContourOptions contourOptions;

    public override void SetTag(object imgArg)
    {
        var img = (BitmapImage)imgArg;
        // Without load options, a fresh LoadOptions supplies its default background colour.
        var bgcolor = img.LoadOptions == null ? new ZenviNor.LoadOptions().DataBackgroundColor : img.LoadOptions.DataBackgroundColor;
        var data = this.BlendWithBackground(img.Data, bgcolor);
        if (img.LoadOptions?.VectorizationOptions?.PaperToCadOptions?.Preprocessor != null)
        {
            // The preprocessor receives the already blended bytes, and its result replaces them.
            data = img.LoadOptions.VectorizationOptions.PaperToCadOptions.Preprocessor.Preprocess(data, this.GetWidth(), this.GetHeight());
        }

        if (img.LoadOptions?.VectorizationOptions?.PaperToCadOptions != null)
        {
            this.contourOptions = img.LoadOptions.VectorizationOptions.PaperToCadOptions.ContourOptions;
        }

        // The row stride is Width * 3 because BlendWithBackground emits three bytes per pixel.
        this.InitializeFromBytes(data, img.Width * 3, img.Height);
    }

    private static ExportSettings CreateExportSettings(VectorizationOptions opts)
    {
        var res = new ExportSettings();
        var mode = new ColorClassifier();

        // A missing options object falls back to default vectorization options.
        opts = opts ?? new VectorizationOptions();
        // A missing PaperToCadOptions is assigned onto opts itself, so a caller-supplied options
        // object comes back with one attached.
        if (opts.PaperToCadOptions == null)
        {
            opts.PaperToCadOptions = new ZenviNor.PaperToCadOptions();
        }

        mode.SetOpacity(opts.PaperToCadOptions.ColorsCluzterization);
        // The threshold fraction is multiplied by 360, so 0.5 becomes 180; the int cast truncates
        // any fraction.
        mode.SetThreshold((int)(360 * opts.ColorIntensitySegregationThreshold));
        switch (opts.PaperToCadOptions.VectorizationMethod)
        {
            case VectorizationMethod.ByThreshold:
                {
                    mode.ColorPredicate = mode.IsTransparent;
                    break;
                }

            case VectorizationMethod.ByBlackMaxValueThreshold:
                {
                    mode.ColorPredicate = mode.IsGrayscale;
                    break;
                }

            case VectorizationMethod.ByWhiteMinValueThreshold:
                {
                    mode.ColorPredicate = mode.IsLight;
                    break;
                }

            case VectorizationMethod.ByGrayMaxSaturationThreshold:
                {
                    mode.ColorPredicate = mode.IsOpaque;
                    break;
                }

            case VectorizationMethod.Auto:
                {
                    mode.ColorPredicate = null;
                    break;
                }

            default:
                {
                    // Any method value not listed above throws NotImplementedException.
                    throw new NotImplementedException(ResourceStrings2.GetString(-923314905));
                }
        }

        res.SetContext(mode);

        return res;
    }

    private byte[] BlendWithBackground(int[] argb, ZenviNor.Color bgcolor)
    {
        var data = new byte[argb.Length * 3];

        int i;
        var bgr = bgcolor.R;
        var bgg = bgcolor.G;
        var bgb = bgcolor.B;
        // Each output pixel is stored as blue, green, red.
        for (i = 0; i < argb.Length; i++)
        {
            var a = (byte)(argb[i] >> 24);
            var r = (byte)(argb[i] >> 16);
            var g = (byte)(argb[i] >> 8);
            var b = (byte)argb[i];
            // A fully transparent pixel takes the background colour as is. Otherwise the colour is
            // mixed by alpha: a = 51 gives A = 0.2, so red 200 over background red 100 gives about
            // 0.2*200 + 0.8*100 = 120, truncated by the byte cast rather than rounded.
            if (a != 0)
            {
                double A = a / 255.0;
                double Ai = 1 - A;
                data[i * 3] = (byte)(A * b + Ai * bgb);
                data[i * 3 + 1] = (byte)(A * g + Ai * bgg);
                data[i * 3 + 2] = (byte)(A * r + Ai * bgr);
            }
            else
            {
                data[i * 3] = bgb;
                data[i * 3 + 1] = bgg;
                data[i * 3 + 2] = bgr;
            }
        }

        return data;
    }
}
