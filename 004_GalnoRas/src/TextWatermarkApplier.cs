/*
 * Places text watermarks on presentation slides through Aspose.Slides, either once or repeated in
 * tiles. For tiling, Apply first builds a temporary auto-shape holding the styled text to measure
 * it, then removes it. It passes the measured width and height, with the slide size and rotation,
 * to WatermarkTiler, and each returned point drives one AddWatermarkShape call. ApplyShapeSettings
 * adds locking and a covering rectangle when the settings ask for it.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Presentation;
using GalnoRas.Watermark.Options.Presentation;
using GalnoRas.Watermark.Watermarks;
using Aspose.Slides;

internal sealed partial class TextWatermarkApplier : ShapeWatermarkBase, IWatermarkApplier2<TextWatermark, PresentationBaseSlide>, IWatermarkApplierBase
{
    public void ApplyTo(Watermark watermark, ContentPart part, SettingsCollection settings)
    {
        // These casts throw InvalidCastException if the watermark or part is of another type.
        Apply((TextWatermark)watermark, (PresentationBaseSlide)part, settings);
    }

    public void Apply(TextWatermark watermark, PresentationBaseSlide slide, SettingsCollection settings)
    {
        if (watermark.TileOptions != null)
        {
            IAutoShape autoShape = slide.GetBaseSlide().Shapes.AddAutoShape(ShapeType.Rectangle, 0f, 0f, 0f, 0f);
            // Drops every '\r' and turns each '\n' into '\r', so "a\r\nb" and "a\nb" both become
            // "a\rb".
            string text = watermark.Text.Replace("\r", string.Empty).Replace('\n', '\r');
            ITextFrame textFrame = autoShape.AddTextFrame(text);
            // Shape autofit with wrapping off is set before Width and Height are read below, and
            // those values become the tile size passed to the tiler.
            textFrame.TextFrameFormat.AutofitType = TextAutofitType.Shape;
            textFrame.TextFrameFormat.WrapText = NullableBool.False;
            using (IEnumerator<IParagraph> enumerator = textFrame.Paragraphs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IParagraph current = enumerator.Current;
                    current.ParagraphFormat.Alignment = watermark.TextAlignment;
                    FontData fontData = null;
                    using IEnumerator<IPortion> enumerator2 = current.Portions.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        IPortion current2 = enumerator2.Current;
                        // Each portion gets the same font family for Latin, East Asian and
                        // complex-script text, plus the watermark's font size.
                        FontData fontData2 = new FontData(watermark.Font.FamilyName);
                        fontData = fontData2;
                        current2.PortionFormat.ComplexScriptFont = fontData;
                        current2.PortionFormat.LatinFont = fontData;
                        current2.PortionFormat.EastAsianFont = fontData;
                        current2.PortionFormat.FontHeight = watermark.Font.Size;
                    }
                }
            }
            double num = autoShape.Width;
            double height = autoShape.Height;
            // The measuring shape is removed before tiling so that it does not remain on the
            // slide.
            slide.GetBaseSlide().Shapes.Remove(autoShape);
            foreach (Position2 item in WatermarkTiler.ComputeTilePoints(watermark.TileOptions, slide.GetSlideWidth(), slide.GetSlideHeight(), num, height, watermark.RotateAngle, false))
            {
                // The passed watermark is itself updated for each tile, so after the loop it holds
                // the last tile's X and Y and any rotation taken from a tile.
                watermark.X = item.GetX();
                watermark.Y = item.GetY();
                double? num2 = item.GetZ();
                if (num2.HasValue)
                {
                    TextWatermark textWatermark = watermark;
                    num2 = item.GetZ();
                    textWatermark.RotateAngle = num2.Value;
                }
                AddWatermarkShape(watermark, slide, settings);
            }
        }
        else
        {
            AddWatermarkShape(watermark, slide, settings);
        }
    }

    protected override void ApplyShapeSettings(IShape shape, PresentationShapeSettings settings)
    {
        PresentationShapeSettings presentationShapeSettings = settings;
        if (presentationShapeSettings == null || !presentationShapeSettings.IsLocked)
        {
            return;
        }
        // This cast throws if the shape's lock is not an IAutoShapeLock.
        IAutoShapeLock autoShapeLock = (IAutoShapeLock)shape.ShapeLock;
        autoShapeLock.TextLocked = true;
        autoShapeLock.SelectLocked = true;
        // The overlay extends 5 units past each edge: a shape at (100, 50) sized 200 by 40 gets a
        // rectangle at (95, 45) sized 210 by 50, with transparent solid fill, no outline, and
        // position, selection and size locked.
        IAutoShape autoShape2 = shape.Slide.Shapes.AddAutoShape(ShapeType.Rectangle, shape.X - 5f, shape.Y - 5f, shape.Width + 10f, shape.Height + 10f);
        autoShape2.FillFormat.FillType = FillType.Solid;
        autoShape2.FillFormat.SolidFillColor.Color = System.Drawing.Color.Transparent;
        autoShape2.LineFormat.FillFormat.FillType = FillType.NoFill;
        autoShape2.AutoShapeLock.PositionLocked = true;
        autoShape2.AutoShapeLock.SelectLocked = true;
        autoShape2.AutoShapeLock.SizeLocked = true;
    }

    private static string InterleaveZeroWidthSpaces(string text)
    {
        // Empty input returns early, because the length formula below would give -1.
        if (text.Length == 0)
        {
            return text;
        }
        // n characters with a zero-width space between each pair give 2n-1 characters: "abc"
        // becomes a, U+200B, b, U+200B, c.
        int num = text.Length * 2 - 1;
        char[] array = new char[num];
        for (int i = 0; i < text.Length; i++)
        {
            int num2 = i * 2;
            array[num2] = text[i];
            if (i < text.Length - 1)
            {
                array[num2 + 1] = '\u200b';
            }
        }
        return new string(array, 0, num);
    }

    private static void ApplyTextEffects(IPortion portion, PresentationTextEffects effects)
    {
        // Null effects leave the portion's line format as it is.
        if (effects != null)
        {
            ShapeWatermarkBase.ApplyLineFormat(portion.PortionFormat.LineFormat, effects.LineFormat);
        }
    }
}
