/*
 * Recognizes a scanned page against an OMR template. Recognize first finds the page's filled
 * marker areas and turns the page if the matched grid shows another rotation point. It then
 * assigns matches to the template and computes a transform vector, and only after that runs eight
 * built-in recognizers plus any plugin recognizers over the page rasters. Recognizers are rebuilt
 * on each call from the current _resources and _transform, so they see the page as it stands after
 * rotation. The last result is kept so EnrichRecognizedData can pass recognizers a flag derived
 * from comparing it with the new result.
 */
using Aspose.OMR;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Buffers;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;
using Aspose.OMR.Recognition.Recognizers.Elements;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

internal class RecognitionEngine : IFormFiller
{
	/// <summary>
	/// Set by FindInkSlices during Recognize and handed to every recognizer; null until Recognize
	/// has computed it.
	/// </summary>
	private double[] _transform;

	private TemplateMatcher _matcher;

	/// <summary>
	/// Result of the latest Recognize or EnrichRecognizedData call, compared with the next result
	/// in EnrichRecognizedData.
	/// </summary>
	private RecognitionResult _lastRecognitionResult;

	private OmrPage _template;

	private string _templateName;

	private List<PluginContent> Plugins;

	private readonly FormValidationLogic _logic;

	private readonly PoolFactory _pools;

	private readonly bool _doNotCalcSkew;

	/// <summary>
	/// Page rasters in use; replaced by a fresh load when TryRotatePage turns the bitmap.
	/// </summary>
	private PageResources _resources;

	/// <summary>
	/// Passed to BubbleFieldRecognizer2 when recognizers are built.
	/// </summary>
	internal string label = string.Empty;

	internal RecognitionEngine(OmrPage template, PageResources resources, string templateName, string label, List<PluginContent> plugins, PoolFactory pools, FormValidationLogic logic, bool doNotCalcSkew)
	{
		_pools = pools;
		_doNotCalcSkew = doNotCalcSkew;
		_resources = resources;
		_template = template;
		_templateName = templateName;
		this.label = label;
		// Only the template's ReferenceOmrElement items feed the matcher, which is built once and
		// reused across calls.
		List<ReferenceOmrElement> gridItems = GetOmrCells(template);
		_matcher = new TemplateMatcher(gridItems);
		Plugins = plugins;
		_logic = logic;
	}

	/// <summary>
	/// Rejects debug values outside 0 to 100, then reruns Recalculate on a fresh set of
	/// recognizers. The flag they get is true when there is no earlier result or IsSameScan finds a
	/// difference from it, and false when the two results match.
	/// </summary>
	public void EnrichRecognizedData(ref RecognitionResult scanResult, int debug)
	{
		if (debug < 0 || debug > 100)
		{
			throw new ArgumentException("debug value must be between the range 1 and 100", debug.ToString());
		}
		RecognitionResult lastRecognitionResult = _lastRecognitionResult;
		int debug2 = ((debug == -100) ? 45 : debug);
		bool isSameScan = lastRecognitionResult == null || !IsSameScan(lastRecognitionResult, scanResult);
		foreach (BaseRecognizer item in CreateRecognizers())
		{
			item.Recalculate(ref scanResult, debug2, isSameScan);
		}
		_lastRecognitionResult = scanResult;
	}

	public RecognitionResult Recognize(int debug)
	{
		// -100 selects 45; any other value passes through as given.
		int debug2 = ((debug == -100) ? 45 : debug);
		// Must run before CreateRecognizers, because it may reload _resources and it sets the
		// _transform the recognizers receive.
		CheckForPageRotation();
		RecognitionResult result = new RecognitionResult();
		result.TemplateName = _templateName;
		foreach (BaseRecognizer item in CreateRecognizers())
		{
			ApplyRecognizer(item, ref result, debug2);
		}
		result.OmrElements = RecognitionMapper.SortElements(result.OmrElements).ToList();
		_lastRecognitionResult = result;
		return result;
	}

	/// <summary>
	/// Lazily yields, for each element, the bubbles from every recognizer that reports it can
	/// extract that element, building a new recognizer set for each element.
	/// </summary>
	internal IEnumerable<Bubble> ExtractBubbles(RecognitionResult scanResult)
	{
		foreach (IOmrElement element in scanResult.OmrElements)
		{
			foreach (BaseRecognizer item in CreateRecognizers())
			{
				if (item.CanExtract(element))
				{
					foreach (Bubble item2 in item.ExtractBubbles(element))
					{
						yield return item2;
					}
				}
			}
		}
	}

	protected virtual void ApplyRecalculation(BaseRecognizer detector, ref RecognitionResult scanResult, int debug, bool isSameScan)
	{
		detector.Recalculate(ref scanResult, debug, isSameScan);
	}

	/// <summary>
	/// Recognize runs each recognizer through this method, so a subclass can override it to wrap or
	/// replace the call.
	/// </summary>
	protected virtual void ApplyRecognizer(BaseRecognizer detector, ref RecognitionResult scanResult, int debug)
	{
		detector.Recognize(ref scanResult, debug);
	}

