/*
 * Turns barcode argument strings into generator settings: twips become pixels, and strings become
 * a rotation, a QR error level, a symbology, a color or a fraction. Most parsers return the
 * caller's default when input is unrecognized or fails to parse. ParseEncodeType returns
 * EncodeTypes.None instead. ApplySupplement uses a tag to split the code text into main text and a
 * supplement, or to add a border to a BarcodeGenerator. CreateErrorBitmap and ToPngStream turn an
 * exception message into an image and a bitmap into a rewound PNG stream.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.BarCode.Generation;

[DebuggerNonUserCode]
internal sealed class BarcodeArgumentParser
{
    public static double ParseTwipsToPixels(string value, double defaultValue)
    {
        // Screen resolution of 96 dpi is assumed, so "1440" (one inch) gives 96 pixels and "720"
        // gives 48.
        return ParseTwipsToPixelsOrDefault(value, 96, defaultValue);
    }

    public static double ParseTwipsToPixelsOrDefault(string value, double dpi, double defaultValue)
    {

        // int.Parse throws on null, on non-integer text such as "12.5" and on overflow; every such
        // case returns defaultValue.
        try
        {
            const double inch = 1440;
            //Formula (X/1440)*DPI - because X in twentieths of a point
            return int.Parse(value) / inch * dpi;
        }
        catch
        {
            return defaultValue;
        }
    }

    public static float ParseRotation(string angle, float defaultValue)
    {
        // Matching is exact, case-sensitive string equality. ParseQRErrorLevel uses the same four
        // lookup keys in the same order, so one argument maps to 0/270/180/90 here and to L/M/Q/H
        // there.
        if (angle == StringTable.Lookup(678440062))
        {
            return 0;
        }

        if (angle == StringTable.Lookup(678445536))
        {
            return 270;
        }

        if (angle == StringTable.Lookup(678698328))
        {
            return 180;
        }

        if (angle == StringTable.Lookup(678698320))
        {
            return 90;
        }

        return defaultValue;
    }

    public static QRErrorLevel ParseQRErrorLevel(string level, QRErrorLevel defaultErrorCorrectionLevel)
    {
        if (level == StringTable.Lookup(678440062))
        {
            return QRErrorLevel.LevelL;
        }

        if (level == StringTable.Lookup(678445536))
        {
            return QRErrorLevel.LevelM;
        }

        if (level == StringTable.Lookup(678698328))
        {
            return QRErrorLevel.LevelQ;
        }

        if (level == StringTable.Lookup(678698320))
        {
            return QRErrorLevel.LevelH;
        }

        return defaultErrorCorrectionLevel;
    }

    /// <summary>
    /// Three symbologies accept either of two lookup strings. Anything unmatched yields
    /// EncodeTypes.None, not a caller default. The ITF14 key is also the tag that makes
    /// ApplySupplement draw a border.
    /// </summary>
    public static SymbologyEncodeType ParseEncodeType(string barcodeType)
    {
        if (barcodeType == StringTable.Lookup(678698152))
        {
            return EncodeTypes.QR;
        }

        if (barcodeType == StringTable.Lookup(678698151))
        {
            return EncodeTypes.Code128;
        }

        if (barcodeType == StringTable.Lookup(678698161))
        {
            return EncodeTypes.Code39Standard;
        }

        if (barcodeType == StringTable.Lookup(678698124))
        {
            return EncodeTypes.RM4SCC;
        }

        if (barcodeType == StringTable.Lookup(678698143) || barcodeType == StringTable.Lookup(678698132))
        {
            return EncodeTypes.EAN8;
        }

        if (barcodeType == StringTable.Lookup(678698176) || barcodeType == StringTable.Lookup(678698204))
        {
            return EncodeTypes.EAN13;
        }

        if (barcodeType == StringTable.Lookup(678698209))
        {
            return EncodeTypes.UPCA;
        }

        if (barcodeType == StringTable.Lookup(678698238))
        {
            return EncodeTypes.UPCE;
        }

        if (barcodeType == StringTable.Lookup(678698187) || barcodeType == StringTable.Lookup(678698024))
        {
            return EncodeTypes.ITF14;
        }

        if (barcodeType == StringTable.Lookup(678698020))
        {
            return EncodeTypes.Codabar;
        }

        return EncodeTypes.None;
    }

    public static Color ParseHexColor(string value, Color defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        try
        {
            // The value is read as hexadecimal. Non-hex text throws FormatException and more than
            // eight digits throws OverflowException, and both fall back to defaultValue.
            int argb = Convert.ToInt32(value, 16);
            // The lowest byte becomes red, the next green and the third blue, and alpha is always
            // 255. So "FF0000" gives blue and "0000FF" gives red, and any fourth byte is ignored.
            return Color.FromArgb(argb & 255, (argb >> 8) & 255, (argb >> 16) & 255);
        }
        catch
        {
            return defaultValue;
        }
    }

    public static double ParsePercentOrDefault(string value, double defaultValue)
    {
        try
        {
            // "50" gives 0.5 and "150" gives 1.5; the result is not clamped.
            return int.Parse(value) / 100d;
        }
        catch
        {
            return defaultValue;
        }
    }

    public static void ApplySupplement(BarcodeGenerator generator, string tagData, string tagText)
    {
        // A tag matching none of the three keys leaves the generator unchanged.
        if (tagData == StringTable.Lookup(678698034))
        {
            // The last two characters become the supplement: "12345678901234" gives code text
            // "123456789012" and supplement "34". Text shorter than two characters makes Substring
            // throw, and nothing here catches it.
            generator.CodeText = tagText.Substring(0, tagText.Length - 2);
            generator.Parameters.Barcode.Supplement.SupplementData = tagText.Substring(tagText.Length - 2, 2);
        }
        else if (tagData == StringTable.Lookup(678697999))
        {
            // Same split with a five-character supplement, so the text needs at least five
            // characters.
            generator.CodeText = tagText.Substring(0, tagText.Length - 5);
            generator.Parameters.Barcode.Supplement.SupplementData = tagText.Substring(tagText.Length - 5, 5);
        }
        else if (tagData == StringTable.Lookup(678698187))
        {
            generator.Parameters.Border.Visible = true;
            generator.Parameters.Border.Color = generator.Parameters.Barcode.BarColor;
            generator.Parameters.Border.DashStyle = BorderDashStyle.Solid;
            // The border is five modules wide, so an XDimension of 2 pixels gives a 10-pixel
            // border in the bar color.
            generator.Parameters.Border.Width.Pixels = generator.Parameters.Barcode.XDimension.Pixels * 5;
        }
    }


    public static Bitmap CreateErrorBitmap(Exception exception)
    {
        // The bitmap is a fixed 100 by 100 pixels, and the message wraps inside that rectangle and
        // is clipped there. The caller owns the returned bitmap and must dispose it.
        Bitmap image = new Bitmap(100, 100);
        using (var g = Graphics.FromImage(image))
        {
            using (var font = new Font(StringTable.Lookup(678697988), 8.0F, FontStyle.Regular))
            {
                g.DrawString(exception.Message, font, Brushes.Red, new Rectangle(0, 0, image.Width, image.Height));
            }
        }
        return image;
    }


    public static MemoryStream ToPngStream(Bitmap imageStream)
    {
        // The stream is returned to the caller and the bitmap is left open; both remain the
        // caller's to dispose.
        MemoryStream stream = new MemoryStream();
        imageStream.Save(stream, ImageFormat.Png);
        // Rewinding lets the caller read the PNG from its first byte.
        stream.Position = 0;
        return stream;
    }
}
