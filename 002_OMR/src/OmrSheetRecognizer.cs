/*
 * Drives recognition of one scanned answer sheet against a template page. It locates the sheet's
 * markers, rotates the scan when the layout shows it is turned, checks that the template and the
 * scan scale together, and derives resize coefficients. It then runs a fixed list of built-in
 * recognizers, followed by any plugin recognizers, and each one fills a shared RecognitionResult
 * in turn. The scan, aligner and coefficients are kept in fields, so RecognizeSheet must run
 * before Recalculate or ExtractBubbles can use them. Recalculate reruns the recognizers on edited
 * answers and asks them to crop again only when the answer layout differs from the last result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Generation;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

/// <summary>
/// Recognizes a scanned sheet against its template page.
/// </summary>
internal sealed class OmrSheetRecognizer
{
    /// <summary>
    /// Recognize sets the scan, aligner, normalized scan and resize coefficients, and
    /// ReplaceSourceImage replaces them. Each recognizer built by GetRecognizers takes their values
    /// as they stand at that moment.
    /// </summary>
    private BubbleAligner _aligner;
    private ScanContext _normalizedScan;
    private ScanContext _scan;
    private double[] _resizeCoefs;
    private readonly TemplateMatcher _templateMatcher;
    /// <summary>
    /// Holds the last result from RecognizeSheet or Recalculate. Recalculate compares new answers
    /// against it to decide whether cropping must be repeated.
    /// </summary>
    private RecognitionResult _recognitionResult;
    private readonly OmrPage _omrPage;
    private readonly string _templateName;
    private readonly List<PluginContent> _plugins;

    /// <summary>
    /// Initializes a new instance of the <see cref="OmrSheetRecognizer" /> class.
    /// </summary>
    /// <param name="omrPage">The omr page.</param>
    /// <param name="templateName">The template name.</param>
    /// <param name="path">The source path.</param>
    /// <param name="plugins">The plugins.</param>
    internal OmrSheetRecognizer(OmrPage omrPage, string templateName, string path, List<PluginContent> plugins)
    {
        _omrPage = omrPage;
        _templateName = templateName;
        sourcePath = path;
        // Only TemplateElement2 elements from the page reach the matcher that all recognizers
        // share.
        var omrElements = GetOmrElements(omrPage);
        _templateMatcher = new TemplateMatcher(omrElements);
        _plugins = plugins;
    }

    /// <summary>
    /// This field is static, so all instances share it and each new recognizer's constructor
    /// overwrites it. BubbleRecognizer receives its current value.
    /// </summary>
    internal static string sourcePath = string.Empty;

    private List<TemplateElement2> GetOmrElements(OmrPage omrTemplatePage)
    {
        // Keeps only TemplateElement2 elements, in page order. Other element types are dropped
        // rather than causing a failure.
        return omrTemplatePage.Elements.Where(o => o is TemplateElement2).Select(o => o as TemplateElement2).ToList();
    }

    /// <summary>
    /// Recalculates the specified student answers.
    /// </summary>
    /// <param name="studentAnswers">The student answers.</param>
    /// <param name="sensitivity">The sensitivity.</param>
    /// <exception cref="ArgumentException"></exception>
    internal void Recalculate(RecognitionResult studentAnswers, int sensitivity)
    {
        // The range is inclusive, so 0 and 100 pass while -1 or 101 throw.
        if (sensitivity < 0 || sensitivity > 100)
        {
            throw new ArgumentException("Sensitivity should be from 0 to 100.", nameof(sensitivity));
        }

        RecognitionResult oldStudentAnswers = _recognitionResult;
        int resultSensitivity = sensitivity == -100 ? 45 : sensitivity;
        // Cropping is repeated when there is no previous result or when the edited answers'
        // element layout differs from it.
        bool haveToCropAgain = oldStudentAnswers == null || !CompareAnswersLayer(oldStudentAnswers, studentAnswers);
        foreach (BaseRecognizer recognizer in GetRecognizers())
        {
            // The result is passed by reference, so each recognizer sees, and may replace, what
            // the previous one left.
            recognizer.Recalculate(ref studentAnswers, resultSensitivity, haveToCropAgain);
        }

        _recognitionResult = studentAnswers;
    }

    /// <summary>
    /// Recognizes the sheet.
    /// </summary>
    /// <param name="scan">The scanned sheet.</param>
    /// <param name="aligner">The aligner of the scanned sheet.</param>
    /// <param name="normalizedScan">The normalized scan.</param>
    /// <param name="sensitivity">The sensitivity.</param>
    /// <returns>RecognitionResult.</returns>
    internal RecognitionResult RecognizeSheet(ScanContext scan, BubbleAligner aligner, ScanContext normalizedScan, int sensitivity)
    {
        // -100 maps to 45, and any other value passes through unchanged; for example, 60 stays 60.
        int resultSensitivity = sensitivity == -100 ? 45 : sensitivity;
        // This call must come before GetRecognizers, because it sets the scan, aligner and
        // coefficients the recognizers are built with.
        Recognize(scan, aligner, normalizedScan);
        var recognitionResult = new RecognitionResult { TemplateName = _templateName };
        foreach (BaseRecognizer recognizer in GetRecognizers())
        {
            recognizer.Recognize(ref recognitionResult, resultSensitivity);
        }

        // Element coordinates go back through BubbleBatch.RevertScale before the result is stored
        // and returned.
        recognitionResult.OmrElements = BubbleBatch.RevertScale(recognitionResult.OmrElements).ToList();
        _recognitionResult = recognitionResult;
        return recognitionResult;
    }

    /// <summary>
    /// Extracts the bubbles.
    /// </summary>
    /// <param name="recognitionResult">The recognition result.</param>
    /// <returns>IEnumerable&lt;Bubble&gt;.</returns>
    internal IEnumerable<Bubble> ExtractBubbles(RecognitionResult recognitionResult)
    {
        // Evaluation is lazy. For each element, every recognizer that can extract it adds its
        // bubbles, so one element may yield bubbles from several recognizers. A fresh set of
        // recognizers is built for each element.
        foreach (var omrElements in recognitionResult.OmrElements)
        {
            foreach (BaseRecognizer recognizer in GetRecognizers())
            {
                if (recognizer.CanExtract(omrElements))
                {
                    foreach (Bubble bubble in recognizer.ExtractBubbles(omrElements))
                    {
                        yield return bubble;
                    }
                }
            }
        }
    }

    private IEnumerable<BaseRecognizer> GetRecognizers()
    {
        // The eight built-in recognizers run in this order. Only ElementRecognizer and
        // BubbleRecognizer get the scan, and BubbleRecognizer also gets this instance and the
        // static source path.
        var recognizers = new BaseRecognizer[]
        {
            new ElementRecognizer(_scan, _omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new BlockBubbleRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new SectionBubbleRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new GroupRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new FilledMarkRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new BubbleGroupRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new QuestionBubbleRecognizer(_omrPage, _templateMatcher, _aligner, _resizeCoefs),
            new BubbleRecognizer(this, _scan, sourcePath, _omrPage, _templateMatcher, _aligner, _resizeCoefs)
        };

        if (_plugins is null || _plugins.Count == 0)
        {
            return recognizers;
        }

        foreach (PluginContent plugin in _plugins)
        {
            // Plugin recognizers are appended after the built-ins, in plugin-list order, and the
            // array grows once per plugin.
            BaseRecognizer[] pluginRecognizers = plugin.GetRecognizers(_scan, _omrPage, _templateMatcher, _aligner, _resizeCoefs).ToArray();
            int nextSize = recognizers.Length;
            Array.Resize(ref recognizers, recognizers.Length + pluginRecognizers.Length);
            Array.ConstrainedCopy(pluginRecognizers, 0, recognizers, nextSize, pluginRecognizers.Length);
        }

        return recognizers;
    }

    private void Recognize(ScanContext scan, BubbleAligner aligner, ScanContext normalizedScan)
    {
        _normalizedScan = normalizedScan;
        _scan = scan;
        _aligner = aligner;
        LayoutModel layout = BuildLayout();
        // The layout is built again after a rotation, because the first markers came from the
        // unrotated image that ReplaceSourceImage has since replaced.
        bool rotated = TryRotateTemplate(layout);
        if (rotated)
        {
            layout = BuildLayout();
        }

        // Scale is checked before coefficients are computed, so a scan that fails the check throws
        // without setting _resizeCoefs.
        List<Marker> markers = layout.GetMarkers();
        ValidateScale(markers);
        CalculateResizeCoefs(markers);
    }

    private LayoutModel BuildLayout()
    {
        List<Marker> detectedMarkers = DetectMarkers(_aligner);
        List<Marker> markers = FilterMarkers(detectedMarkers);
        // Exactly four valid markers gets its own message, and any count below five throws, so a
        // layout needs at least five markers.
        if (markers.Count == 4)
        {
            throw new Exception(string.Format("A template must have {0} astro elements but only 4 were found.", 5));
        }

        if (markers.Count < 5)
        {
            throw new Exception("Not enough footers and headers found on the scanned template.");
        }

        var builder = new LayoutBuilder(_aligner, _omrPage.RotationPointPosition);
        return builder.Build(markers);
    }

    private bool TryRotateTemplate(LayoutModel layout)
    {
        // Centers use integer division; for example, a 2480x3508 page gives a center of (1240,
        // 1754). A rotation marker centered exactly there throws.
        var markerBounds = layout.GetRotationMarker().GetBoundingBox().ToRectangle();
        var pageCenter = new System.Drawing.Point(_aligner.GetWidth() / 2, _aligner.GetHeight() / 2);
        var markerCenter = new System.Drawing.Point(markerBounds.X + (markerBounds.Width / 2), markerBounds.Y + (markerBounds.Height / 2));
        if (pageCenter.Equals(markerCenter))
        {
            throw new Exception("Detected template is not upside down");
        }

        var rotationPoint = _omrPage.RotationPointPosition;
        // An Unknown rotation point is treated as TopRight1.
        rotationPoint = rotationPoint == RotationPointPosition.Unknown ? RotationPointPosition.TopRight1 : rotationPoint;
        RotationSolver rotator = new RotationSolver();
        var currentDirection = rotator.GetCurrentDirection(layout.GetRotationDirection(), rotationPoint);
        var action = rotator.GetRotateFlip(currentDirection);

        if (action != System.Drawing.RotateFlipType.RotateNoneFlipNone)
        {
            // The image is rotated in place and then reloaded, so the scan, aligner and normalized
            // scan all reflect the new orientation.
            _scan.Image.RotateFlip(action);
            ReplaceSourceImage(_scan.Image);
        }

        return action != System.Drawing.RotateFlipType.RotateNoneFlipNone;
    }

    internal void ReplaceSourceImage(System.Drawing.Bitmap image)
    {
        using (var stream = new MemoryStream())
        {
            // The image round-trips through PNG in memory. ImageConverter builds a new scan from
            // it, then an aligner and a new normalized scan from that scan.
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            _scan = ImageConverter.LoadScan(stream);
            _aligner = ImageConverter.CreateAligner(_scan, out _normalizedScan);
        }
    }

    private List<Marker> DetectMarkers(BubbleAligner aligner)
    {
        var detector = new MarkerDetector();
        List<Marker> markers = detector.Detect(aligner);
        // Markers are sorted right after detection, so the filter and the layout builder receive
        // them in sorted order.
        MarkerSorter.Sort(markers);
        return markers;
    }

    private List<Marker> FilterMarkers(List<Marker> markers)
    {
        var factory = new MarkerFilterFactory();
        MarkerFilter filter = factory.Create();
        // The filter first runs over the whole list. Only markers that then report IsValid are
        // kept, still in sorted order.
        filter.Apply(markers);
        var filteredMarkers = new List<Marker>();
        for (var i = 0; i < markers.Count; i++)
        {
            if (markers[i].IsValid())
            {
                filteredMarkers.Add(markers[i]);
            }
        }

        return filteredMarkers;
    }

    private void CalculateResizeCoefs(List<Marker> markers)
    {
        // Coefficients come from the markers and the current normalized scan, which after a
        // rotation is the one ReplaceSourceImage created.
        double[] resizeCoefs = _templateMatcher.CalculateResizeCoefficients(markers, _normalizedScan);
        _resizeCoefs = resizeCoefs;
    }

    private void ValidateScale(List<Marker> markers)
    {
        double omrWidth = _omrPage.Width;
        double omrHeight = _omrPage.Height;
        // These are ratios of template size to scan size; for example, a 2480-wide template on a
        // 1240-wide scan gives 2.0.
        double widthCoef = omrWidth / _aligner.GetWidth();
        double heightCoef = omrHeight / _aligner.GetHeight();
        var isScalable = _templateMatcher.AssertScalability(
            markers,
            widthCoef,
            heightCoef);
        if (!isScalable)
        {
            throw new Exception("Seems that the uploaded answers are not scalable with provided template. " +
                                "Please, check, the provided template or provided answers image and try again.");
        }
    }

    private bool CompareAnswersLayer(RecognitionResult oldLayer, RecognitionResult newLayer)
    {
        // A different element count counts as a changed layout.
        if (oldLayer.OmrElements.Count != newLayer.OmrElements.Count)
        {
            return false;
        }

        for (var i = 0; i < oldLayer.OmrElements.Count; i++)
        {
            // Only box-to-box and block-to-block pairs are compared; any other pairing counts as
            // matching. For block pairs, the new layer must hold at least as many items as the old
            // one at each position.
            if (oldLayer.OmrElements[i] is BoxElement rectangles
                && newLayer.OmrElements[i] is BoxElement newRectangles)
            {
                // Box pairs must match in item count and in each bounding box, compared in order.
                if (rectangles.GetContent().Count != newRectangles.GetContent().Count)
                {
                    return false;
                }

                for (var j = 0; j < rectangles.GetContent().Count; j++)
                {
                    if (!rectangles.GetContent()[j].BoundingBox.Compare(newRectangles.GetContent()[j].BoundingBox))
                    {
                        return false;
                    }
                }

                continue;
            }

            if (oldLayer.OmrElements[i] is BlockElement circ
                && newLayer.OmrElements[i] is BlockElement newCirc)
            {
                for (int columnNumber = 0; columnNumber < circ.GetRows().Count; columnNumber++)
                {
                    for (int rowNumber = 0; rowNumber < circ.GetRows()[columnNumber].GetContent().Count; rowNumber++)
                    {
                        if (!circ.GetRows()[columnNumber].GetContent()[rowNumber].BoundingBox.Compare(newCirc.GetRows()[columnNumber].GetContent()[rowNumber].BoundingBox))
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }
}
