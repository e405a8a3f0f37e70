/*
 * Infers a paragraph's alignment from where its laid-out lines sit. A null paragraph, a paragraph
 * without lines and a single-line paragraph are all Justify. For several lines it checks, within 3
 * units, whether later lines start at the start limit, earlier lines end at the end limit and the
 * last line reaches the paragraph end. Classify maps these three answers to an alignment, and two
 * corrections follow.
 */
using ZenbeMex;
using System.Linq;

internal sealed class ParagraphAlignmentResolver
{
	private readonly DimensionEvaluator evaluator;

	public ParagraphAlignmentResolver(DimensionEvaluator evaluator)
	{
		this.evaluator = evaluator;
	}

	internal ParagraphAlignment GetAlignment(Paragraph4 paragraph)
	{
		if (paragraph?.GetLines()?.Count > 0)
		{
			ParagraphAlignment paragraphAlignment = ParagraphAlignment.Justify;
			System.Drawing.RectangleF bounds = paragraph.GetBounds();
			if (paragraph.GetLines().Count > 1)
			{
				bool startsAligned = true;
				bool endsAligned = true;
				int index;
				for (index = 0; index < paragraph.GetLines().Count; index++)
				{
					FrameSet frame = (FrameSet)paragraph.GetLines()[index];
					// The start limit is the paragraph start edge, pushed inward by a leading
					// obstacle if there is one (max for left-to-right, min for right-to-left). The
					// end limit works the same way with the trailing obstacle, with min and max
					// swapped.
					float leadingLimit = frame.IsRightToLeft() ? frame.GetLeadingObstacle().Left : frame.GetLeadingObstacle().Right;
					float trailingLimit = frame.IsRightToLeft() ? frame.GetTrailingObstacle().Right : frame.GetTrailingObstacle().Left;
					System.Drawing.RectangleF frameBounds = evaluator.GetContentBounds(frame);
					float start = (frame.GetLeadingObstacle().IsEmpty ? paragraph.GetStartEdge(false) : (frame.IsRightToLeft() ? System.Math.Min(leadingLimit, paragraph.GetStartEdge(false)) : System.Math.Max(leadingLimit, paragraph.GetStartEdge(false))));
					float end = (frame.GetTrailingObstacle().IsEmpty ? paragraph.GetEndEdge(true) : (frame.IsRightToLeft() ? System.Math.Max(trailingLimit, paragraph.GetEndEdge(true)) : System.Math.Min(trailingLimit, paragraph.GetEndEdge(true))));
					// The first line is left out of the start test and the last line out of the
					// end test, so the first line's start and the last line's end never affect
					// these two flags.
					if (index > 0)
					{
						// For right-to-left lines the start side is the right edge of the content
						// bounds.
						startsAligned &= FloatComparer.IsWithin(frame.IsRightToLeft() ? frameBounds.Right : frameBounds.Left, start, 3.0);
					}
					if (index < paragraph.GetLines().Count - 1)
					{
						endsAligned &= FloatComparer.IsWithin(frame.GetEndEdge(true), end, 3.0);
					}
				}
				FrameSet lastFrame = (FrameSet)paragraph.GetLines().Last();
				// The last line is measured against the far edge of the paragraph bounds, or
				// against a trailing obstacle edge that lies inside the paragraph end edge.
				float lastLimit = (paragraph.IsRightToLeft() ? bounds.Left : bounds.Right);
				float obstacleEdge = (lastFrame.IsRightToLeft() ? lastFrame.GetTrailingObstacle().Right : lastFrame.GetTrailingObstacle().Left);
				float paragraphEnd = paragraph.GetEndEdge(false);
				bool obstacleInside = (lastFrame.IsRightToLeft() ? (obstacleEdge > paragraphEnd) : (obstacleEdge < paragraphEnd));
				if (!lastFrame.GetTrailingObstacle().IsEmpty && obstacleInside)
				{
					lastLimit = obstacleEdge;
				}
				bool lastEndAligned = FloatComparer.IsWithin(lastFrame.GetEndEdge(true), lastLimit, 3.0);
				paragraphAlignment = Classify(startsAligned, endsAligned, lastEndAligned);
				// A two-line paragraph judged Justify whose last line falls short of its limit and
				// ends left of the first line becomes Left.
				if (paragraphAlignment == ParagraphAlignment.Justify && paragraph.GetLines().Count == 2 && !lastEndAligned && paragraph.GetLines().Last().GetRectangle().Right < paragraph.GetLines().First().GetRectangle().Right)
				{
					paragraphAlignment = ParagraphAlignment.Left;
				}
			}
			// A Center result becomes Justify when the first line starts at the smallest start
			// edge (within 0.1) and the first and last lines differ in width by more than 5.
			if (paragraphAlignment == ParagraphAlignment.Center && paragraph.GetLines().Count >= 2)
			{
				float firstStart = paragraph.GetLines().First().GetStartEdge(false);
				float firstWidth = paragraph.GetLines().First().GetWidth();
				float minStart = paragraph.GetLines().Min((LayoutItem item) => item.GetStartEdge(false));
				float lastWidth = paragraph.GetLines().Last().GetWidth();
				if (FloatComparer.IsWithin(firstStart, minStart, 0.1) && System.Math.Abs(firstWidth - lastWidth) > 5f)
				{
					paragraphAlignment = ParagraphAlignment.Justify;
				}
			}
			return paragraphAlignment;
		}
		return ParagraphAlignment.Justify;
	}

	/// <summary>
	/// Start and end aligned gives Justify; start only gives Left; end together with last end gives
	/// Right; every other combination, such as (false, true, false) or all false, gives Center.
	/// </summary>
	private static ParagraphAlignment Classify(bool startsAligned, bool endsAligned, bool lastEndAligned)
	{
		if (startsAligned && endsAligned)
		{
			return ParagraphAlignment.Justify;
		}
		return (startsAligned, endsAligned, lastEndAligned) switch
		{
			(true, false, _) => ParagraphAlignment.Left, 
			(false, true, true) => ParagraphAlignment.Right, 
			_ => ParagraphAlignment.Center, 
		};
	}
}