	/// <summary>
	/// Builds eight built-in recognizers over the page bitmap, the current transform and rasterD,
	/// with the adapter wrapping rasterB. When plugins are present, each gets the original bitmap
	/// and a 24-bit copy of rasterD, and its recognizers are appended after the built-in ones in
	/// plugin order.
	/// </summary>
	protected IEnumerable<BaseRecognizer> CreateRecognizers()
	{
		BaseRecognizer[] detectors = new BaseRecognizer[8];
		NativeImageAdapter adapter = new NativeImageAdapter(_resources.rasterB, _pools);
		detectors[0] = new ElementRecognizer(_resources.bitmap, adapter, _template, _matcher, _transform);
		detectors[1] = new BubbleRecognizer2(_template, _matcher, _resources.rasterD, _transform, _resources.width, adapter);
		detectors[2] = new MultiChoiceRecognizer(_template, _matcher, _resources.rasterD, _transform, _logic, _resources.width, adapter);
		detectors[3] = new ChoiceRecognizer(_template, _matcher, _resources.rasterD, _transform, _resources.width, adapter);
		detectors[4] = new ValueBubbleRecognizer(_template, _matcher, _resources.rasterD, _transform, _resources.width, adapter);
		detectors[5] = new BubbleFieldRecognizer(_template, _matcher, _resources.rasterD, _transform, _logic, _resources.width, adapter);
		detectors[6] = new BubbleRecognizer3(_template, _matcher, _resources.rasterD, _transform, _resources.width, adapter);
		detectors[7] = new BubbleFieldRecognizer2(this, _resources.bitmap, label, _template, _matcher, _resources.rasterD, _transform, _resources.width, adapter);
		if (Plugins == null || Plugins.Count == 0)
		{
			return detectors;
		}
		ImageLoader imageLoader = new ImageLoader(_pools, _doNotCalcSkew);
		NativeBitmapImage image = new NativeBitmapImage(_resources.bitmap);
		Bitmap binarize = imageLoader.ToBitmap(_resources.rasterD);
		NativeBitmapImage binarizedImage = new NativeBitmapImage(binarize);
		foreach (PluginContent plugin in Plugins)
		{
			BaseRecognizer[] array = plugin.GetRecognizers(image, _template, _matcher, binarizedImage, _transform).ToArray();
			int num = detectors.Length;
			// The array grows by this plugin's recognizer count, and the new recognizers are
			// copied after the existing entries.
			Array.Resize(ref detectors, detectors.Length + array.Length);
			Array.ConstrainedCopy(array, 0, detectors, num, array.Length);
		}
		return detectors;
	}

	/// <summary>
	/// Finds the grid, rotates the page and finds the grid again if needed, then uses its points
	/// first to assign template matches and then to compute the transform. The second grid search
	/// is needed because rotation reloads the rasters the first search used.
	/// </summary>
	private void CheckForPageRotation()
	{
		ElementCorners matchedGrid = GetMatchedGrid();
		bool num = TryRotatePage(matchedGrid);
		if (num)
		{
			matchedGrid = GetMatchedGrid();
		}
		List<MarkCandidate> matchingLocators = matchedGrid.GetPoints();
		FindLocatorsOffsetInMatchedGrid(matchingLocators);
		FindInkSlices(matchingLocators);
	}

