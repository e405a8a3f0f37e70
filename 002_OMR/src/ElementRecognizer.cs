/*
 * Recognizes barcode elements of a page template and adds them to a recognition result; it
 * supplies no bubbles, since CanExtract is false and ExtractBubbles yields nothing. Recognize
 * tries each barcode model first on the untransformed source bitmap, retries with a transformed
 * element on the native bitmap, and then re-sorts the whole result. Recalculate clears earlier
 * barcode elements before calling Recognize again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class ElementRecognizer : BaseRecognizer
{
    private Bitmap sourceBitmap;
    public ElementRecognizer(Bitmap bitmap, IImage image, OmrPage page, TemplateMatcher matcher, double[] transformVector) : base(page, matcher, image, transformVector)
    {
        this.sourceBitmap = bitmap;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return false;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is BarcodeElementModel;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
    {
        yield break;
    }

    internal override void Recalculate(ref RecognitionResult result, int threshold, bool recalculate)
    {
        // Recognize appends rather than replaces, so without this removal a second pass would add
        // each barcode element twice.
        result.OmrElements.RemoveAll(id => id is BarcodeElement);
        this.Recognize(ref result, threshold);
    }

    internal override void Recognize(ref RecognitionResult result, int threshold)
    {
        // The native bitmap serves only the second, transformed read attempt and is disposed after
        // the loop; sourceBitmap is not disposed here.
        using (Bitmap bitmap = Image.ToNativeBitmap())
        {
            foreach (BarcodeElementModel model in Page.Elements.Where(id => id is BarcodeElementModel))
            {
                if (LicenseChecker.IsValid())
                {
                    // The count rises once for each barcode model seen while the license check
                    // passes, whether or not a barcode is then read.
                    this.Matcher.MatchCount++;
                    if (!BarcodeScanner.IsValidBarcodeText(model.Name))
                    {
                        BarcodeElement element = Matcher.CreateElement(model, null);
                        bool found = BarcodeScanner.TryReadBarcode(model, ref element, sourceBitmap);
                        if (!found)
                        {
                            element = Matcher.CreateElement(model, TransformVector);
                            found = BarcodeScanner.TryReadBarcode(model, ref element, bitmap);
                        }
                        if (!BarcodeScanner.IsValidBarcodeText(element.GetAnswerValue()))
                        {
                            result.OmrElements.Add(element);
                        }
                    }
                }
            }
        }
        // Sorting covers every element in the result, not only the barcode ones added here, and
        // replaces the list with a new one.
        result.OmrElements = RecognitionMapper.SortElements(result.OmrElements).ToList();
    }
}
