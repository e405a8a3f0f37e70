/*
 * Builds a summary slide for a comparison result by appending a copy of the presentation's first
 * slide and writing a title onto it. It then walks the change tree recursively to count deleted,
 * inserted and style-changed items, and writes one line for each category whose option is on. When
 * all three counts are zero it writes a single centred line instead. If the options ask for an
 * extended summary, a second block with comparison details and paths is laid out on the same slide
 * below the counts. Every text portion is styled by hand with a solid fill colour, the Times New
 * Roman Latin font and a fixed font height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime;
using System.Threading;
using Aspose.Slides;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using Paragraph = Aspose.Slides.Paragraph;

/// <summary>
/// Adds summary slides to a comparison result using Aspose.Slides API
/// </summary>
internal sealed class ComparisonSummarySlides
{
	/// <summary>
	/// Add slides with summary and extended summary page
	/// </summary>
	/// <param name="toDelete">Result object with changes</param>
	/// <param name="pres">Output presentation</param>
	/// <param name="options">Comparison options</param>
	internal void AddSummarySlide(List<ComparisonNode3> toDelete, IPresentation pres, CompareOptions options)
	{
		// Horizontal anchor for the layout: the title spans 300 to 500 and the counts box spans
		// 200 to 600, so both are centred on 400.
		const float x = 400f;
		// Culture used for every lookup through strResource below; an unsupported thread culture
		// falls back to en-US here, and the thread's own culture is left unchanged.
		var currentCulture = Thread.CurrentThread.CurrentCulture;
		if (!Localization.SupportedLocales.IsLocaleSupported(currentCulture))
		{
			LoggerHub.LogWarning("current culture is not supported, set default culture");
			currentCulture = new CultureInfo("en-US");
		}
		var strResource = new Localizer();

		//clone presentation's first slide
		var mainSlide = pres.Slides.AddClone(pres.Slides[0]);

		//adding title shape
		var titleShape = mainSlide.Shapes.AddAutoShape(ShapeType.Rectangle, x - 100, 100, 200, 50);
		// The title shape sits at (300, 100) on the clone of slide 0, so the presentation must
		// already hold at least one slide. No fill and an empty line colour leave only its text
		// visible.
		titleShape.FillFormat.FillType = FillType.NoFill;
		titleShape.ShapeStyle.LineColor.Color = Color.Empty;
		var textFrameShape = titleShape.TextFrame;
		IParagraph paragraphTitle = textFrameShape.Paragraphs[0];
		paragraphTitle.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("SUMMARY.PAGE", currentCulture);
		paragraphTitle.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		// The title takes its colour from options.GetHighlightColor, while each count line below
		// uses its category's font colour or black.
		paragraphTitle.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = options.GetHighlightColor();
		paragraphTitle.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraphTitle.Portions[0].PortionFormat.FontHeight = 25;

		//summary calculation
		var countOfDeleted = CountDeleted(toDelete, options);
		// All three counts are computed up front so that the check below can choose between the
		// per-category lines and the single "equal" line.
		var countOfInserted = this.CountInserted(toDelete, options);
		var countOfChangedStyles = CountChangedStyles(toDelete, options);

		// The counts box sits at (200, 160), 400 wide by 80 high, directly under the title. From
		// here on textFrameShape refers to this box's frame, not the title's.
		var mainShape = mainSlide.Shapes.AddAutoShape(ShapeType.Rectangle, x - 200, 160, 400, 80);
		mainShape.ShapeStyle.LineColor.Color = Color.Empty;
		mainShape.FillFormat.FillType = FillType.NoFill;
		textFrameShape = mainShape.TextFrame;

		// Any non-zero count takes this branch. Each category line then appears only if its option
		// is on; with all three options off, the disabled-content message is shown instead.
		if (countOfDeleted != 0 || countOfInserted != 0 || countOfChangedStyles != 0)
		{
			if (options.ShowDeletedContent)
			{
				// The deleted-count line reuses the frame's first paragraph, left aligned with a
				// spacing after of 20.
				IParagraph paragraph = textFrameShape.Paragraphs[0];
				paragraph.ParagraphFormat.Alignment = TextAlignment.Left;
				paragraph.ParagraphFormat.SpaceAfter = 20;

				LoggerHub.LogTrace("Calculating count of deleted components.");
				paragraph.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("COUNT.OF.DELETED.COMPONENTS", currentCulture) + countOfDeleted;
				LoggerHub.LogTrace("Count of deleted components was calculated.");
				paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
				paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = options.DeletedItemStyle.FontColor;
				paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
				paragraph.Portions[0].PortionFormat.FontHeight = 16;
			}
			// This paragraph is appended even when inserted content is hidden, so index 1 always
			// exists and the style-change paragraph lands at index 2. If ShowDeletedContent is
			// off, paragraph 0 simply stays empty.
			textFrameShape.Paragraphs.Add(new Paragraph());

			if (options.ShowInsertedContent)
			{
				IParagraph paragraph = textFrameShape.Paragraphs[1];
				paragraph.ParagraphFormat.SpaceAfter = 50;
				paragraph.Portions.Add(new Portion());

				LoggerHub.LogTrace("Calculating count of inserted components.");
				paragraph.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("COUNT.OF.INSERTED.COMPONENTS", currentCulture) + countOfInserted;
				LoggerHub.LogTrace("Count of inserted components was calculated.");
				paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
				paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = options.InsertedItemStyle.FontColor;
				paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
				paragraph.Portions[0].PortionFormat.FontHeight = 16;
			}

			if (options.DetectStyleChanges)
			{
				// This paragraph is added only when style changes are shown, and it becomes index
				// 2 because index 1 was always added above.
				textFrameShape.Paragraphs.Add(new Paragraph());

				IParagraph paragraph = textFrameShape.Paragraphs[2];
				paragraph.ParagraphFormat.SpaceAfter = 50;
				paragraph.Portions.Add(new Portion());

				paragraph.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("NUMBER.OF.CHANGED.STYLES", currentCulture) + countOfChangedStyles;
				paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
				paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = options.ChangedItemStyle.FontColor;
				paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
				paragraph.Portions[0].PortionFormat.FontHeight = 16;

			}

			// This case is reached only with a non-zero count and all three sections disabled. The
			// first paragraph then carries the disabled-content message in black, so the box is
			// not left empty.
			if (!options.ShowInsertedContent && !options.ShowDeletedContent && !options.DetectStyleChanges)
			{
				IParagraph paragraph = textFrameShape.Paragraphs[0];
				paragraph.ParagraphFormat.Alignment = TextAlignment.Left;
				paragraph.ParagraphFormat.SpaceAfter = 20;

				paragraph.Portions.Add(new Portion());
				paragraph.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("SHOW.CONTENT.DISABLED", currentCulture);
				paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
				paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
				paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
				paragraph.Portions[0].PortionFormat.FontHeight = 16;
			}

		}
		else
		{
			// All counts are zero here, so the box gets one centred black line with the
			// SOURCE.AND.TARGET.FILE.ARE.EQUALS text, followed by countOfDeleted, which is 0 in
			// this branch.
			IParagraph paragraph = textFrameShape.Paragraphs[0];
			paragraph.ParagraphFormat.Alignment = TextAlignment.Center;
			paragraph.ParagraphFormat.SpaceAfter = 20;

			LoggerHub.LogTrace("Calculating count of deleted components.");
			paragraph.Portions[0].Text = strResource.__ne06704c2bec16abf367d6eb6("SOURCE.AND.TARGET.FILE.ARE.EQUALS", currentCulture) + countOfDeleted;
			LoggerHub.LogTrace("Count of deleted components was calculated.");
			paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
			paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
			paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
			paragraph.Portions[0].PortionFormat.FontHeight = 16;
		}

		// The extended block goes on mainSlide, starting at y 240, just below the counts box (160
		// + 80).
		if (options.ExtendedSummaryPage)
			AddExtendedSummary(pres, options, strResource, currentCulture, mainSlide);
	}

	/// <summary>
	/// Fills extended summary page
	/// </summary>
	/// <param name="presentation">Result presentation</param>
	/// <param name="compareOptions">Compare options</param>
	/// <param name="resources">Class for communication with the dictionary resource</param>
	/// <param name="currentCulture">Defined user culture</param>
	/// <param name="slide">Slide for adding extended content</param>
	private static void AddExtendedSummary(IPresentation presentation, CompareOptions compareOptions, Localizer resources, CultureInfo currentCulture, ISlide slide)
	{
		// Reused as the horizontal anchor: the heading starts at x 300 and the details box at x 0.
		const float DefaultWidth = 400;

		//creating text in the slide
		var summaryShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, DefaultWidth - 100, 240, 200, 16);
		summaryShape.FillFormat.FillType = FillType.NoFill;
		summaryShape.ShapeStyle.LineColor.Color = Color.Empty;
		var textFrameShape = summaryShape.TextFrame;
		IParagraph paragraphTitle = textFrameShape.Paragraphs[0];
		paragraphTitle.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("EXTENDED.STATISTICS", currentCulture);
		paragraphTitle.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		paragraphTitle.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
		paragraphTitle.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraphTitle.Portions[0].PortionFormat.FontHeight = 16;

		// The details box spans the full slide width from x 0 at y 266, just under the 16-high
		// heading at 240. Its height comes from GetExtendedSummaryHeight, which sizes it for the
		// number of paragraphs written below.
		var extendedShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, DefaultWidth - 400, 266, presentation.SlideSize.Size.Width, GetExtendedSummaryHeight(compareOptions));
		extendedShape.ShapeStyle.LineColor.Color = Color.Empty;
		extendedShape.FillFormat.FillType = FillType.NoFill;
		textFrameShape = extendedShape.TextFrame;
		// Top anchoring plus a left margin of 100 make the list start at the upper left of the
		// full-width box rather than in its vertical middle.
		textFrameShape.TextFrameFormat.AnchoringType = TextAnchorType.Top;
		//Left indent
		textFrameShape.TextFrameFormat.MarginLeft = 100;

		// The paragraph order is fixed: 0 holds the COMPARISON.DATE line, 1 the COMPARISON.TIME
		// line and 2 the SOURCE.PATH line. Target lines follow from index 3, and the
		// COMPARISON.VERSION line comes last.
		IParagraph paragraph = textFrameShape.Paragraphs[0];
		paragraph.ParagraphFormat.Alignment = TextAlignment.Left;
		paragraph.ParagraphFormat.SpaceAfter = 20;
		paragraph.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("COMPARISON.DATE", currentCulture) + compareOptions.diffHelper.ajfy().ToString();
		paragraph.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		paragraph.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
		paragraph.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraph.Portions[0].PortionFormat.FontHeight = 16;


		// Each paragraph is added before it is fetched by index, so every index used must equal
		// the current paragraph count minus one.
		textFrameShape.Paragraphs.Add(new Paragraph());
		IParagraph paragraph1 = textFrameShape.Paragraphs[1];
		paragraph1.ParagraphFormat.SpaceAfter = 20;
		paragraph1.Portions.Add(new Portion());
		paragraph1.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("COMPARISON.TIME", currentCulture) + compareOptions.diffHelper.ajgc();
		paragraph1.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		paragraph1.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
		paragraph1.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraph1.Portions[0].PortionFormat.FontHeight = 16;



		textFrameShape.Paragraphs.Add(new Paragraph());
		IParagraph paragraph2 = textFrameShape.Paragraphs[2];
		paragraph2.ParagraphFormat.SpaceAfter = 20;
		paragraph2.Portions.Add(new Portion());
		paragraph2.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("SOURCE.PATH", currentCulture) + compareOptions.diffHelper.ajfv();
		paragraph2.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		paragraph2.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
		paragraph2.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraph2.Portions[0].PortionFormat.FontHeight = 16;

		// Next free paragraph index after the three fixed lines; it is advanced once per target
		// line.
		int idx = 3;
		// With more than one entry in ajfx(), each path gets its own numbered line, such as "(1):
		// " and "(2): " after the TARGET.PATH text. Otherwise a single line with just ": " and no
		// number is written.
		if (compareOptions.diffHelper.ajfx().Count > 1)
		{
			int countOfTargetFile = 0;
			string targetPath = "";
			foreach (var path in compareOptions.diffHelper.ajfx())
			{
				targetPath = path;

				textFrameShape.Paragraphs.Add(new Paragraph());
				IParagraph paragraphTarget = textFrameShape.Paragraphs[idx++];
				paragraphTarget.ParagraphFormat.SpaceAfter = 20;
				paragraphTarget.Portions.Add(new Portion());
				// countOfTargetFile is pre-incremented, so the numbering starts at 1.
				paragraphTarget.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("TARGET.PATH", currentCulture) + string.Format(" ({0}): ", ++countOfTargetFile) + targetPath;
				paragraphTarget.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
				paragraphTarget.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
				paragraphTarget.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
				paragraphTarget.Portions[0].PortionFormat.FontHeight = 16;
			}
		}
		else
		{
			// This line reads element 0 of ajfx(), so this branch expects the list to hold at
			// least one entry.
			textFrameShape.Paragraphs.Add(new Paragraph());
			IParagraph paragraphTarget = textFrameShape.Paragraphs[idx++];
			paragraphTarget.ParagraphFormat.SpaceAfter = 20;
			paragraphTarget.Portions.Add(new Portion());
			paragraphTarget.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("TARGET.PATH", currentCulture) + ": " + compareOptions.diffHelper.ajfx()[0];
			paragraphTarget.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
			paragraphTarget.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
			paragraphTarget.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
			paragraphTarget.Portions[0].PortionFormat.FontHeight = 16;
		}

		textFrameShape.Paragraphs.Add(new Paragraph());
		// idx already points one past the last target line, so the version goes there; two targets
		// fill indices 3 and 4, and the version lands at 5.
		IParagraph paragraph3 = textFrameShape.Paragraphs[idx];
		paragraph3.ParagraphFormat.SpaceAfter = 20;
		paragraph3.Portions.Add(new Portion());
		paragraph3.Portions[0].Text = resources.__ne06704c2bec16abf367d6eb6("COMPARISON.VERSION", currentCulture) + compareOptions.diffHelper.ajfz();
		paragraph3.Portions[0].PortionFormat.FillFormat.FillType = FillType.Solid;
		paragraph3.Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
		paragraph3.Portions[0].PortionFormat.LatinFont = new FontData("Times New Roman");
		paragraph3.Portions[0].PortionFormat.FontHeight = 16;
	}

	/// <summary>
	/// Calculates height of the extended summary shape
	/// </summary>
	/// <param name="options">Comparison options</param>
	/// <returns>Height of the extended summary shape</returns>
	private static int GetExtendedSummaryHeight(CompareOptions options)
	{
		// The base of four lines covers the date, time, source and version paragraphs.
		var res = 4;
		if (options.diffHelper.ajfx().Count > 1)
		{
			var targetPaths = options.diffHelper.ajfx().Count;
			// Each target adds one line at 26 per line; for example, 3 targets give (4 + 3) * 26 =
			// 182.
			return (res + targetPaths) * 26;
		}
		// A single target line is added to the base at 28 per line, giving (4 + 1) * 28 = 140.
		return (res + 1) * 28;
	}

	/// <summary>
	/// Calculates count of inserted changes
	/// </summary>
	/// <param name="changes">Result which contains changes</param>
	/// <param name="options">Comparison options</param>
	/// <returns>Count of inserted changes</returns>
	private int CountInserted(List<ComparisonNode3> changes, CompareOptions options)
	{
		ComparisonNode3 groupChange = null;
		int result = 0;
		// Each node adds the annotations of a MeasuredElement whose change type is Inserted, plus
		// one for the node itself when it is Inserted. For example, an Inserted MeasuredElement
		// with two annotations, one of them Inserted, and no children counts 2.
		foreach (var change in changes)
		{
			groupChange = change;
			if (groupChange is MeasuredElement)
				foreach (var item in (groupChange as MeasuredElement).GetAnnotations())
					if (item.ReadChangeType() == ChangeType.Inserted)
						result++;
			if (change.ReadChangeType() == ChangeType.Inserted)
				result++;

			// Recursion follows ReadChildren when it is non-empty. GetChildNodes is followed only
			// when there are no such children and MarkNestedContent is on, so a node's subtree is
			// never counted twice.
			if (change.ReadChildren().Count > 0)
				result += this.CountInserted(change.ReadChildren(), options);
			else if (options.MarkNestedContent && change.GetChildNodes().Count > 0)
				result += CountInserted(change.GetChildNodes(), options);
		}
		return result;
	}

	/// <summary>
	/// Calculates count of deleted changes
	/// </summary>
	/// <param name="changes">Result which contains changes</param>
	/// <param name="options">Comparison options</param>
	/// <returns>Count of deleted changes</returns>
	private int CountDeleted(List<ComparisonNode3> changes, CompareOptions options)
	{
		ComparisonNode3 groupChange = null;
		int result = 0;
		// This counts the same way as CountInserted but matches ChangeType.Deleted. For example, a
		// Deleted node whose two ReadChildren are both Deleted counts 3.
		foreach (var change in changes)
		{
			groupChange = change;
			if (groupChange is MeasuredElement)
				foreach (var item in (groupChange as MeasuredElement).GetAnnotations())
					if (item.ReadChangeType() == ChangeType.Deleted)
						result++;
			if (change.ReadChangeType() == ChangeType.Deleted)
				result++;

			if (change.ReadChildren().Count > 0)
				result += CountDeleted(change.ReadChildren(), options);
			else if (options.MarkNestedContent && change.GetChildNodes().Count > 0)
				result += CountDeleted(change.GetChildNodes(), options);
		}
		return result;
	}

	/// <summary>
	/// Calculates count of changed styles
	/// </summary>
	/// <param name="changes">Result which contains changes</param>
	/// <param name="options">Comparison options</param>
	/// <returns>Count of changed styles</returns>
	private int CountChangedStyles(List<ComparisonNode3> changes, CompareOptions options)
	{
		ComparisonNode3 groupChange = null;
		int result = 0;
		// A node or annotation counts once when its __nede6a1b3054d31f030bd692f() list is
		// non-empty, however long that list is. Unlike the other two counters, this one recurses
		// only through ReadChildren and ignores MarkNestedContent.
		foreach (var change in changes)
		{
			groupChange = change;
			if (groupChange is MeasuredElement)
				foreach (var item in (groupChange as MeasuredElement).GetAnnotations())
					if (item.__nede6a1b3054d31f030bd692f().Count > 0)
						result++;
			if (change.__nede6a1b3054d31f030bd692f().Count > 0)
				result++;

			if (change.ReadChildren().Count > 0)
				result += CountChangedStyles(change.ReadChildren(), options);
		}
		return result;
	}
}