	/// <summary>
	/// Labels components of the thresholded rasterC, keeps those classified as filled and requires
	/// at least five of them; exactly four and fewer than four raise different configuration
	/// errors. CandidateSelector then picks the grid according to the template's rotation point.
	/// </summary>
	private ElementCorners GetMatchedGrid()
	{
		List<MarkCandidate> markerAreas = GetMarkerAreas(_resources.rasterC);
		List<MarkCandidate> markerAreas2 = FilterMarkerAreas(markerAreas);
		if (markerAreas2.Count == 4)
		{
			throw new InvalidConfigurationException($"{StringResolver.Lookup(-1098471286)}{5}{StringResolver.Lookup(-1098469516)}");
		}
		if (markerAreas2.Count < 5)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098469553));
		}
		CandidateSelector selector = new CandidateSelector(_resources.rasterC, _template.RotationPointPosition);
		return selector.SelectBest(markerAreas2);
	}

	/// <summary>
	/// Compares the matched grid's rotation point with the template's (TopRight1 when the template
	/// leaves it at the default value) and applies the inverse of the rotation between them to the
	/// bitmap. A page whose centre equals the centre of point A's bounds is rejected first. Returns
	/// true only when the bitmap was turned and reloaded.
	/// </summary>
	private bool TryRotatePage(ElementCorners matchedGrid)
	{
		RotationPointPosition rotationPoint = _template.RotationPointPosition;
		Point middle = new Point(_resources.rasterC.Width / 2, _resources.rasterC.Height / 2);
		Rectangle matrix = matchedGrid.GetPointA().GetBounds().ToRectangle();
		Point middlePoint = new Point(matrix.X + matrix.Width / 2, matrix.Y + matrix.Height / 2);
		if (middle.Equals(middlePoint))
		{
			throw new InvalidConfigurationException("Page middle equals to marix middle");
		}
		if (rotationPoint == default(RotationPointPosition))
		{
			rotationPoint = RotationPointPosition.TopRight1;
		}
		RotationCalculator rotation = new RotationCalculator();
		RotateFlipType num = rotation.GetRotationBetween(matchedGrid.GetRotationPoint(), rotationPoint);
		RotateFlipType type = rotation.GetInverseFlip(num);
		if (type != RotateFlipType.RotateNoneFlipNone)
		{
			_resources.bitmap.RotateFlip(type);
			NormalizeImage(_resources.bitmap);
		}
		return type != RotateFlipType.RotateNoneFlipNone;
	}

	/// <summary>
	/// Round-trips the turned bitmap through an in-memory PNG and LoadPage, so every raster in
	/// _resources is rebuilt from the rotated image.
	/// </summary>
	private void NormalizeImage(Bitmap image)
	{
		using MemoryStream stream = new MemoryStream();
		image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		// Save leaves the position at the end of the written data, so it is reset before LoadPage
		// decodes the stream.
		stream.Position = 0L;
		ImageLoader imageLoader = new ImageLoader(_pools, _doNotCalcSkew);
		_resources = imageLoader.LoadPage(stream);
	}

	private List<MarkCandidate> GetMarkerAreas(PooledByteMatrix image)
	{
		ComponentLabeler labeler = new ComponentLabeler(255);
		List<MarkCandidate> markers = labeler.LabelFilteredComponents(image);
		ElementMetrics.ComputeMetrics(markers);
		return markers;
	}

	/// <summary>
	/// A decision tree classifies every candidate; only those marked filled are kept, in their
	/// original order.
	/// </summary>
	private List<MarkCandidate> FilterMarkerAreas(List<MarkCandidate> markers)
	{
		ComponentFactory factory = new ComponentFactory();
		DecisionTreeBase tree = factory.CreateHandler();
		tree.Classify(markers);
		List<MarkCandidate> filledAreas = new List<MarkCandidate>();
		for (int i = 0; i < markers.Count; i++)
		{
			if (markers[i].GetIsFilled())
			{
				filledAreas.Add(markers[i]);
			}
		}
		return filledAreas;
	}

	/// <summary>
	/// Computes the transform vector from the matched locators against the scaled rasterB and
	/// stores it for the recognizers.
	/// </summary>
	private void FindInkSlices(List<MarkCandidate> matchingLocators)
	{
		double[] transform = _matcher.ComputeTransformVector(matchingLocators, _resources.rasterB);
		_transform = transform;
	}

	private void FindLocatorsOffsetInMatchedGrid(List<MarkCandidate> origMatches)
	{
		double origGridWidth = _template.Width;
		double origGridHeight = _template.Height;
		// Ratios of template size to rasterC size let the matcher relate raster positions to
		// template positions; a template 2000 wide on a 1000-pixel raster gives a width rate of
		// 2.0.
		double widthContainerRate = origGridWidth / (double)_resources.rasterC.Width;
		double heightContainerRate = origGridHeight / (double)_resources.rasterC.Height;
		_matcher.AssignNearestMatches(origMatches, widthContainerRate, heightContainerRate);
	}

	/// <summary>
	/// Compares elements by position and bubbles by bounding box. Elements of other types are
	/// skipped. Bubble questions with different bubble counts do not match; for other questions
	/// both results are expected to hold the same bubble counts at each index.
	/// </summary>
	private bool IsSameScan(RecognitionResult scanResult, RecognitionResult lastRecognitionResult)
	{
		if (scanResult.OmrElements.Count != lastRecognitionResult.OmrElements.Count)
		{
			return false;
		}
		for (int i = 0; i < scanResult.OmrElements.Count; i++)
		{
			if (scanResult.OmrElements[i] is BubbleQuestion omr1 && lastRecognitionResult.OmrElements[i] is BubbleQuestion omr3)
			{
				if (omr1.GetBubbles().Count != omr3.GetBubbles().Count)
				{
					return false;
				}
				for (int j = 0; j < omr1.GetBubbles().Count; j++)
				{
					if (!omr1.GetBubbles()[j].BoundingBox.Compare(omr3.GetBubbles()[j].BoundingBox))
					{
						return false;
					}
				}
			}
			else
			{
				// Only pairs in which both sides are Question2 are compared here, and the option
				// and bubble counts are taken from the first argument.
				if (!(scanResult.OmrElements[i] is Question2 omr2) || !(lastRecognitionResult.OmrElements[i] is Question2 omr4))
				{
					continue;
				}
				for (int k = 0; k < omr2.GetOptions().Count; k++)
				{
					for (int l = 0; l < omr2.GetOptions()[k].GetBubbles().Count; l++)
					{
						if (!omr2.GetOptions()[k].GetBubbles()[l].BoundingBox.Compare(omr4.GetOptions()[k].GetBubbles()[l].BoundingBox))
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	private List<ReferenceOmrElement> GetOmrCells(OmrPage template)
	{
		// Keeps the template elements that are ReferenceOmrElement, in template order.
		return (from o in template.Elements
			where o is ReferenceOmrElement
			select o as ReferenceOmrElement).ToList();
	}
}
