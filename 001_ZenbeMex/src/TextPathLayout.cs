/*
 * Lays out text along path figures. The constructor normalizes the text, measures the whole block,
 * and splits it on line feeds into non-empty lines, reversing the line order for right-to-left
 * text. It then takes the path figures either from the group's single shape or from two default
 * horizontal edges. AssignLinesToPath shares the lines out among path slots, and
 * AssignCoordinatesToLines must run after it because it reads those per-slot counts. The Get
 * methods then map each line to its left and right figures and its bounds.
 */
using System;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Text path characters and splitting.
/// </summary>
internal sealed class TextPathLayout
{
	private readonly string[] mTextLines;
	private readonly PathFigure[] mPathPoints;
	private int[] mNumberOfCharsInLine;
	private int[] mNumberOfLine;
	private RectangleF[] mBoundsPerLine;
	private readonly bool mIsVerticalText;
	private readonly FontRun mFont;
	private readonly TextPathAlignment mTextAlignment;
	private float mMaxWidthOfLine;
	private readonly bool mIsRightToLeft;
	private readonly IFontResolver mFontResolver;

	internal TextPathLayout(TextPathAlignment textAlignment, string textString, GroupShape4 group, SizeF size1,
		FontRun font, IFontResolver fontResolver, bool isRightToLeft)
	{
		// The block is measured before the lines are placed because GetHorizontalPosition reads
		// its width through GetLayoutSize. AssignCoordinatesToLines later replaces only the
		// height.
		TextBlockSize = SizeF.Empty;
		mTextAlignment = textAlignment;
		mFont = font;
		mFontResolver = fontResolver;
		mIsRightToLeft = isRightToLeft;
		string textString1 = CharacterScripts.NormalizeText(textString);

		TextBlockSize = TextMeasurer2.MeasureText(textString1, mFont, mFontResolver, mIsRightToLeft);
		mTextLines = textString1.Split(ControlChar.Lf.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

		if (isRightToLeft)
		{
			Array.Reverse(mTextLines);
		}

		// Figures come from the shape's path only when the group holds exactly one child.
		// Otherwise the default pair of edges is used.
		DrawingShape shape = group.GetCount() == 1 ? (DrawingShape) group[0] : null;

		if (shape != null)
		{
			Brush4 path = PathBuilder2.Build(shape.GetPath(), true);

			mPathPoints = new PathFigure[path.GetFigureCount()];
			for (int i = 0; i < mPathPoints.Length; i++)
			{
				mPathPoints[i] = path.GetFigures()[i];
			}
		}
		else
		{
			// The default path is two figures, the top edge from (0, 0) to (width, 0) and the
			// bottom edge from (0, height) to (width, height). It also sets the flag that
			// UsesDefaultPath returns.
			mPathPoints = new PathFigure[2];

			mPathPoints[0] = new PathFigure();
			mPathPoints[0].GetPoints().Add(new CurveEvent(PointF.Empty, new PointF(size1.Width, 0)));

			mPathPoints[1] = new PathFigure();
			mPathPoints[1].GetPoints().Add(new CurveEvent(new PointF(0, size1.Height), new PointF(size1.Width, size1.Height)));

			mIsVerticalText = true;
		}

		AssignLinesToPath();
		AssignCoordinatesToLines();
	}

	private SizeF TextBlockSize;

	internal int GetLineCount()
	{
		return mTextLines.Length;
	}

	/// <summary>
	/// Gets the text of the line at the given index, or null if there is no such line.
	/// </summary>
	internal string GetLine(int lineIndex)
	{
		if (lineIndex > mTextLines.Length - 1)
			return null;

		return mTextLines[lineIndex];
	}

	internal PathFigure GetLeftPath(int lineIndex)
	{
		// With an even figure count, figures are paired per slot, so slot k uses figure 2k on the
		// left and 2k + 1 on the right. For example, with 4 figures slot 1 uses figures 2 and 3.
		// With an odd count, slot k uses figure k on both sides.
		int i = GetPathCount() % 2 == 0
			? mNumberOfLine[lineIndex] * 2
			: mNumberOfLine[lineIndex];
		return mPathPoints[i];
	}

	internal PathFigure GetRightPath(int lineIndex)
	{
		int i = GetPathCount() % 2 == 0
			? mNumberOfLine[lineIndex] * 2 + 1
			: mNumberOfLine[lineIndex];
		return mPathPoints[i];
	}

	internal RectangleF GetLineBounds(int lineIndex)
	{
		return mBoundsPerLine[lineIndex];
	}

	private int GetPathPoints()
	{
		// Returns the number of lines given to the first slot, or 0 when there are no slots.
		if (mNumberOfCharsInLine.Length != 0)
		{
			return mNumberOfCharsInLine[0];
		}

		return 0;
	}

	/// <summary>
	/// Create array whose length is the number of paths, content is the quantity of lines in each path.
	/// </summary>
	private void AssignLinesToPath()
	{
		// The slot count is half the figure count when it is even and the full count otherwise.
		// Lines are shared evenly, and the remainder goes one line each to the first slots. For
		// example, 5 lines over 4 figures gives 2 slots holding 3 and 2 lines.
		int linesCount = mTextLines.Length;
		int paths = GetPathCount() % 2 == 0 ? GetPathCount()/2 : GetPathCount();
		int extraLines = linesCount%paths;
		int linesPerPath = (linesCount - extraLines)/paths;
		mNumberOfCharsInLine = new int[paths];

		for (int i = 0; i < mNumberOfCharsInLine.Length; i++)
		{
			mNumberOfCharsInLine[i] = linesPerPath;
			if (extraLines > 0)
			{
				mNumberOfCharsInLine[i]++;
				extraLines--;
			}
		}
	}

	// Assigns lines to paths and computes the bounds of each line.
	private void AssignCoordinatesToLines()
	{
		mMaxWidthOfLine = 0; //maximum length of line
		SizeF sizeLine;
		float sumHeight;
		int count;
		int index;
		int numline = 0;
		mNumberOfLine = new int[mTextLines.Length];
		mBoundsPerLine = new RectangleF[mTextLines.Length];

		sumHeight = 0;
		index = 0;
		float maxHeight = float.MinValue;
		for (count = 0; count < mTextLines.Length; count++)
		{
			mTextLines[count] = GetTextLine(mTextLines[count]);

			if (count > index + mNumberOfCharsInLine[numline] - 1)
			{
				index += mNumberOfCharsInLine[numline];
				numline++;
			}

			mNumberOfLine[count] = numline;

			sizeLine = TextMeasurer2.MeasureText(mTextLines[count], mFont, mFontResolver, mIsRightToLeft);

			sumHeight = CalcYCoordinateLine(count, sumHeight, sizeLine);
			if (maxHeight < sumHeight)
			{
				maxHeight = sumHeight;
			}

			mBoundsPerLine[count] = new RectangleF(
				new PointF(GetHorizontalPosition(sizeLine.Width), sumHeight),
				sizeLine);
			if (mMaxWidthOfLine < mBoundsPerLine[count].Width)
			{
				mMaxWidthOfLine = mBoundsPerLine[count].Width;
			}
		}

		// The height is the largest line offset plus the font size, or zero when there are no
		// lines. The width keeps the layout width.
		TextBlockSize = new SizeF(GetLayoutSize().Width, mTextLines.Length == 0 ? 0 : maxHeight + mFont.GetSize());
	}

	/// <summary>
	/// Puts the directional runs of a line into visual order.
	/// </summary>
	private static string GetTextLine(string textLine)
	{
		// Visual order is built from bidi runs. Each right-to-left run has its characters
		// reversed. When the first run is right-to-left, every run is put in front of the result;
		// otherwise every run is appended. For example, an RTL run "abc" followed by "12" gives
		// "12cba".
		StringBuilder resultLine = new StringBuilder();

		bool fRtL;

		bool fAutoDetectCultureInfo = BidiAnalyzer.ContainsComplexScript(textLine);
		fRtL = false;

		foreach (BidiRun itemTextAnalyze in BidiAnalyzer.SplitIntoRuns(textLine, fAutoDetectCultureInfo))
		{
			if (resultLine.Length == 0)
			{
				fRtL = itemTextAnalyze.IsRightToLeft();
			}

			string strTrack = itemTextAnalyze.GetString();
			RunReader arrStrings = new RunReader(new string[] { strTrack });
			strTrack = arrStrings.Join();

			if (itemTextAnalyze.IsRightToLeft())
			{
				strTrack = ReverseString(strTrack);
			}

			if (fRtL)
			{
				resultLine.Insert(0, strTrack);
			}
			else
			{
				resultLine.Append(strTrack);
			}
		}
		return resultLine.ToString();
	}

	public static string ReverseString(string s)
	{
		char[] charArray = s.ToCharArray();
		Array.Reverse(charArray);
		return new string(charArray);
	}

	private float GetHorizontalPosition(float widthLine)
	{
		// The offset is measured against the layout width. With a width of 200 and a line of 80,
		// Center gives 60 and Right gives 120. Any other alignment gives 0.
		switch (mTextAlignment)
		{
			case TextPathAlignment.Center:
				return (GetLayoutSize().Width - widthLine)/2;
			case TextPathAlignment.Right:
				return (GetLayoutSize().Width - widthLine);
			default:
				return 0;
		}
	}

	private float CalcYCoordinateLine(int number, float prevYsumHeight, SizeF sizeLine)
	{
		int numb = GetPathPoints();
		int numline = mNumberOfLine[number];

		// The first line of a slot starts at 0. The exception is a slot holding exactly one line
		// while the first slot holds more than one; that line is dropped by half its height.
		if (number == 0 || mNumberOfLine[number] != mNumberOfLine[number - 1])
		{
			if (mNumberOfCharsInLine[numline] != 1 || numb <= 1)
			{
				return 0;
			}

			return sizeLine.Height*0.5f;
		}

		{
			// Later lines step down by (first slot's line count − 1) / (this slot's line count −
			// 1) line heights. For example, with 3 lines in the first slot, height 20, and 2 lines
			// in this slot, the step is 2 × 20 = 40. This branch only runs for a second or later
			// line, so the divisor is at least 1.
			float numCharInLineNotZero = numb - 1;
			float calculatedNumberOfChar = mNumberOfCharsInLine[numline] - 1;
			return prevYsumHeight +
			       (numCharInLineNotZero/calculatedNumberOfChar)*
			       sizeLine.Height;
		}
	}

	internal bool UsesDefaultPath()
	{
		return mIsVerticalText;
	}

	internal SizeF GetLayoutSize()
	{
		return TextBlockSize;
	}

	internal float GetMaxWidth()
	{
		return mMaxWidthOfLine;
	}

	internal int GetPathCount()
	{
		return mPathPoints.Length;
	}
}
