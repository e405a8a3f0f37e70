/*
 * Redacts text in images by running OCR and drawing filled boxes over regex matches. RedactImages
 * picks the path from the document type: a document that is itself an IRedactor is handled as one
 * image, and an IImageFormatProvider has each image handled in turn. RecognizeAndRedact recognizes
 * the text and checks every match against the trial limiter and the document's acceptance check.
 * It maps each accepted match's character offset to a pixel rectangle through LocateMatch,
 * LocateInLine and LocateInFragment, which estimate positions inside a fragment using the weighted
 * character widths from MeasureTextWidth.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;

using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Integration.Ocr;
using GalnoRas.Redaction.Redactions;

internal static class ImageRedactionHelper
{
    private static readonly List<char> NarrowChars = new List<char> { 'i', 'l', 'I', 'r', 't', 't', 'f', '(', ')', '!', '\\', '|', '[', ']', '1' };
    private static readonly List<char> WideChars = new List<char> { 'm', 'w', 'M', 'W' };
    private static readonly List<char> LineBreakChars = new List<char> { '\n', '\r' };
    /// <summary>
    /// The result is in relative width units: space 0.6, narrow 0.5, wide and line-break characters
    /// 1.5, everything else 1. Example: "mi " gives 1.5 + 0.5 + 0.6 = 2.6.
    /// </summary>
    internal static float MeasureTextWidth(string text)
    {
        float num = 0f;
        foreach (char item in text)
        {
            if (item == ' ')
            {
                num += 0.6f;
            }
            else if (NarrowChars.Contains(item))
            {
                num += 0.5f;
            }
            else if (WideChars.Contains(item))
            {
                num += 1.5f;
            }
            else if (LineBreakChars.Contains(item))
            {
                num += 1.5f;
            }
            else
            {
                num += 1f;
            }
        }
        return num;
    }
    internal static string JoinItems(IEnumerable items, bool newLines)
    {
        object text = null;
        StringBuilder stringBuilder = new StringBuilder();
        foreach (object item in items)
        {
            text = item;
            // With newLines, each item is followed by a line terminator, including the last one.
            if (newLines)
            {
                stringBuilder.AppendLine(text.ToString());
            }
            else
            {
                stringBuilder.Append(text.ToString());
            }
        }
        return stringBuilder.ToString();
    }
    internal static RedactorLogEntry RedactImages(DocumentFormatInstance document, TextRedaction redaction, Regex regex, RedactorLogEntry logEntry)
    {
        // This check comes first, so a document that is both an IRedactor and an
        // IImageFormatProvider is handled as a single image.
        if (document is IRedactor)
        {
            RedactionLogger logger = new RedactionLogger(redaction);
            string imageElementName = "Image document";
            ImageFormatInstanceWrapper image = new ImageFormatInstanceWrapper(document as IRedactor);
            logger.LogResult(imageElementName, RecognizeAndRedact(image, redaction, imageElementName, regex, logger.GetContext(), document));
            return logger.BuildLogEntry();
        }
        if (document is IImageFormatProvider)
        {
            int num = 0;
            RedactionLogger logger2 = new RedactionLogger(redaction);
            // A non-skipped earlier result is kept in the new log, labeled with its error message
            // or "Body content".
            if (logEntry.Result.Status != RedactionStatus.Skipped)
            {
                logger2.LogResult(logEntry.Result.ErrorMessage ?? "Body content", logEntry.Result);
            }
            foreach (IImageFormatInstance item in (document as IImageFormatProvider).ImageFormats())
            {
                ImageFormatInstanceWrapper image2 = new ImageFormatInstanceWrapper(item);
                // Images are numbered from 1 in the log names.
                num++;
                RedactImage(image2, document, $"Image {num}", redaction, regex, logger2);
            }
            return logger2.BuildLogEntry();
        }
        // Other document types get back the incoming log entry unchanged.
        return logEntry;
    }
    private static void RedactImage(ImageFormatInstanceWrapper image, DocumentFormatInstance document, string name, TextRedaction redaction, Regex regex, RedactionLogger logger)
    {
        RedactionResult redactionResult = null;
        // The license is checked per image, so images past the allowance are logged as skipped
        // with the trial message.
        if (logger.GetContext().IsAllowed(LicenseLevel2.Image))
        {
            redactionResult = RecognizeAndRedact(image, redaction, name, regex, logger.GetContext(), document);
        }
        else
        {
            redactionResult = RedactionResult.Skipped(logger.GetContext().GetTrialMessage());
        }
        logger.LogResult(name, redactionResult);
    }
    private static RedactionResult RecognizeAndRedact(ImageFormatInstanceWrapper image, TextRedaction redaction, string name, Regex regex, TrialLimiter limiter, DocumentFormatInstance document)
    {
        RedactionResult redactionResult = RedactionResult.Successful();
        RecognizedImage recognizedImage = redaction.OcrConnector.Recognize(image.OpenStream());
        string text = recognizedImage.Text;
        if (regex.IsMatch(text) && redaction.ActionOptions.ActionType == ReplacementType.DrawBox)
        {
            List<Rectangle> list = new List<Rectangle>();
            MatchCollection matchCollection = regex.Matches(text);
            foreach (Match item in matchCollection)
            {
                // Each match consumes one unit of the image allowance. When it runs out, the match
                // gets no box, but later matches are still tried.
                if (limiter.TryConsume(LicenseLevel2.Image))
                {
                    Rectangle rectangle = LocateMatch(recognizedImage, item.Index, item.Length);
                    RegionReplacementOptions replacementOptions = new RegionReplacementOptions(redaction.ActionOptions.BoxColor, rectangle.Size);
                    string category = name;
                    RedactionDescription redactionDescription = new RedactionDescription(RedactionType.ImageArea, RedactionActionType.Replacement, replacementOptions, category);
                    if (document.IsRedactionAccepted(redactionDescription))
                    {
                        list.Add(rectangle);
                    }
                    else
                    {
                        // A rejected match makes the result Partial, while accepted matches are
                        // still boxed.
                        redactionResult = RedactionResult.Partial("Changes were partially rejected by user");
                    }
                }
                else
                {
                    redactionResult = RedactionResult.Partial(limiter.GetTrialMessage());
                }
            }
            // All accepted rectangles are drawn in one call, which is made even when the list is
            // empty.
            image.RedactRegions(list.ToArray(), redaction.ActionOptions.BoxColor);
            return redactionResult;
        }
        // A non-DrawBox action is reported in preference to a missing match.
        if (redaction.ActionOptions.ActionType != ReplacementType.DrawBox)
        {
            return RedactionResult.Skipped("Only ReplacementType.DrawBox is supported for OCR-processed images.");
        }
        return RedactionResult.Skipped($"Image \"{name}\" does not contain matching text");
    }
    private static Rectangle LocateMatch(RecognizedImage image, int index, int length)
    {
        int num = index;
        foreach (TextLine line in image.Lines)
        {
            // Each line is taken to occupy its text plus one platform newline. Example: with a
            // two-character newline, lines "abc" and "de", and index 6, the first line takes 5,
            // leaving index 1 in "de".
            int lineLength = line.ToString().Length + System.Environment.NewLine.Length;
            if (num >= lineLength)
            {
                num -= lineLength;
                continue;
            }
            return LocateInLine(line, num, length);
        }
        // An index beyond all lines gives Rectangle.Empty.
        return Rectangle.Empty;
    }
    private static Rectangle LocateInLine(TextLine line, int index, int length)
    {
        Point empty = Point.Empty;
        int num = 0;
        int num2 = 0;
        foreach (TextFragment fragment in line.Fragments)
        {
            // Fragments that end before the match start are skipped, and the index is shifted past
            // their text.
            if (index >= fragment.Text.Length)
            {
                index -= fragment.Text.Length;
                continue;
            }
            Rectangle rectangle = LocateInFragment(fragment, index, length);
            // The first fragment the match touches sets the box origin and height, and every later
            // fragment only widens the box to its right edge.
            if (empty == Point.Empty)
            {
                empty = rectangle.Location;
                num = rectangle.Height;
            }
            num2 = rectangle.Right - empty.X;
            // The count of characters still to cover drops by what this fragment supplied, and
            // later fragments are read from their start.
            length -= fragment.Text.Length - index;
            index = 0;
            if (length <= 0)
            {
                break;
            }
        }
        return new Rectangle(empty, new Size(num2, num));
    }
    private static Rectangle LocateInFragment(TextFragment fragment, int index, int length)
    {
        // A match covering the whole fragment returns the OCR rectangle directly.
        if (index == 0 && fragment.Text.Length == length)
        {
            return fragment.Rectangle;
        }
        int num = 0;
        Rectangle rectangle = fragment.Rectangle;
        // Pixels per width unit. Example: "mill" 40 pixels wide weighs 3, giving about 13.33. For
        // index 1 and length 2, the box starts 20 pixels in and is 13 pixels wide.
        float num2 = (float)rectangle.Width / MeasureTextWidth(fragment.Text);
        if (index > 0)
        {
            num = (int)System.Math.Round(MeasureTextWidth(fragment.Text.Substring(0, index)) * num2);
        }
        // The span is cut off at the fragment end, and the rest of the match is found in later
        // fragments.
        int count = System.Math.Min(fragment.Text.Length - index, length);
        float num3 = MeasureTextWidth(fragment.Text.Substring(index, count));
        rectangle = fragment.Rectangle;
        int x = rectangle.X + num;
        rectangle = fragment.Rectangle;
        int y = rectangle.Y;
        int width = (int)System.Math.Round(num3 * num2);
        rectangle = fragment.Rectangle;
        return new Rectangle(x, y, width, rectangle.Height);
    }
}
