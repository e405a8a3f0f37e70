/*
 * Builds a recognition bubble from an AnswerScore cell by mapping the cell's rectangle through a
 * transform. The cell's Score and IsPositive values become the bubble's index and marked flag.
 */
using Aspose.OMR.Model.Elementary;
using Point = Aspose.OMR.Model.Elementary.Point;

internal sealed class ConfiguredBubble : Aspose.OMR.Model.Bubble
{
	private int index;

	private bool marked;

	internal ConfiguredBubble(
		string radName, BoundingBox bbox, string name, string pixelType)
		: base(radName, bbox, name, pixelType)
	{
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal bool IsMarked()
	{
		return marked;
	}

	internal void SetMarked(bool value)
	{
		marked = value;
	}

	internal static ConfiguredBubble CreateFromConfig(
		AnswerScore coord, double offsetX, double offsetY,
		string name, double[] transform)
	{
		// A missing BubbleWidth or BubbleHeight falls back to offsetX or offsetY; with Left 10,
		// Top 20, a null width and offsetX 5, the right edge is at 15.
		double num = coord.BubbleWidth ?? offsetX;
		double num3 = coord.BubbleHeight ?? offsetY;
		Point[] array = new Point[]
		{
			new Point(coord.Left, coord.Top),
			new Point(coord.Left, coord.Top + num3),
			new Point(coord.Left + num, coord.Top + num3),
			new Point(coord.Left + num, coord.Top)
		};
		// Corners pass through HomographyMath.TransformPoints, and BoundingBox receives them in
		// the order built above.
		Point[] array2 = HomographyMath.TransformPoints(array, transform);
		BoundingBox boundingBox = new BoundingBox(
			array2[0], array2[1], array2[2], array2[3]);
		string type = PdfFormFiller.DescribeCell(coord);
		ConfiguredBubble bubble = new ConfiguredBubble(type, boundingBox, name, coord.Value);
		bubble.SetIndex(coord.Score);
		bubble.SetMarked(coord.IsPositive);
		return bubble;
	}
}
