/*
 * Crops the page areas of QuestionBlock2 elements that hold a filled bubble and adds them to
 * result.Images. Recognize makes three passes over the same blocks, and the HasMarkedBubbles flag
 * set on each block object carries the state between them. The first pass takes filled bubbles
 * valued "X" from the provider. The second pass builds and recognizes the bubbles of blocks with
 * sub-elements that are not yet marked. The third pass crops every marked block from the source
 * image. The other overrides do nothing: CanExtract returns false, ExtractBubbles yields nothing
 * and Recalculate is empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class BubbleRecognizer : BaseRecognizer
{
    internal OmrSheetRecognizer Provider;

    private string _outputFolder;

    private Bitmap _sourceImage;

    private BubbleAligner _bubbleAligner;

    /// <summary>
    /// A provider bubble counts for a block only when it is filled and its Value equals this string
    /// exactly.
    /// </summary>
    private readonly string MarkedBubbleValueChar = "X";



    public BubbleRecognizer(OmrSheetRecognizer provider, ScanContext context, string outputFolder, OmrPage page, TemplateMatcher matcher, BubbleAligner bubbleAligner, double[] transformVector) : base(page, matcher, bubbleAligner, transformVector)
    {
        _bubbleAligner = bubbleAligner;
        _outputFolder = outputFolder;
        _sourceImage = context.SourceImage;
        Provider = provider;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is QuestionBlock2;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return false;
    }


    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
    {
        yield break;
    }


    internal override void Recalculate(ref RecognitionResult result, int pageIndex, bool recalculate)
    {
    }


    internal override void Recognize(ref RecognitionResult result, int pageIndex)
    {
        // The query is deferred, so each loop below enumerates Page.Elements again. Flags set in
        // one pass are still seen in the next because they live on the element objects.
        var essays = Page.Elements.Where(element => element is QuestionBlock2);
        var markedBubbles = Provider.ExtractBubbles(result);
        foreach (var markedBubble in markedBubbles)
        {
            if (markedBubble.IsFilled && markedBubble.Value == MarkedBubbleValueChar)
            {
                foreach (QuestionBlock2 essay in essays)
                {
                    if (essay.Name == markedBubble.QuestionName)
                    {
                        // Only blocks without sub-elements are marked from provider bubbles.
                        // Blocks with sub-elements are judged by their own bubbles in the next
                        // pass.
                        if (essay.SubElements == null || essay.SubElements.Count == 0)
                        {
                            essay.HasMarkedBubbles = true;
                        }
                    }
                }
            }
        }

        foreach (QuestionBlock2 essay in essays)
        {
            if (!essay.HasMarkedBubbles &&
                essay.SubElements != null &&
                essay.SubElements.Count != 0)
            {
                // The -1 argument and the transform vector go to the matcher unchanged.
                Bubble[] array = Matcher.BuildElementBubbles(essay.SubElements, essay.OffsetTop, essay.OffsetLeft, essay.Name, TransformVector, -1).ToArray();
                _bubbleAligner.IncreaseRecognizedBubbles(array.ToArray());

                // IsFilled is read only after RecognizeBubbles has run on the array, so
                // recognition must come before the check.
                this.RecognizeBubbles(array, pageIndex);
                essay.HasMarkedBubbles =
                    essay.HasMarkedBubbles || array.Any(bubble => bubble.IsFilled);

            }
        }

        foreach (QuestionBlock2 essay in essays)
        {
            if (essay.HasMarkedBubbles)
            {
                System.Drawing.Rectangle rectangle = new Rectangle(new Point(essay.Left, essay.Top), new Size(essay.Width, essay.Height));

                Bitmap bitmap = CropImage(_sourceImage, rectangle);
                // The tag joins the folder and the block name, so folder "out" and block "Q1" give
                // "out_Q1".
                bitmap.Tag = _outputFolder + "_" + essay.Name;
                if (result.Images == null)
                {
                    result.Images = new List<Bitmap>();
                }
                result.Images.Add((Bitmap)bitmap);
            }
        }

    }
    /// <summary>
    /// Copies the rectangle region of src, in pixels, to position 0,0 of a new bitmap of the
    /// rectangle's size. The Graphics object is disposed here, but the caller owns the returned
    /// bitmap.
    /// </summary>
    private Bitmap CropImage(Bitmap src, Rectangle rectangle)
    {
        Bitmap bitmap2 = new Bitmap(rectangle.Width, rectangle.Height);
        using (Graphics graphics = Graphics.FromImage(bitmap2))
        {
            graphics.DrawImage(src, 0, 0, rectangle, GraphicsUnit.Pixel);
            return bitmap2;
        }
    }
}
