/*
 * Runs OCR on an image stream through the Aspose.OCR engine and returns either all the recognized
 * text or a list of PageTextArea items, one per detected line or per requested rectangle. Each
 * public method first passes the image through ClipImage, which returns a new MemoryStream holding
 * either a copy of the input or a PNG crop to the options rectangle, and disposes that stream when
 * done. Each call creates its own AsposeOcr engine, so recognition state is not carried from one
 * call to the next. When options are null, recognition uses English, skips spell checking and
 * reads the whole image.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;
using Rectangle = GalnoRas.Parser.Data.Rectangle;

internal sealed class AsposeOcrConnector : OcrConnectorBase
{
    /// <summary>
    /// Shared instance used by callers; this class declares no other fields.
    /// </summary>
    public static readonly AsposeOcrConnector Instance = new AsposeOcrConnector();

    public override bool IsTextSupported
    {
        get { return true; }
    }

    public override bool IsTextAreasSupported
    {
        get { return true; }
    }

    public override string RecognizeText(Stream imageStream, OcrOptions ocrOptions)
    {
        // Spell checking is on only when options are given and ask for it, so null options give
        // the raw recognition text.
        var spellChecker = ocrOptions != null && ocrOptions.UseSpellChecker;

        using (var clippedStream = ClipImage(imageStream, ocrOptions == null ? null : ocrOptions.Rectangle))
        {
            var ocr = new global::Aspose.OCR.AsposeOcr();
            Singleton<SeedSource>.GetInstance().CompareEncoded<global::Aspose.OCR.AsposeOcr>(ocr, true, string.Empty);

            var input = new global::Aspose.OCR.OcrInput(global::Aspose.OCR.InputType.SingleImage);
            input.Add(clippedStream);

            var settings = new global::Aspose.OCR.RecognitionSettings();
            settings.Language = ocrOptions == null ? Language.Eng : ocrOptions.Language;
            settings.DetectAreasMode = global::Aspose.OCR.DetectAreasMode.PHOTO;
            var output = ocr.Recognize(input, settings);

            var text = new System.Text.StringBuilder();
            // Each result item adds one line, so the text ends with a newline, and an empty result
            // returns an empty string.
            foreach (var item in output)
                text.AppendLine(spellChecker ? item.GetSpellCheckCorrectedText() : item.RecognitionText);

            return text.ToString();
        }
    }

    public override IList<PageTextArea> RecognizeTextAreas(Stream imageStream, Page page, OcrOptions ocrOptions)
    {
        var ocr = new global::Aspose.OCR.AsposeOcr();
        Singleton<SeedSource>.GetInstance().CompareEncoded<global::Aspose.OCR.AsposeOcr>(ocr, true, string.Empty);

        var input = new global::Aspose.OCR.OcrInput(global::Aspose.OCR.InputType.SingleImage);
        using (var stream = ClipImage(imageStream, ocrOptions == null ? null : ocrOptions.Rectangle))
        {
            input.Add(stream);

            // The first pass only finds line rectangles; exactly one result is expected because
            // the input holds a single image.
            var output = ocr.DetectRectangles(input, global::Aspose.OCR.AreasType.LINES, true);
            if (output.Count != 1)
                throw new InvalidOperationException("OCR output is not initialized.");

            var items = new List<PageTextArea>();

            var settings = new global::Aspose.OCR.RecognitionSettings();
            settings.Language = ocrOptions == null ? Language.Eng : ocrOptions.Language;
            settings.RecognizeSingleLine = true;
            settings.DetectAreasMode = global::Aspose.OCR.DetectAreasMode.PHOTO;
            // The second pass reads only the detected line areas, and each one is read as a single
            // line of text.
            settings.RecognitionAreas.AddRange(output[0].Rectangles);

            var result = ocr.Recognize(input, settings);
            // No recognition result gives an empty list rather than an error.
            if (result.Count == 0)
                return items;
            if (result.Count != 1)
                throw new InvalidOperationException("OCR output is not initialized.");

            var lines = result[0].RecognitionLinesResult;
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];

                var area = line.Line;
                // The engine's line bounds are copied edge by edge (left, top, right, bottom) into
                // the parser's own Rectangle type.
                var yPos = new Rectangle(area.Left, area.Top, area.Right, area.Bottom);

                // Surrounding whitespace is trimmed from each line's text before it is stored.
                items.Add(new PageTextArea(line.TextInLine.Trim(), page, yPos));
            }

            return items;
        }
    }

    public override IList<PageTextArea> RecognizeTextAreas(Stream imageStream, IEnumerable<Rectangle> textAreas, string allowedSymbols, Page page, OcrOptions ocrOptions)
    {
        var ocr = new global::Aspose.OCR.AsposeOcr();
        Singleton<SeedSource>.GetInstance().CompareEncoded<global::Aspose.OCR.AsposeOcr>(ocr, true, string.Empty);

        using (var clippedStream = ClipImage(imageStream, ocrOptions == null ? null : ocrOptions.Rectangle))
        {
            var input = new global::Aspose.OCR.OcrInput(global::Aspose.OCR.InputType.SingleImage);
            input.Add(clippedStream);

            var items = new List<PageTextArea>();

            var settings = new global::Aspose.OCR.RecognitionSettings();
            settings.Language = ocrOptions == null ? Language.Eng : ocrOptions.Language;
            settings.RecognizeSingleLine = true;
            settings.DetectAreasMode = global::Aspose.OCR.DetectAreasMode.PHOTO;
            // A null value leaves the engine's symbol setting at its default.
            if (allowedSymbols != null)
                settings.AllowedSymbols = allowedSymbols;

            // The same input and settings are reused: the area list is cleared and refilled so
            // that each Recognize call reads only the current rectangle. For example, Left 10.4,
            // Top 20.6, width 100 and height 30 become 10, 21, 100 and 30, because Convert.ToInt32
            // rounds.
            foreach (var item in textAreas)
            {
                settings.RecognitionAreas.Clear();
                settings.RecognitionAreas.Add(
                    new global::Aspose.Drawing.Rectangle(
                        Convert.ToInt32(item.Left),
                        Convert.ToInt32(item.Top),
                        Convert.ToInt32(item.Size.Width),
                        Convert.ToInt32(item.Size.Height)
                    )
                );
                var result = ocr.Recognize(input, settings);
                // An empty result stops the loop and returns only the areas gathered so far, so
                // later rectangles get no entry.
                if (result.Count == 0)
                    return items;
                if (result.Count != 1)
                    throw new InvalidOperationException("OCR output is not initialized.");

                // Text is kept only when the first area the engine reports matches the requested
                // rectangle; otherwise the rectangle is still listed, with empty text.
                if (settings.RecognitionAreas.Contains(result[0].RecognitionAreasRectangles[0]))
                    items.Add(new PageTextArea(result[0].RecognitionText.Trim(), page, item));
                else
                    items.Add(new PageTextArea(string.Empty, page, item));
            }

            return items;
        }
    }

    /// <summary>
    /// Returns a new stream at position 0, which the caller must dispose.
    /// </summary>
    private MemoryStream ClipImage(Stream imageStream, Rectangle rectange)
    {
        // Without a rectangle, the input is copied from its current position and is not rewound
        // first.
        if (rectange == null)
        {
            var memoryStream = new MemoryStream();
            imageStream.CopyTo(memoryStream);
            memoryStream.Position = 0;
            return memoryStream;
        }

        // Cropping rewinds the input first, so the stream must support seeking.
        imageStream.Position = 0;
        using (var original = Image.FromStream(imageStream))
        {
            var cropX = Convert.ToInt32(rectange.Position.X);
            var cropY = Convert.ToInt32(rectange.Position.Y);
            var cropWidth = Convert.ToInt32(rectange.Size.Width);
            var cropHeight = Convert.ToInt32(rectange.Size.Height);
            // Only the right and bottom edges are checked against the image size; for example, a
            // rectangle whose Right is 650 on a 600-pixel-wide image throws.
            if (rectange.Right > original.Width || rectange.Bottom > original.Height)
                throw new InvalidOperationException("OCR input image is out of bounds for a cropped image.");

            using (var image = new Bitmap(cropWidth, cropHeight))
            {
                using (var graphics = Graphics.FromImage(image))
                {
                    // The source area at (cropX, cropY) is drawn at the origin of a bitmap of the
                    // crop size, pixel for pixel.
                    graphics.DrawImage(original, new global::Aspose.Drawing.Rectangle(0, 0, cropWidth, cropHeight), new global::Aspose.Drawing.Rectangle(cropX, cropY, cropWidth, cropHeight), GraphicsUnit.Pixel);
                }

                var output = new MemoryStream();
                // The crop is saved as PNG whatever the source format, then rewound so the OCR
                // input reads it from the start.
                image.Save(output, ImageFormat.Png);

                output.Position = 0;
                return output;
            }
        }
    }
}
