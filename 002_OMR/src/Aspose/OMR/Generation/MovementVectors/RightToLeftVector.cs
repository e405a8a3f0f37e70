using System.Drawing;
using System.Linq;


namespace Aspose.OMR.Generation.MovementVectors
{
	/// <summary>
	/// ページをRight-to-left方向に読み込む
	/// </summary>
    internal sealed class RightToLeftVector : HorizontalMovementVector
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RightToLeftVector() : base()
		{

		}



		/// <summary>
		/// 与えられた座標を指定された数の行に分割します
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="amount"></param>
		/// <param name="interval"></param>
		/// <returns></returns>
		internal override System.Collections.Generic.List<Rectangle> DivideIntoSecondarySections(Rectangle rectangle, int amount, int interval = 0)
		{
			// The base splits in left-to-right order; the list is reversed so the first section is
			// the rightmost one, where right-to-left reading starts.
			var rectangles = base.DivideIntoSecondarySections(rectangle, amount, interval);
			rectangles.Reverse();

			return rectangles;
		}



		/// <summary>
		/// 与えられた座標を指定された数の行に分割します
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="amount"></param>
		/// <param name="interval"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		internal override System.Collections.Generic.List<Rectangle> DivideIntoSecondarySections(Rectangle rectangle, int amount, int interval, System.Collections.Generic.List<int> values)
		{
			// Same reversal as the overload without values, so the first section returned is
			// always the rightmost.
			var rectangles = base.DivideIntoSecondarySections(rectangle, amount, interval, values);
			rectangles.Reverse();

			return rectangles;
		}



		/// <summary>
		/// 文字列データの書き出し方向
		/// </summary>
		/// <param name="alignmentEnum"></param>
		/// <returns></returns>
		internal override StringFormat GetStringFormat(Config.Enums.AlignmentEnum alignmentEnum)
		{
			// A new StringFormat is built on every call, so callers may change it without
			// affecting other calls.
			StringFormat strformat = new StringFormat();

			switch (alignmentEnum)
			{
				// Left maps to Near and Right to Far; the right-to-left direction flag is added
				// only in DrawString, not here.
				case Config.Enums.AlignmentEnum.Center:
					strformat.Alignment = StringAlignment.Center;
					break;

				case Config.Enums.AlignmentEnum.Left:
					strformat.Alignment = StringAlignment.Near;
					break;

				case Config.Enums.AlignmentEnum.Right:
					strformat.Alignment = StringAlignment.Far;
					break;

				default:
					// Any alignment other than Center, Left or Right throws, so new enum members
					// must be added here.
					throw new System.NotImplementedException();
			}

			return strformat;
		}



