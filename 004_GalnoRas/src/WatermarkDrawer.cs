/*
 * Draws the evaluation notice onto an image. With defaultLayout false, TextFitter picks a font
 * that fits the image size and the margin is set to 30. InvokeDrawer turns the text and font name
 * into UTF-8 bytes, transforms them, and packs them with the layout values into one argument
 * array.
 */
using System.Text;
using ZenviNor;

internal static class WatermarkDrawer
{
    private static readonly byte[] defaultFontName;
    private static readonly object drawHandler;

    public static void DrawWatermark(Image image, bool defaultLayout)
    {
        string notice = ProductInfo4.GetInstance3().GetEvaluationNotice();
        TextFitter.FontFit fit = TextFitter.FontFit.Default;
        if (!defaultLayout)
        {
            fit = TextFitter.FindFittingFont(notice, image.Width, image.Height);
            fit = fit.Margin(30);
        }
        InvokeDrawer(image, defaultLayout, notice, fit.FontSize(), fit.Margin(), fit.Spacing(), "Arial", 1, 1);
    }

    private static void InvokeDrawer(object target, bool defaultLayout, string text, float fontSize, int margin, int spacing, string fontName, int horizontalCount, int verticalCount)
    {
        byte[] textBytes = Encoding.UTF8.GetBytes(text);
        for (int i = 0; i < textBytes.Length; i++)
        {
            // Each byte is XORed with the constant and cast back, so only the constant's low eight
            // bits take effect; the font name gets the same treatment.
            textBytes[i] = (byte)(textBytes[i] ^ 49091);
        }

        byte[] fontBytes;
        if (fontName == null)
        {
            fontBytes = defaultFontName;
        }
        else
        {
            fontBytes = Encoding.UTF8.GetBytes(fontName);
            for (int i = 0; i < fontBytes.Length; i++)
            {
                fontBytes[i] = (byte)(fontBytes[i] ^ 49091);
            }
        }

        object[] arguments = new object[] { target, defaultLayout, textBytes, fontSize, margin, spacing, fontBytes, horizontalCount, verticalCount };
        drawHandler.Equals(arguments);
    }
}
