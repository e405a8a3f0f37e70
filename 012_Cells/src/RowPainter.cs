/*
 * Draw takes the owner's touch-scrolling object and paints a filled, outlined background. It can
 * add a title, trimmed with an ellipsis, with a rule under it. It then lays the items out as
 * rounded boxes in a grid of RowCount items per line, starting at the cursor's index. When the
 * grid is taller than the area, it narrows the items and draws a scroll track with arrows and a
 * thumb. Canvas state is saved first and restored on both exit paths, which undoes the smoothing
 * changes made by GetShadowPen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Paints a titled panel of rounded items with a vertical scroll track.
/// </summary>
internal sealed class RowPainter : ShapeBase3
{
	/// <summary>
	/// Besides creating the pen, this switches the whole canvas to high-quality smoothing for any
	/// width of 2 or more. That setting stays in effect until the saved state is restored.
	/// </summary>
	private OutlinePen GetShadowPen(System.Drawing.Color cr, float w)
	{
		OutlinePen pen = new OutlinePen(cr, w);
		if (w >= 2)
		{
			GraphicsCanvas.SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode.HighQuality, true);
		}
		return pen;
	}

	internal override void Draw()
	{
		var obj = ShapeSettings.Owner.GetTouchScrolling();
		if (null == obj)
			return;

		// The saved state is restored only on the two exits after this point, so the early return
		// above leaves the canvas untouched.
		GraphicsState state = GraphicsCanvas.Save();
		GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);

		// The panel keeps the viewport origin but takes its size from the touch-scrolling object.
		RectangleF dataRect = new RectangleF(ShapeSettings.GetDataViewportRect().X, ShapeSettings.GetDataViewportRect().Y, obj.Width, obj.Height);

		dataRect.Width -= ShapeSettings.GetSheetView().ScrollbarThickness / 2f;
		GraphicsPath rectPath = new System.Drawing.Drawing2D.GraphicsPath();
		rectPath.AddRectangle(dataRect);
		// The border width equals the scrollbar thickness, so a thickness of 2 or more also turns
		// on high-quality smoothing.
		OutlinePen borderPen = this.GetShadowPen(obj.Style.Borders[BorderSide.LeftBorder].UIColor, ShapeSettings.GetSheetView().ScrollbarThickness);
		GraphicsCanvas.FillPath(new System.Drawing.SolidBrush(obj.Style.BackgroundColor), rectPath);
		GraphicsCanvas.DrawPath(borderPen, rectPath);

		float wMargin = obj.Margin;
		float hMargin = 5.0f;
		float bottomMargin = 6.0f;
		float textLeft = dataRect.X + wMargin;
		float top = dataRect.Y + hMargin;

		if (obj.ShowTitle)
		{
			FontSpec titleFont = obj.TitleStyle.Font;
			Font fontTitle = new Font(titleFont.FontName, (float)titleFont.FontSize, titleFont.FontStyle);
			string title = obj.Title;
			System.Drawing.SizeF titleSize = GraphicsCanvas.MeasureText(title, fontTitle, int.MaxValue, System.Drawing.StringFormat.GenericTypographic);

			// The title may use the width inside both margins, less a further 68 units.
			float wTitle = dataRect.Width - 2 * wMargin - 68;
			string trimmed = title;
			// Each pass drops one character and appends "...". If every character is removed,
			// "..." alone is drawn, even when it still does not fit.
			while (titleSize.Width > wTitle)
			{
				if (trimmed.Length == 0)
				{
					break;
				}
				trimmed = trimmed.Substring(0, trimmed.Length - 1);
				title = trimmed + "...";
				titleSize = GraphicsCanvas.MeasureText(title, fontTitle, int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
			}

			GraphicsCanvas.DrawText(title, fontTitle, new System.Drawing.SolidBrush(titleFont.Color), textLeft, top);
			top += (titleSize.Height + hMargin);

			//draw Line
			GraphicsCanvas.DrawLine(borderPen, textLeft, top, dataRect.Right - wMargin, top);
		}
		top += 5;

		float left = textLeft;
		float topBottom = top;

		// The item count, the number of items per line (rowCount) and the number of lines
		// (colCount) drive both the grid and the scroll track.
		int averageIndex = obj.Items.Count;
		int rowCount = obj.RowCount;
		// This is a ceiling division; for example, 10 items with rowCount 3 give 3 + 1 = 4 lines.
		int colCount = averageIndex / rowCount + (0 != (averageIndex % rowCount) ? 1 : 0);
		float widthSpace;
		if (rowCount <= 1)
		{
			widthSpace = 0;
		}
		else
		{
			// Leftover width is shared between the gaps. For example, a width of 300, a margin of
			// 10, an item width of 80 and rowCount 3 give (280 - 240) / 2 = 20.
			widthSpace = ((dataRect.Width - 2 * wMargin) - obj.ItemWidth * rowCount) / (rowCount - 1);
		}
		float topNext = 3.0f;

		// This is the bottom of the last line, without a trailing gap. For example, a start of 40
		// with ItemHeight 20 and 4 lines gives 40 + 23 * 4 - 3 = 129.
		float maxHeight = (topBottom + (obj.ItemHeight + topNext) * colCount) - topNext;

		float minScrollWidth = 18;
		float bt;
		// True when the full grid would pass the bottom limit; only then are the scroll track and
		// the narrowed items used.
		bool isEnough = maxHeight > (dataRect.Bottom - bottomMargin);
		// The cursor index is the first item drawn, and it also positions the thumb.
		int index = ((ScrollView)ShapeSettings.Owner).GetCursor().GetIndex();
		if (isEnough)
		{
			float left1 = dataRect.Right - minScrollWidth - wMargin;
			bt = dataRect.Bottom - top - bottomMargin;
			float arrowSize = 18;

			// This counts the whole lines that fit, adding one gap because the last line has none.
			// For example, a height of 100 with ItemHeight 20 gives 103 / 23 = 4.
			int maxIndex = (int)((dataRect.Bottom - top - bottomMargin + topNext) / (obj.ItemHeight + topNext));

			// On a short track the arrows shrink to share it; for example, bt = 30 gives an arrow
			// size of 14.
			if (arrowSize * 2 + 2 >= bt)
			{
				arrowSize = bt / 2 - 1;
			}

			if (bt > 0 && left1 > 0)
			{
				GraphicsCanvas.DrawRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.LightGray), left1, top, minScrollWidth, bt);

				if (arrowSize > 5)
				{
					//draw arrow
					GraphicsPath pathArrow = new System.Drawing.Drawing2D.GraphicsPath();
					// The chevron size scales with the arrow size against a base of 18, so an
					// arrow size of 18 gives a half-width of 4. The first figure points up near
					// the top of the track.
					float arrowScale = 4.0f * arrowSize / 18;
					float xArrow = left1 + minScrollWidth / 2 - arrowScale;
					float yArrow = top + arrowSize - 6.0f * arrowSize / 18;
					float xArrowRight = xArrow + arrowScale;
					float yArrowBottom = yArrow - arrowScale;
					float xArrowLeft = xArrowRight + arrowScale;

					pathArrow.AddLine(xArrow, yArrow, xArrowRight, yArrowBottom);
					pathArrow.AddLine(xArrowRight, yArrowBottom, xArrowLeft, yArrow);

					// The second figure points down and sits near the bottom of the track.
					float yArrowBottom1 = dataRect.Bottom - bottomMargin - 12.0f * arrowSize / 18;
					float yArrowTop1 = yArrowBottom1 + arrowScale;
					pathArrow.StartFigure();
					pathArrow.AddLine(xArrow, yArrowBottom1, xArrowRight, yArrowTop1);
					pathArrow.AddLine(xArrowRight, yArrowTop1, xArrowLeft, yArrowBottom1);

					GraphicsCanvas.DrawPath(this.GetShadowPen(System.Drawing.Color.Black, 1.5f), pathArrow);
				}

				// The thumb travels in the track between the arrows. Its length is the
				// visible-lines share of all lines, with a floor of 8.
				float barScaleMax = bt - arrowSize * 2;
				float barScaleMin = System.Math.Max(8, barScaleMax * maxIndex / colCount);

				float trackHeighth = top + arrowSize + barScaleMax * (index / rowCount) / colCount;

				// If the thumb does not fit between the arrows, a 2-unit white mark is drawn under
				// the top arrow instead, provided the arrows themselves fit.
				if (barScaleMin + arrowSize * 2 < bt)
				{
					GraphicsCanvas.DrawRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), left1, trackHeighth, minScrollWidth, barScaleMin);
				}
				else if (arrowSize * 2 < bt)
				{
					GraphicsCanvas.DrawRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), left1, top + arrowSize, minScrollWidth, 2);
				}
			}

			// When the track would begin left of the text start, no items are drawn.
			if (left1 < textLeft)
			{
				GraphicsCanvas.Restore(state);
				return;
			}
		}

		// Drawing starts at the cursor index and stops once a line would start at or below the
		// bottom limit.
		for (int arg = index; arg < averageIndex; arg++)
		{
			if (topBottom >= dataRect.Bottom - bottomMargin)
				break;

			float itemW = obj.ItemWidth;
			float itemH = obj.ItemHeight;
			if (itemW > 0 && itemH > 0)
			{
				var item = (SymbolInfo)obj.Items[arg];
				GraphicsPath itemPath = new System.Drawing.Drawing2D.GraphicsPath();
				bool isEnd = false;
				if (isEnough)
				{
					// While scrolling, each item gives up its share of the track width plus 6; for
					// example, (18 + 6) / 3 = 8 with rowCount 3.
					itemW = obj.ItemWidth - (minScrollWidth + 6) / rowCount;
					// A line that crosses the limit is clipped to the remaining height and drawn
					// as an open shape with only its top corners rounded.
					if (topBottom + itemH + bottomMargin > dataRect.Bottom)
					{
						itemH = dataRect.Bottom - topBottom - bottomMargin;
						isEnd = true;
					}
				}

				float roundRectRadius = 4;
				if (isEnd)
				{
					RectangleF arcRect = new RectangleF(left, topBottom, roundRectRadius, roundRectRadius);
					itemPath.AddLine(left, topBottom + itemH, left, topBottom + roundRectRadius);
					itemPath.AddArc(arcRect, 180, 90);
					itemPath.AddLine(left + roundRectRadius, topBottom, left + itemW - roundRectRadius, arcRect.Y);
					arcRect.X = left + itemW - roundRectRadius;
					itemPath.AddArc(arcRect, 270, 90);
					itemPath.AddLine(left + itemW, topBottom + roundRectRadius, left + itemW, topBottom + itemH);
				}
				else
				{
					RectangleF arcRectEnd = new RectangleF(left, topBottom, roundRectRadius, roundRectRadius);
					itemPath.AddArc(arcRectEnd, 180, 90);
					arcRectEnd.X = left + itemW - roundRectRadius;
					itemPath.AddArc(arcRectEnd, 270, 90);
					arcRectEnd.Y = topBottom + itemH - roundRectRadius;
					itemPath.AddArc(arcRectEnd, 0, 90);
					arcRectEnd.X = left;
					itemPath.AddArc(arcRectEnd, 90, 90);
					itemPath.CloseFigure();
				}

				BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), rectPath);
				GraphicsCanvas.FillPath(new System.Drawing.SolidBrush(item.Target.BackgroundColor), itemPath);
				if (item.Target.IsFrameBorder)
				{
					GraphicsCanvas.DrawPath(this.GetShadowPen(item.Target.Borders[BorderSide.LeftBorder].UIColor, ShapeSettings.GetSheetView().ScrollbarThickness), itemPath);
				}

				FontSpec itemFont = item.Target.Font;
				if (!(string.IsNullOrEmpty(item.Name)))
				{
					Font font = new Font(itemFont.FontName, (float)itemFont.FontSize, itemFont.FontStyle);
					StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
					int startIndex = 0;
					int skipLen = 0;
					string text = string.Empty;
					string tempStr = string.Empty;
					float widthStr = 0;
					float widthTemp = 0;
					bool finished = false;
					// The width of "Aj" serves as a per-step estimate: each chunk length is the
					// remaining width divided by it. For example, a width of 100 and an estimate
					// of 14 give 7 characters.
					SizeF sizeD = GraphicsCanvas.MeasureText("Aj", font, int.MaxValue, strFormat);
					// Chunks are measured and added while the total stays below the item width.
					// The loop stops early when the estimate reaches zero or the next chunk would
					// pass the end of the name, in which case the whole name is taken.
					while (widthStr + widthTemp < itemW)
					{
						if (startIndex + skipLen >= item.Name.Length)
						{
							break;
						}
						startIndex += skipLen;
						skipLen = 0;
						text += tempStr;
						tempStr = string.Empty;
						widthStr += widthTemp;
						widthTemp = 0;
						skipLen = (int)((itemW - widthStr) / sizeD.Width);
						if (skipLen == 0)
						{
							finished = true;
							break;
						}
						if (startIndex + skipLen > item.Name.Length)
						{
							startIndex = item.Name.Length;
							text = item.Name;
							widthStr = GraphicsCanvas.MeasureText(text, font, int.MaxValue, strFormat).Width;
							finished = true;
							break;
						}
						tempStr = item.Name.Substring(startIndex, skipLen);
						SizeF sizeSkip = GraphicsCanvas.MeasureText(tempStr, font, int.MaxValue, strFormat);
						widthTemp = sizeSkip.Width;
					}
					// On a normal exit, the last measured chunk is still appended, so the text can
					// be wider than the item and is trimmed below.
					if (!finished)
					{
						if (startIndex + skipLen < item.Name.Length)
						{
							startIndex += skipLen;
							text += tempStr;
							widthStr += widthTemp;
						}
						else
						{
							startIndex = item.Name.Length;
							text = item.Name;
							widthStr += widthTemp;
						}
					}
					string showText = text;
					string trySubStr = text;
					SizeF textSize = new SizeF(widthStr, sizeD.Height);
					// The first pass uses the summed chunk widths; later passes measure the text
					// again. Characters are removed with "..." appended until the width plus 2
					// fits inside both margins, and once the text becomes "..." no further suffix
					// is added.
					while (trySubStr.Length > 0 && textSize.Width + 2 > (itemW - 2 * wMargin))
					{
						trySubStr = trySubStr.Substring(0, trySubStr.Length - 1);
						if (showText.Length > 0 && showText != "  " && showText != "..." && showText != "...")
						{
							showText = trySubStr + "...";
						}
						else
						{
							showText = trySubStr;
						}
						if (showText == "...")
						{
							trySubStr = "...";
						}
						textSize = GraphicsCanvas.MeasureText(showText, font, int.MaxValue, strFormat);
					}
					// Centering uses the unclipped ItemHeight, so text on a clipped last line can
					// start below the clipped box.
					float textTop = topBottom + System.Math.Max(0, (obj.ItemHeight - textSize.Height) / 2);
					RectangleF textRect = new RectangleF(left + wMargin, textTop, System.Math.Max(textSize.Width, itemW), System.Math.Max(itemH - (textTop - topBottom), textSize.Height));
					if (showText.Length > 0 && textRect.Y < dataRect.Bottom - bottomMargin)
					{
						GraphicsCanvas.DrawText(showText, font, new System.Drawing.SolidBrush(itemFont.Color), textRect);
					}
				}
			}
			// Line breaks follow the absolute item number (arg + 1), not the count of items drawn.
			// The line advance uses the possibly clipped itemH.
			if ((arg + 1) % obj.RowCount == 0)
			{
				left = textLeft;
				topBottom = topBottom + (itemH + topNext);
			}
			else
			{
				left = left + (itemW + widthSpace);
			}
		}
		GraphicsCanvas.Restore(state);
	}
}
