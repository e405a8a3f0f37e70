/*
 * Defines the common base for element recognizers: each is built with the template page, the
 * TemplateMatcher, an image and the homography vector, which derived classes read through
 * protected fields. CanRecognize tests a template element, CanExtract a recognized element, and
 * Recognize and Recalculate update a result passed by reference.
 */
using System.Collections.Generic;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;

namespace Aspose.OMR.Recognition.Recognizers.Elements
{
    internal abstract class BaseRecognizer
    {
        protected TemplateMatcher Matcher;
        protected IImage Image;
        protected OmrPage Page;
        protected double[] TransformVector;

        internal BaseRecognizer(OmrPage page, TemplateMatcher templateMatcher, IImage bradley, double[] transformVector)
        {
            Matcher = templateMatcher;
            Image = bradley;
            Page = page;
            TransformVector = transformVector;
        }

        internal abstract bool CanRecognize(OmrElement element);

        internal abstract bool CanExtract(IOmrElement element);

        internal abstract IEnumerable<Bubble> ExtractBubbles(IOmrElement element);

        internal abstract void Recalculate(ref RecognitionResult result, int newThreshold, bool refillBubbles);
            
        internal abstract void Recognize(ref RecognitionResult result, int threshold);
    }
}
