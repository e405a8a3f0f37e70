/*
 * Builds PDF drawing pieces for text watermarks. It fills a text state from the watermark font and
 * colors, splits multi-line text, and emits background-fill and form-placement operators. It also
 * measures one selected line and composes the placement matrix. MeasureTextWidth relies on
 * ApplyTextState, so a missing font raises the watermark FontNotFoundException, logged first when
 * content is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraneZo.Operators;
using DraneZo.Text;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Watermarks;

internal static partial class PdfWatermarkHelper
{
    public static void ApplyTextState(TextState textState, TextWatermark watermark, Content content)
    {
        string fontName = watermark.Font.FamilyName;
        if (!string.IsNullOrWhiteSpace(watermark.Font.FolderPath))
        {
            // Adds the folder source to the shared font repository on every call that has a folder
            // path, before the lookup, so fonts in that folder can be found.
            FontRepository.Sources.Add(new FolderFontSource(watermark.Font.FolderPath));
        }

        try
        {
            textState.Font = FontRepository.FindFont(fontName, true);
        }
        catch (DraneZo.FontNotFoundException)
        {
            var exception = new GalnoRas.Watermark.Exceptions.FontNotFoundException(fontName);
            if (content != null)
            {
                content.GetSettings2().LogError(exception, "Font {0} not found.", new object[] { fontName });
            }

            throw exception;
        }

        textState.FontStyle = watermark.Font.Style;
        textState.Underline = watermark.Font.Underline;
        textState.StrikeOut = watermark.Font.Strikeout;
        textState.FontSize = watermark.Font.Size;
        textState.ForegroundColor = ColorConverter.ToPdfColor(watermark.ForegroundColor, true);
        textState.BackgroundColor = ColorConverter.ToPdfColor(watermark.BackgroundColor, false);
    }

    public static string[] SplitLines(string text)
    {
        // Carriage returns are removed before splitting, so "a\r\nb" gives ["a", "b"]. Split
        // always returns at least one element, even for empty text.
        return text.Replace("\r", string.Empty).Split(new char[] { '\n' });
    }

    public static DraneZo.Operator[] BuildBackgroundOperators(Color color, DraneZo.Rectangle rectangle)
    {
        var operators = new List<DraneZo.Operator>();
        // An empty color emits no operators, so no background is painted.
        if (!color.Equals(Color.Empty))
        {
            operators.Add(new SetRGBColor(ColorConverter.ToPdfColor(color)));
            operators.Add(new Re(rectangle.LLX, rectangle.LLY, rectangle.Width, rectangle.Height));
            operators.Add(new EOFill());
        }

        return operators.ToArray();
    }

    public static void AppendFormXObject(DraneZo.XForm form, DraneZo.Matrix matrix, string name)
    {
        // Save and restore bracket the matrix, so the transform reaches only the drawn XObject.
        form.Contents.Add(new GSave());
        form.Contents.Add(new ConcatenateMatrix(matrix));
        form.Contents.Add(new Do(name));
        form.Contents.Add(new GRestore());
    }

    public static double MeasureTextWidth(TextWatermark watermark, PdfPage page)
    {
        var textState = new TextState();
        ApplyTextState(textState, watermark, page.GetContent3());

        string[] lines = SplitLines(watermark.Text);
        // The key selector is taken from the singleton once and cached in a static field for later
        // calls.
        Func<string, int> keySelector = SortKeyCache.KeySelector;
        if (keySelector == null)
        {
            keySelector = SortKeyCache.Instance.GetSortKey;
            SortKeyCache.KeySelector = keySelector;
        }

        // The line with the largest key is measured at the watermark font size. First cannot fail
        // because SplitLines returns at least one line.
        string longestLine = lines.OrderByDescending(keySelector).First();
        return textState.Font.MeasureString(longestLine, watermark.Font.Size);
    }

    internal static DraneZo.Matrix ComputeRotationMatrix(WatermarkBase2 watermark, double width, double height, PdfPage page)
    {
        DraneZo.Rectangle pageRectangle = page.GetPageRectangle();
        var translation = new DraneZo.Matrix(
            1d,
            0d,
            0d,
            1d,
            watermark.GetPosition().GetX() + pageRectangle.LLX,
            watermark.GetPosition().GetY() + pageRectangle.LLY);

        DraneZo.Matrix rotation = DraneZo.Matrix.Rotation(MathHelpers2.ToRadians(-watermark.GetRotateAngle()));
        // The center takes half the size's Y as its x and half its X as its y, matching the scale
        // below.
        var center = new DoublePoint2(watermark.GetSize().GetY() / 2d, watermark.GetSize().GetX() / 2d);

        var shift = new DraneZo.Matrix(1d, 0d, 0d, 1d, -center.GetX(), -center.GetY());
        // Shifting by minus the center, rotating, then shifting back turns about the center
        // instead of the origin.
        rotation = shift.Multiply(rotation);
        shift.E = -shift.E;
        shift.F = -shift.F;
        rotation = rotation.Multiply(shift);

        // Maps width to size Y and height to size X. For example, 200 over 100 and 50 over 25 give
        // a factor of 2 on both axes.
        var scale = new DraneZo.Matrix(watermark.GetSize().GetY() / width, 0d, 0d, watermark.GetSize().GetX() / height, 0d, 0d);
        return scale.Multiply(rotation.Multiply(translation));
    }

    [Serializable]
    private sealed partial class SortKeyCache
    {
        public static Func<string, int> KeySelector;

        public static readonly SortKeyCache Instance = new SortKeyCache();
    }
}