		/// <summary>
		/// 文字列分割して横に行数値の設定 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="editableArea"></param>
		/// <param name="longWordHandling"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		/// <exception cref="ChildOverflowException"></exception>
		internal override Size SplitTextIntoLines(Graphics graphics, string text, Font font, Size editableArea, Config.Enums.LongWordHandling longWordHandling, out System.Collections.Generic.List<string> result)
		{
			// Spaces, ASCII and full-width commas and carriage returns all count as word breaks
			// and are dropped; each accepted word is re-joined with one trailing space. Empty
			// pieces are removed, so an empty or all-separator text yields one empty line.
			var extendedWords = text.Split(new string[] { " ", ",", "，", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);

			var index = 0;
			var currentString = string.Empty;
			result = new System.Collections.Generic.List<string>();

			// Splitting by word
			while (index < extendedWords.Length)
			{
				var currentWord = extendedWords[index];
				var extendedString = currentString + currentWord + " ";

				var size = MeasureString(graphics, extendedString, font);
				var success = false;


				// A zero or negative width leaves success false, so an area with no width never
				// accepts a word by fit alone; only the DrawOver rule below can accept it.
				if (editableArea.Width > 0)
				{
					success = size.Width < editableArea.Width;
				}

				// Height is only checked when positive; a zero height leaves the width result as
				// the answer.
				if (editableArea.Height > 0)
				{
					success = success && size.Height < editableArea.Height;
				}

				// The long-word rules apply only when the current line is still empty, meaning
				// even a single word fails to fit. Otherwise the word is pushed to a new line
				// instead.
				if (!success && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.DrawOver)
				{
					// Font is too big for this field, we are letting to fly out outside of
					// field boundaries to let at least one word be handled within field.
					// No exception is thrown in such case
					success = true;
				}

				if (!success && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.ThrowException)
				{
					// Font is too big for this field, we shall throw an exception
					throw new Exceptions.ChildOverflowException($"Word '{currentWord}' can not be written with font with size '{font.Size}'. You could try to reduce size of the font, increase editable area or handle long words manually. Editable area: Width = {editableArea.Width}, Height = {editableArea.Height}.");
				}

				// Hyphenation rewrites extendedWords in place and leaves index unchanged, so the
				// next pass retries the first piece of the split word.
				if (!success && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.Hyphenation)
				{
					SplitWordIntoMultiple(ref extendedWords, index, editableArea, size, graphics, font);
				}
				else if (success)
				{
					// Now, even though the word in current position is accepted with current style settings, we need to
					// ensure that it fits in by the secondary axis - therefore, continue only if
					// we have not switched to another row when this word has been added
					currentString = extendedString;
					index++;
				}
				else
				{
					// The line is closed without advancing index, so the same word is measured
					// again against an empty line. If nothing fits and the mode is none of the
					// three handled ones, this repeats without end.
					result.Add(currentString);
					currentString = string.Empty;
				}
			}

			// The last line is always added, so the result holds at least one entry, possibly
			// empty.
			result.Add(currentString);

			// Calculating secondary axis basing on new values
			var newSize = default(Size);
			// The secondary axis is taken from the editable area; the primary size grows from each
			// measured line below.
			newSize = SetSecondaryAxis(newSize, editableArea);

			foreach (var line in result)
			{
				var subSize = MeasureString(graphics, line, font);
				newSize = EnlargePrimary(newSize, subSize);
			}

			return newSize;
		}



		/// <summary>
		/// 分割した行幅の最大を指定
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="maxArea"></param>
		/// <param name="allocatedArea"></param>
		/// <param name="actualArea"></param>
		/// <param name="longWordHandling"></param>
		/// <param name="lines"></param>
		/// <param name="renderedRectangles"></param>
		/// <param name="invisibleRectangles"></param>
		/// <exception cref="ChildOverflowException"></exception>
		internal override void SplitTextIntoWrappedLines(Graphics graphics, string text, Font font, Rectangle maxArea, Rectangle allocatedArea, Rectangle actualArea, Config.Enums.LongWordHandling longWordHandling, out string[] lines, out Rectangle[] renderedRectangles, out Rectangle[] invisibleRectangles)
		{
			// Uses the same separators as SplitTextIntoLines, so both methods break text into
			// identical words.
			var extendedWords = text.Split(new string[] { " ", ",", "，", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);

			var index = 0;
			var currentString = string.Empty;
			var currentRectangle = System.Drawing.Rectangle.Empty;
			var result = new System.Collections.Generic.List<string>();
			var rectResult = new System.Collections.Generic.List<Rectangle>();
			var invisibleRectResult = new System.Collections.Generic.List<Rectangle>();

			var allocatedStartPoint = GetStartPoint(allocatedArea);
			var lastCalculatedPoint = allocatedStartPoint;
			var maxStartPoint = GetStartPoint(maxArea);
			var currentArea = Size.Empty;
			var originalRectangle = System.Drawing.Rectangle.Empty;

			// Splitting by word
			while (index < extendedWords.Length)
			{
				var currentWord = extendedWords[index];
				var extendedString = currentString + currentWord + " ";


				// While the cursor's Y lies inside actualArea the line uses the allocated area;
				// once it leaves, the larger maxArea is used, starting from its right edge.
				if (actualArea.Top <= lastCalculatedPoint.Y && lastCalculatedPoint.Y < actualArea.Bottom)
				{
					currentArea = allocatedArea.Size;
					lastCalculatedPoint = SetSecondaryAxis(lastCalculatedPoint, allocatedStartPoint);
				}
				else
				{
					currentArea = maxArea.Size;
					lastCalculatedPoint = SetSecondaryAxis(lastCalculatedPoint, maxStartPoint);
				}

				var extendedRectangle = Rectangle(lastCalculatedPoint, MeasureString(graphics, extendedString, font));
				originalRectangle = Rectangle(lastCalculatedPoint, currentArea);

				var parentRectSuccess = false;


				if (currentArea.Width > 0)
				{
					parentRectSuccess = extendedRectangle.Size.Width < currentArea.Width;
				}
				if (currentArea.Height > 0)
				{
					parentRectSuccess = parentRectSuccess && extendedRectangle.Size.Height < currentArea.Height;
				}


				// A word that touches actualArea while being placed beyond it counts as a failure
				// even if it fits the area's size.
				var intersects = actualArea.IntersectsWith(extendedRectangle);


				// With ThrowException, a first word on a line that runs into actualArea throws,
				// checked before the size test.
				if (intersects && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.ThrowException)
				{
					// Font is too big for this field, we shall throw an exception
					throw new Exceptions.ChildOverflowException($"Word '{currentWord}' can not be written with font with size '{font.Size}'. You could try to reduce size of the font, increase editable area or handle long words manually. Rectangle of the word was intersected with area outside allocated area of this element: AllocatedArea = {actualArea}.");
				}

				if (!parentRectSuccess && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.ThrowException)
				{
					// Font is too big for this field, we shall throw an exception
					throw new Exceptions.ChildOverflowException($"Word '{currentWord}' can not be written with font with size '{font.Size}'. You could try to reduce size of the font, increase editable area or handle long words manually. Editable area: Width = {currentArea.Width}, Height = {currentArea.Height}.");
				}

				if (!parentRectSuccess && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.Hyphenation)
				{
					// Font is too big for this field, we shall split word into several
					SplitWordIntoMultiple(ref extendedWords, index, currentArea, extendedRectangle.Size, graphics, font);
				}
				else
				{
					// Outside the hyphenation branch a word is placed only if it fits and does not
					// run into actualArea.
					var success = parentRectSuccess && !intersects;

					if (!success && string.IsNullOrWhiteSpace(currentString) && longWordHandling == Config.Enums.LongWordHandling.DrawOver)
					{
						// Font is too big for this field, let text exceed boundaries
						success = true;
					}

					if (success)
					{
						// Now, even though the word in current position is accepted with current style settings, we need to
						// ensure that it fits in by the secondary axis - therefore, continue only if
						// we have not switched to another row when this word has been added
						currentString = extendedString;
						currentRectangle = extendedRectangle;
						index++;
					}
					else
					{
						result.Add(currentString);
						rectResult.Add(currentRectangle);
						invisibleRectResult.Add(originalRectangle);

						currentString = string.Empty;
						// The cursor advances along the primary axis by the closed line's size, so
						// the next line starts directly after it. currentRectangle still holds the
						// previous line, so an empty closed line moves by that older height.
						lastCalculatedPoint = UpdatePrimaryAxis(lastCalculatedPoint, GetPrimaryValue(currentRectangle.Size));
					}
				}
			}

			// The last line is always added with its rectangles, so all three output arrays have
			// the same length.
			result.Add(currentString);
			rectResult.Add(currentRectangle);
			invisibleRectResult.Add(originalRectangle);


			// Calculating secondary axis basing on new values
			foreach (var line in result)
			{
				var subRect = MeasureString(graphics, line, font);
				// allocatedArea is a value parameter, so this enlargement is not seen by the
				// caller.
				allocatedArea.Size = EnlargePrimary(allocatedArea.Size, subRect);
			}


			lines = result.ToArray();
			renderedRectangles = rectResult.ToArray();
			invisibleRectangles = invisibleRectResult.ToArray();
		}



		/// <summary>
		/// Obsolete
		/// </summary>
		/// <param name="source"></param>
		/// <param name="x"></param>
		/// <param name="alignmentEnum"></param>
		/// <param name="rectangle"></param>
		/// <param name="bitmap"></param>
		/// <returns></returns>
		internal override Point AlignElementSecondaryObsolete(Point source, int x, Config.Enums.AlignmentEnum alignmentEnum, Rectangle rectangle, Bitmap bitmap)
		{
			var result = source;

			if (alignmentEnum == Config.Enums.AlignmentEnum.Left)
			{
				result.X = rectangle.Left + x;
			}
			else if (alignmentEnum == Config.Enums.AlignmentEnum.Center)
			{
				// Center here uses the whole bitmap width, not the rectangle, unlike Left and
				// Right.
				result.X = (bitmap.Width - x) / 2;
			}
			else if (alignmentEnum == Config.Enums.AlignmentEnum.Right)
			{
				result.X = rectangle.Right;
			}

			return result;
		}



		/// <summary>
		/// 文字の描画
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="brush"></param>
		/// <param name="rectangle"></param>
		/// <param name="strformat"></param>
		internal override void DrawString(Graphics graphics, string text, Font font, Brush brush, Rectangle rectangle, StringFormat strformat = null)
		{
			if (strformat == null)
			{
				strformat = new StringFormat();
			}

			// The right-to-left flag is ORed in, so flags already set by the caller are kept. A
			// StringFormat passed in is changed by this call.
			strformat.FormatFlags = strformat.FormatFlags | StringFormatFlags.DirectionRightToLeft;

			graphics.DrawString(text, font, brush, rectangle, strformat);
		}



		/// <summary>
		/// 文字の描画
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="brush"></param>
		/// <param name="point"></param>
		/// <param name="strformat"></param>
		internal override void DrawString(Graphics graphics, string text, Font font, Brush brush, Point point, StringFormat strformat = null)
		{
			if (strformat == null)
			{
				strformat = new StringFormat();
			}

			strformat.FormatFlags = strformat.FormatFlags | StringFormatFlags.DirectionRightToLeft;

			graphics.DrawString(text, font, brush, point, strformat);
		}



		/// <summary>
		/// 文字の書き出し基準モードを取得
		/// </summary>
		/// <returns></returns>
		internal override Config.Enums.AlignmentEnum GetDefaultAlignment()
		{
			return Config.Enums.AlignmentEnum.Right;
		}


		/// <summary>
		/// 終点を取得 
		/// </summary>
		/// <param name="parentRectangle"></param>
		/// <returns></returns>
		internal override Point GetLastPoint(Rectangle parentRectangle)
		{
			// For right-to-left flow the end point is the bottom-left corner and the start point
			// the top-right.
			var lastPoint = new Point(parentRectangle.Left, parentRectangle.Bottom);

			return lastPoint;
		}

		/// <summary>
		/// 開始地点を取得 
		/// </summary>
		/// <param name="parentRectangle"></param>
		/// <returns></returns>
		internal override Point GetStartPoint(Rectangle parentRectangle)
		{
			var startPoint = new Point(parentRectangle.Right, parentRectangle.Top);

			return startPoint;
		}


		/// <summary>
		/// 与えられた座標をx,対応移動する
		/// </summary>
		/// <param name="offsettingRect"></param>
		/// <param name="primaryAmount"></param>
		/// <param name="secondaryAmount"></param>
		/// <returns></returns>
		internal override Rectangle Offset(Rectangle offsettingRect, int primaryAmount, int secondaryAmount)
		{
			// Primary movement is negated on X so that positive amounts move leftward. Example:
			// primaryAmount 10 and secondaryAmount 5 shift the rectangle by (-10, +5).
			var value = 0 - primaryAmount;

			offsettingRect.Offset(value, secondaryAmount);

			return offsettingRect;
		}



		/// <summary>
		/// 与えらえた座標のサイズを対応方向で設定
		/// </summary>
		/// <param name="point"></param>
		/// <param name="subSecond"></param>
		/// <returns></returns>
		internal override Point UpdateSecondaryAxis(Point point, int subSecond)
		{
			// A positive subSecond moves the point left, matching right-to-left flow.
			point.X -= subSecond;

			return point;
		}


		/// <summary>
		/// 開始座標から最初の場所だけ除外した座標とそれだけの座標を戻す
		/// </summary>
		/// <param name="markupArea"></param>
		/// <param name="stampSize"></param>
		/// <param name="stampRectangle"></param>
		/// <param name="reminderRectangle"></param>
		internal override void SubractSecondaryFromStart(Rectangle markupArea, Size stampSize, out Rectangle stampRectangle, out Rectangle reminderRectangle)
		{
			// The stamp goes on the right end, where right-to-left flow begins. Example: area X 0
			// width 100 with a stamp width 30 gives a remainder at X 0 width 70 and a stamp at X
			// 70.
			reminderRectangle = markupArea;

			reminderRectangle.Width = markupArea.Width - stampSize.Width;

			stampRectangle = markupArea;

			stampRectangle.Size = stampSize;
			stampRectangle.X = reminderRectangle.Right;
		}


		/// <summary>
		/// 終端から最初の場所だけ除外した座標とそれだけの場所を戻す
		/// </summary>
		/// <param name="markupArea"></param>
		/// <param name="stampSize"></param>
		/// <param name="stampRectangle"></param>
		/// <param name="reminderRectangle"></param>
		internal override void SubractSecondaryFromEnd(Rectangle markupArea, Size stampSize, out Rectangle stampRectangle, out Rectangle reminderRectangle)
		{
			// Here the stamp stays at the left edge and the remainder is shifted right by the
			// stamp width.
			reminderRectangle = markupArea;

			reminderRectangle.Width = markupArea.Width - stampSize.Width;
			reminderRectangle.X += stampSize.Width;

			stampRectangle = markupArea;
			stampRectangle.Size = stampSize;
		}



		/// <summary>
		/// 座標を移動する
		/// </summary>
		/// <returns></returns>
		internal override Point Offset(Point point, int xOffset, int yOffset)
		{
			// X is subtracted so a positive xOffset moves toward the reading direction, which is
			// leftward.
			point.X -= xOffset;
			point.Y += yOffset;

			return point;
		}



		/// <summary>
		/// 座標を生成する
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="lineSize"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override Rectangle Rectangle(Point startPoint, Size lineSize)
		{
			Point point = startPoint;
			// startPoint is the right edge, so the rectangle extends leftward from it. Example:
			// start (200, 10) with width 50 gives a rectangle starting at X 150.
			point.X -= lineSize.Width;

			return new Rectangle(point, lineSize);
		}



		/// <summary>
		/// 座標にPaddingを算出して返す
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="paddingTop"></param>
		/// <param name="paddingRight"></param>
		/// <param name="paddingBottom"></param>
		/// <param name="paddingLeft"></param>
		/// <returns></returns>
		internal override Rectangle AddPadding(Rectangle rectangle, int paddingTop = 0, int paddingRight = 0, int paddingBottom = 0, int paddingLeft = 0)
		{
			Rectangle result = rectangle;


			// The right padding shifts X, and the right and top paddings both shrink the secondary
			// size; the bottom and left paddings shrink the primary size.
			result.X += paddingRight;
			result.Size = UpdateSecondaryAxis(result.Size, 0 - paddingRight);
			result.Size = UpdateSecondaryAxis(result.Size, 0 - paddingTop);


			result.Y += paddingBottom;
			result.Size = UpdatePrimaryAxis(result.Size, 0 - paddingBottom);
			result.Size = UpdatePrimaryAxis(result.Size, 0 - paddingLeft);

			return result;
		}



		/// <summary>
		/// 1つの座標が他の座標よりも小さい値になっている場合は真を返す
		/// </summary>
		/// <param name="firstPoint"></param>
		/// <param name="secondPoint"></param>
		/// <returns></returns>
		internal override bool IsLaterSecondary(Point firstPoint, Point secondPoint)
		{
			// In right-to-left flow a smaller X is later, so the comparison is reversed from the
			// left-to-right one.
			return firstPoint.X < secondPoint.X;
		}


		/// <summary>
		/// 1つの座標が他の座標以下になっている場合は真を返す
		/// </summary>
		/// <param name="firstPoint"></param>
		/// <param name="secondPoint"></param>
		/// <returns></returns>
		internal override bool IsLaterOrEqualSecondary(Point firstPoint, Point secondPoint)
		{
			return firstPoint.X <= secondPoint.X;
		}


		/// <summary>
		/// 数値の描画
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="brush"></param>
		/// <param name="rectangle"></param>
		/// <param name="strformat"></param>
		internal override void DrawNumber(Graphics graphics, string text, Font font, Brush brush, Rectangle rectangle, StringFormat strformat = null)
		{
			// The passed format is always replaced and no right-to-left flag is set, so numbers
			// are drawn in the default direction.
			strformat = new StringFormat();

			graphics.DrawString(text, font, brush, rectangle, strformat);
		}



		/// <summary>
		/// 終点の座標にしたい場合、副軸からoffsetを減算した値を返す
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		internal override Rectangle SetLastPointSecondary(Rectangle rectangle, Point offset)
		{
			Point point = GetLastPoint(rectangle);

			// The distance from the rectangle's left edge to offset's X is subtracted from the
			// secondary size, so the rectangle ends at offset's X.
			int num = point.X - offset.X;

			rectangle.Size = UpdateSecondaryAxis(rectangle.Size, num);

			return rectangle;
		}


		/// <summary>
		/// 次の副軸の長方形の位置を作成して戻す
		/// </summary>
		/// <param name="previousRectangle"></param>
		/// <returns></returns>
		internal override Rectangle GetNextSecondary(Rectangle previousRectangle)
		{
			// The next section starts at the previous one's left edge with zero width, ready to
			// grow leftward.
			return new Rectangle(previousRectangle.Left, previousRectangle.Top, 0, previousRectangle.Height);
		}


		/// <summary>
		/// 可変長の配列を反対順に連結する
		/// </summary>
		/// <param name="strings"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override string JoinString(params string[] strings)
		{
			// The pieces are joined in reverse order so that the visual order matches
			// right-to-left reading.
			return string.Join(string.Empty, strings.Reverse<string>());
		}
    }
}
