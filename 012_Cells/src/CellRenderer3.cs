/*
 * Sizes and paints the label of one point of one series, built from the series name, the category,
 * the value and the size, plus helpers for value formatting, highlight colours, rotated text and
 * leader lines. MeasureCellText and PaintCellContent each rebuild the category, value and size
 * strings from the series, axis and point. They then either join those strings with the label's
 * separator, fill tokens in the label's own text, or lay out its styled runs. Measuring stores the
 * padded, unrotated box size in label.atnp and returns that box's bounding size after rotation.
 * Painting centres a box of the stored atnp size in the cell, so a label must be measured before
 * it is painted. The remaining static helpers format values, pick highlight colours, draw rotated
 * text and connector lines, and map chart types to default label positions.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal struct CellRenderer3
{
	/// <summary>
	/// Inset in pixels between the label box edge and its text or legend key, applied on each side.
	/// Measuring adds it and painting subtracts it, so both must see the same value; the size
	/// stored in label.atnp was computed with whatever value was in force at measure time.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal static int Padding = 2;

	/// <summary>
	/// Returns the rotated bounding size of a point's label and records the unrotated padded size
	/// in label.atnp for PaintCellContent. Returns 0 by 0 when ajdq() is false or the point is a
	/// hidden stacked point. maxSize, when not SizeF.Empty, replaces the default wrapping area.
	/// useRootCategory climbs category items to their topmost parent before reading values.
	/// </summary>
	internal static SizeF MeasureCellText(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, int reserved, SizeF maxSize, bool useRootCategory)
	{
		DataLabel2 label;
		string text;
		ChartArea chart;
		ShapeNode3 point;
		ITextStyle style;
		string numberFormat;
		double value;
		string categoryText;
		ArrayList displayCategories;
		string valueText;
		double width;
		bool sourceLinked, useSourceFormat = false;
		// Resolves the series, its chart area, the point at pointIndex and that point's label. The
		// label object is written to further down (text, style runs, atnp), so measuring changes
		// it.
		Series series = seriesCollection.aeyn(seriesIndex);
		chart = series.kmm();
		point = series.knl().aqjd(pointIndex);
		label = point.GetLineFormat();
		if (!label.ajdq())
		{
			return new SizeF(0, 0);
		}
		if (IsHiddenStackedPoint(point))
		{
			return new SizeF(0, 0);
		}
		ArrayList categories;
		bool useCategoryItems = false;
		// An aaxf() of 0 takes the aeyh flag and the aeyn list; any other value takes aeyi and
		// aeyo. In that second case, when chart.adcn().aaxp() is false and items are in use, the
		// displayed values come from aeyq while the values used for type checks still come from
		// aeyo.
		if (axis.aaxf() == 0)
		{
			useCategoryItems = chart.addj().aeyh;
			categories = chart.addj().aeyn();
			displayCategories = categories;
		}
		else
		{
			useCategoryItems = chart.addj().aeyi;
			categories = chart.addj().aeyo();
			displayCategories = categories;
			if (!chart.adcn().aaxp() & useCategoryItems)
			{
				displayCategories = chart.addj().aeyq();
			}
		}
		numberFormat = label.ajdv();
		sourceLinked = label.ajdx();
		useSourceFormat = label.ajdw();
		bool negativeCategory = false;
		ValueHolderBase displayHolder;
		ValueAxis valueAxis;
		bool negativeValue, zeroValue;
		TextAlignment2 horizontalAlignment, verticalAlignment;
		double height;
		Size textSize;
		Color textColor;
		BoxEntity formulaBox;
		double radians;
		string seriesName = series.knd();
		categoryText = string.Empty;
		// For series whose kpb() type is Scatter or Bubble, the category text is the point's own
		// GetValue() formatted, not an axis entry. With source formatting, the point's GetText()
		// format and GetIsLocked() flag are used instead, and only then can the category be marked
		// negative.
		if (IsTimeKind(series.kpb()))
		{
			object pointValue = point.GetValue();
			categoryText = FormatValue(chart.adex(), pointValue, numberFormat, sourceLinked, chart.aded());
			if (useSourceFormat)
			{
				categoryText = FormatValue(chart.adex(), pointValue, point.GetText(), point.GetIsLocked(), chart.aded());
				negativeCategory = IsNegativeHighlight(pointValue, point.GetText());
			}
		}
		else
		{
			if (useCategoryItems)
			{
				// Both lookups fall back to an empty caption and false when pointIndex is past the
				// display list, so a short list does not throw here. With source formatting, the
				// item's caption becomes the number format and its visible flag the link flag for
				// the category text below.
				string caption = pointIndex < displayCategories.Count ? ((DataPoint)displayCategories[pointIndex]).GetCaption() : string.Empty;
				bool captionVisible = pointIndex < displayCategories.Count ? ((DataPoint)displayCategories[pointIndex]).GetVisible() : false;
				if (useSourceFormat)
				{
					numberFormat = caption;
					sourceLinked = captionVisible;
				}
				// Values are read only when pointIndex lies inside both lists; otherwise the
				// category text stays empty.
				if (pointIndex < displayCategories.Count && pointIndex < categories.Count)
				{
					ValueHolderBase categoryHolder = (DataPoint)categories[pointIndex];
					displayHolder = (DataPoint)displayCategories[pointIndex];
					// Each loop follows GetParent until it reaches a holder with no parent, so a
					// sub-item reports the value of its top-level group.
					if (useRootCategory)
					{
						for (; categoryHolder.GetParent() != null; categoryHolder = categoryHolder.GetParent())
						{
						}
						for (; displayHolder.GetParent() != null; displayHolder = displayHolder.GetParent())
						{
						}
					}
					object categoryValue = categoryHolder.GetValue();
					object displayValue = displayHolder.GetValue();
					int converted;
					// A double category value is formatted from the display holder; on a Waterfall
					// chart the category holder's caption replaces the number format first. Other
					// values are formatted too, except when TryConvertToInt fails and leaves a
					// negative out value, which gives empty text.
					if (categoryValue != null && Type.GetTypeCode(categoryValue.GetType()) == TypeCode.Double)
					{
						if (chart.addw() == ChartType2.Waterfall)
						{
							numberFormat = categoryHolder.GetCaption();
						}
						categoryText = FormatValue(chart.adex(), displayValue, numberFormat, sourceLinked, chart.aded());
					}
					else if (!AxisLabelLayout.TryConvertToInt(categoryValue, chart.aded(), out converted) && converted < 0)
					{
						categoryText = string.Empty;
					}
					else
					{
						categoryText = FormatValue(chart.adex(), displayValue, numberFormat, sourceLinked, chart.aded());
					}
					// Under source formatting, the negative check tests the category holder's
					// value against the format chosen above, which may be the item caption.
					if (useSourceFormat)
					{
						negativeCategory = IsNegativeHighlight(categoryValue, numberFormat);
					}
				}
				else
				{
					categoryText = string.Empty;
				}
			}
			else
			{
				// Without category items the text comes from the axis list aaur; an index past its
				// end gives empty text instead of throwing.
				categoryText = pointIndex >= axis.aaur.Count ? string.Empty : FormatValue(chart.adex(), axis.aaur[pointIndex], numberFormat, sourceLinked, chart.aded());
				if (pointIndex < axis.aaur.Count & useSourceFormat)
				{
					negativeCategory = IsNegativeHighlight(axis.aaur[pointIndex], numberFormat);
				}
			}
		}
		valueAxis = AxisGridPainter.SelectAxis(axis);
		negativeValue = false;
		zeroValue = false;
		// The raw point value is converted by the selected axis. When aaxl() is true it goes
		// through aaxp; otherwise it is multiplied by 10 to the power bonx(). Example: 2.5 with
		// bonx() of 3 becomes 2.5 × 1000 = 2500 before formatting.
		value = point.GetOpacity();
		value = valueAxis.aaxl() ? valueAxis.aaxp(value) : value;
		value = valueAxis.aaxl() ? value : value * Math.Pow(10, valueAxis.bxsb().bonx());
		valueText = string.Empty;
		// With source formatting, the value uses the point's own format (GetLabel) and link flag
		// (GetIsChecked); otherwise it uses the label format. The same format drives the negative
		// and zero checks, so the text and its colour agree.
		if (useSourceFormat)
		{
			valueText = FormatValue(chart.adex(), value, point.GetLabel(), point.GetIsChecked(), chart.aded());
			negativeValue = IsNegativeHighlight(value, point.GetLabel());
			zeroValue = IsZeroHighlight(value, point.GetLabel());
		}
		else
		{
			valueText = FormatValue(chart.adex(), value, numberFormat, sourceLinked, chart.aded());
			negativeValue = IsNegativeHighlight(value, numberFormat);
			zeroValue = IsZeroHighlight(value, numberFormat);
		}
		// A placeholder point shows its default value as plain ToString text with no number
		// format, while the highlight flags are recomputed against the label-level format.
		if (point.IsPlaceholder())
		{
			valueText = point.GetDefaultValue().ToString();
			negativeValue = IsNegativeHighlight(value, numberFormat);
			zeroValue = IsZeroHighlight(value, numberFormat);
		}
		// Size text formats GetOffset with the label format first. Under source formatting it is
		// replaced using the point's own format (GetName) and link flag (GetIsExpanded).
		string sizeText = FormatValue(chart.adex(), point.GetOffset(), numberFormat, sourceLinked, chart.aded());
		if (useSourceFormat)
		{
			sizeText = FormatValue(chart.adex(), point.GetOffset(), point.GetName(), point.GetIsExpanded(), chart.aded());
		}
		string separator = label.ajdl();
		Font font = label.atob().akvu();
		label.ajdm();
		horizontalAlignment = label.ajdn();
		verticalAlignment = label.ajdo();
		RectangleF layoutBounds, combinedBounds;
		SizeF legendKeySize = new SizeF(0, 0);
		if (label.ajdd())
		{
			legendKeySize = new SizeF(label.atoj(), label.atol());
		}
		// Default wrapping area is 20% of cdem wide (80% for Bar series) and 50% of cden high.
		// Example: cdem 500 and cden 300 give 100 by 150, or 400 by 150 for Bar. A non-empty
		// maxSize overrides both values.
		width = chart.cdem * 0.2f;
		if (series.knr() == ChartType2.Bar)
		{
			width = chart.cdem * 0.8f;
		}
		height = chart.cden * 0.5f;
		if (maxSize != SizeF.Empty)
		{
			width = maxSize.Width;
			height = maxSize.Height;
		}
		// angle is the rotation modulo 90 and keeps its sign, so 90, 180 and -90 all give 0 and
		// swap width and height, as does any angle beyond ±86. Between 55 and 86 degrees the width
		// becomes 20% of cdem times the absolute sine; below that it uses the absolute cosine.
		// Example: rotation 60 with cdem 500 gives 100 × 0.866 ≈ 86.6.
		double angle = label.ajdm() % 90;
		if (label.ajdm() != 0)
		{
			double angleRadians = label.ajdm() * Math.PI / 180;
			if (Math.Abs(angle) > 86 || angle == 0)
			{
				double swap = width;
				width = height;
				height = swap;
			}
			else if (Math.Abs(angle) > 55)
			{
				width = chart.cdem * 0.2f * Math.Abs(Math.Sin(angleRadians));
			}
			else
			{
				width = chart.cdem * 0.2f * Math.Abs(Math.Cos(angleRadians));
			}
		}
		// When ajeg() is false, the layout width is replaced by 10000 whatever the chart size or
		// maxSize.
		if (label.ajeg() == false)
		{
			width = 10000;
		}
		SizeF layoutSize = new SizeF((float)width, (float)height);
		text = string.Empty;
		// Clears the label's stored text when ajep() is null or its qbq flag is false; the
		// joined-text branch stores the rebuilt text again.
		if (label.ajep() == null || !label.ajep().qbq)
		{
			label.atob((string)null);
		}
		textSize = Size.Empty;
		textColor = label.atob().akvx();
		// Joined-text path: ajds() on and atoh() off. Red wins over white. A negative value with
		// values shown, or a negative category with categories shown, gives red; otherwise a zero
		// value with values shown gives white; otherwise the font colour is used.
		if (label.ajds() && !label.atoh())
		{
			if ((negativeValue && label.ajdf()) || (negativeCategory && label.ajdc()))
			{
				textColor = System.Drawing.Color.Red;
			}
			else if ((zeroValue && label.ajdf()))
			{
				textColor = System.Drawing.Color.White;
			}
			else
			{
				textColor = label.atob().akvx();
			}
			// Parts are appended in the fixed order series name, category, value, size, and the
			// separator goes in only once text is non-empty. Example: "S1", "Q1" and "5" with
			// separator ", " give "S1, Q1, 5". An empty series name leaves no leading separator.
			if (label.ajdg())
			{
				text += seriesName;
			}
			if (label.ajdc())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += categoryText;
			}
			if (label.ajdf())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += valueText;
			}
			if (label.ajdh())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += sizeText;
			}
			label.atob(text);
			// When ajdp() or ajdr() is set, the text is measured as a plain string. Otherwise it
			// becomes a single style run and is laid out by TextLayoutEngine3 with the same font,
			// colour and alignment settings that painting uses.
			if (label.ajdp() || label.ajdr())
			{
				textSize = TextLayoutHelper.MeasureTextBoundsF(label.atob().auwu().rnj(), text, 255, label.atob().akvu(), layoutSize, label.ajdn(), label.ajdo(), label.atoe(), chart.rno());
			}
			else
			{
				label.ajdz().Clear();
				label.ajdz().CreateStyle(text, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				TextAlignmentSettings alignment = new TextAlignmentSettings();
				alignment.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
				alignment.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
				layoutBounds = new TextLayoutEngine3(new RectangleF(0, 0, layoutSize.Width, layoutSize.Height), alignment, label.ajdz(), label.atob().akvu(), ExportHelper.IsStrictNumber(text), true){styleSource = label.atog(), fontUsageSink = chart.adfa().bnfe()}.Layout(label.atob().auwu().rnj(), chart.rno());
				// Rounds by adding 0.5 before truncating: 37.5 becomes 38 and 37.4 becomes 37.
				textSize = new Size((int)(layoutBounds.Width + 0.5), (int)(layoutBounds.Height + 0.5));
			}
		}
		else if (label.atoh())
		{
			// Styled-run path (atoh()). At most one token per run is replaced, the first found in
			// the order shown; two tokens map to category text and two to value text. Each run's
			// name is set to the substituted text, and the joined names only decide whether layout
			// treats the text as a strict number.
			string combinedText = string.Empty;
			for (int index = 0; index < label.ajdz().Count; index++)
			{
				style = label.ajdz()[index];
				if (style.GetName().IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					style.SetName(style.GetName().Replace(StringPool.Lookup(-188014080), seriesName));
				}
				else if (style.GetName().IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					style.SetName(style.GetName().Replace(StringPool.Lookup(-188014052), categoryText));
				}
				else if (style.GetName().IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					style.SetName(style.GetName().Replace(StringPool.Lookup(-188013846), valueText));
				}
				else if (style.GetName().IndexOf(StringPool.Lookup(-188013832)) >= 0)
				{
					style.SetName(style.GetName().Replace(StringPool.Lookup(-188013832), categoryText));
				}
				else if (style.GetName().IndexOf(StringPool.Lookup(-188013879)) >= 0)
				{
					style.SetName(style.GetName().Replace(StringPool.Lookup(-188013879), valueText));
				}
				combinedText += style.GetName();
			}
			TextAlignmentSettings combinedAlignment = new TextAlignmentSettings();
			combinedAlignment.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
			combinedAlignment.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
			combinedBounds = new TextLayoutEngine3(new RectangleF(0, 0, layoutSize.Width, layoutSize.Height), combinedAlignment, label.ajdz(), label.atob().akvu(), ExportHelper.IsStrictNumber(combinedText), true){styleSource = label.atog(), fontUsageSink = chart.adfa().bnfe()}.Layout(label.atob().auwu().rnj(), chart.rno());
			textSize = new Size((int)(combinedBounds.Width + 0.5), (int)(combinedBounds.Height + 0.5));
		}
		else
		{
			// Custom-text path uses the label's own text from ajdy(). Empty text is measured as
			// the same pooled string that GetSummaryLabel returns for LabelKind.Space. Otherwise
			// one token is replaced, the first found in the order shown.
			text = label.ajdy();
			if (string.IsNullOrEmpty(text))
			{
				if (label.ajds() && label.atoh() == false)
				{
					return SizeF.Empty;
				}
				textSize = TextLayoutHelper.MeasureRotatedTextSizeF(canvas, StringPool.Lookup(-187746057), 0, font, layoutSize, horizontalAlignment, verticalAlignment, chart.rno());
			}
			else
			{
				if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014080), seriesName);
				}
				else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014052), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013846), valueText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013832), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013879), valueText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013909)) >= 0)
				{
					// The formula token is filled from the first entry of ajep().qdw() only when
					// qdi() is an ArrayFormula and that list is non-empty; otherwise the token
					// stays in the text.
					formulaBox = label.ajep();
					if (formulaBox.qdi() is ArrayFormula && formulaBox.qdw() != null && formulaBox.qdw().Count > 0)
					{
						string arrayText = formulaBox.qdw()[0].bvjc().bhyk();
						text = text.Replace(StringPool.Lookup(-188013909), arrayText);
					}
				}
				if (label.ajdp() || label.ajdr())
				{
					textSize = TextLayoutHelper.MeasureTextBoundsF(label.atob().auwu().rnj(), text, 255, label.atob().akvu(), layoutSize, label.ajdn(), label.ajdo(), label.atoe(), chart.rno());
				}
				else
				{
					textSize = TextLayoutHelper.MeasureRotatedTextSizeF(canvas, text, 0, font, layoutSize, horizontalAlignment, verticalAlignment, chart.rno());
				}
			}
		}
		SizeF boxSize;
		// The box is the text plus 2 × Padding on each axis; a legend key adds its width and
		// another 2 × Padding. Example: text 50 by 12 and key 7 by 7 with Padding 2 give 50 + 7 +
		// 4 + 4 = 65 wide and 12 + 4 = 16 high. PaintCellContent removes the same amounts to get
		// back to 50 by 12.
		if (label.ajdd())
		{
			boxSize = new SizeF(textSize.Width + legendKeySize.Width, textSize.Height);
			boxSize.Width += 2 * CellRenderer3.Padding;
		}
		else
		{
			boxSize = new SizeF(textSize.Width, textSize.Height);
		}
		boxSize.Width += 2 * CellRenderer3.Padding;
		boxSize.Height += 2 * CellRenderer3.Padding;
		// This rounded, unrotated box is what PaintCellContent centres in the cell, so it must be
		// set by measuring before painting.
		label.atnp = new Size((int)(boxSize.Width + 0.5), (int)(boxSize.Height + 0.5));
		radians = label.ajdm() * Math.PI / 180;
		// Returns the axis-aligned bounds of the box rotated by ajdm() degrees. Example: 40 by 20
		// at 30 degrees gives width 40 × 0.866 + 20 × 0.5 + 0.5 ≈ 45.1, so 45, and height 40 × 0.5
		// + 20 × 0.866 + 0.5 ≈ 37.8, so 37. At 0 degrees it equals the box.
		int rotatedWidth = (int)(boxSize.Width * Math.Abs(Math.Cos(radians)) + boxSize.Height * Math.Abs(Math.Sin(radians)) + 0.5);
		int rotatedHeight = (int)(boxSize.Width * Math.Abs(Math.Sin(radians)) + boxSize.Height * Math.Abs(Math.Cos(radians)) + 0.5);
		return new SizeF(rotatedWidth, rotatedHeight);
	}

	/// <summary>
	/// Measures with the default wrapping area and without climbing to root categories.
	/// </summary>
	internal static SizeF MeasureCell(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, int reserved)
	{
		SizeF size = MeasureCellText(canvas, axis, seriesCollection, seriesIndex, pointIndex, reserved, SizeF.Empty, false);
		return size;
	}

	/// <summary>
	/// Same as MeasureCell but wraps within maxSize; passing SizeF.Empty gives the default area.
	/// </summary>
	internal static SizeF MeasureCellWithin(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, int reserved, SizeF maxSize)
	{
		SizeF size = MeasureCellText(canvas, axis, seriesCollection, seriesIndex, pointIndex, reserved, maxSize, false);
		return size;
	}

	/// <summary>
	/// The paint overloads convert integer bounds to float and default useRootCategory to false;
	/// all of them end in PaintCellContent.
	/// </summary>
	internal static void PaintCell(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, Rectangle bounds)
	{
		RectangleF boundsF = ImageTextHelper.ToRectangleF(bounds);
		PaintCellContent(canvas, axis, seriesCollection, seriesIndex, pointIndex, boundsF, false);
	}

	internal static void PaintCell(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, Rectangle bounds, bool useRootCategory)
	{
		RectangleF boundsF = ImageTextHelper.ToRectangleF(bounds);
		PaintCellContent(canvas, axis, seriesCollection, seriesIndex, pointIndex, boundsF, useRootCategory);
	}

	internal static void PaintCell(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF bounds)
	{
		PaintCellContent(canvas, axis, seriesCollection, seriesIndex, pointIndex, bounds, false);
	}

	/// <summary>
	/// Draws one point's label centred in bounds, using the box size that MeasureCellText stored in
	/// label.atnp. Nothing is drawn when the label is off, the point is a hidden stacked point, or
	/// the format is LabelFormat.Line. Text is rebuilt from the same category, value and size
	/// sources as in measuring. It is then painted as joined runs, as the label's styled runs, or
	/// as its custom text.
	/// </summary>
	internal static void PaintCellContent(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF bounds, bool useRootCategory)
	{
		DataLabel2 label;
		string text;
		ChartArea chart;
		ShapeNode3 point;
		string categoryText;
		double value;
		Color textColor;
		string numberFormat;
		ArrayList displayCategories;
		string valueText;
		Series series = seriesCollection.aeyn(seriesIndex);
		chart = series.kmm();
		point = series.knl().aqjd(pointIndex);
		label = point.GetLineFormat();
		if (!label.ajdq())
		{
			return;
		}
		if (IsHiddenStackedPoint(point))
		{
			return;
		}
		if (label.ajeh() == LabelFormat.Line)
		{
			return;
		}
		// bounds is passed by reference, so chart.adce may change it before anything below reads
		// it.
		chart.adce(ref bounds);
		bool sourceLinked, captionVisible;
		float centerX, centerY;
		bool useSourceFormat;
		string sizeText, separator;
		ArrayList categories;
		bool negativeCategory;
		ValueHolderBase displayHolder;
		ValueAxis valueAxis;
		bool useCategoryItems;
		ValueHolderBase categoryHolder;
		object categoryValue;
		bool negativeValue;
		Rectangle textRect;
		BoxEntity formulaBox;
		GraphicsState state;
		bool rotated;
		string seriesName;
		object pointValue;
		bool zeroValue;
		Font font;
		TextAlignment2 horizontalAlignment, verticalAlignment;
		int textX, textWidth;
		TextAlignmentSettings alignment, combinedAlignment;
		StringFormat format;
		TextAlignmentSettings runsAlignment;
		object displayValue;
		RectangleF backgroundRect;
		ArrayList runs;
		ItemList6 styles;
		string caption;
		bool numericText;
		int textY, textHeight;
		Color conditionalColor;
		string arrayText;
		Brush brush;
		bool numericRuns;
		RectangleF cellRect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		// Stores the cell rectangle truncated to integers on the label's atob() object. A width or
		// height that truncates to 0, such as 0.6, later skips the background.
		label.atob().bebl = new Rectangle((int)cellRect.X, (int)cellRect.Y, (int)cellRect.Width, (int)cellRect.Height);
		// The state saved here is handed back to the canvas at the end, after the text-hint change
		// and any rotation below.
		state = canvas.lpx();
		// Switches to antialiased text when CanOverflowCell returns true, unless that hint is
		// already set.
		if (CanOverflowCell(series, point, label, cellRect))
		{
			if (canvas.lqi() != TextRenderingHint.AntiAlias)
			{
				canvas.lpn(TextRenderingHint.AntiAlias, false);
			}
		}
		centerX = cellRect.X + cellRect.Width / 2f;
		centerY = cellRect.Y + cellRect.Height / 2f;
		Size boxSize = label.atnp;
		int converted;
		RectangleF legendKeyRect, runsRect;
		// Centres a box of the measured atnp size in the cell; the box may be larger than the
		// cell. Example: cell (100, 50, 60, 20) and atnp 40 by 16 give centre (130, 60) and box
		// (110, 52, 40, 16).
		RectangleF boxRect = new RectangleF(centerX - boxSize.Width / 2f, centerY - boxSize.Height / 2f, boxSize.Width, boxSize.Height);
		rotated = false;
		// For a rotated label, the origin moves to the cell centre and the canvas turns by -ajdm()
		// degrees. Rectangles built in cell coordinates are shifted by that centre further down to
		// match.
		if (label.ajdm() != 0)
		{
			rotated = true;
			canvas.lpt(centerX, centerY);
			canvas.lpn((float)(-label.ajdm()));
		}
		useCategoryItems = false;
		if (axis.aaxf() == 0)
		{
			useCategoryItems = chart.addj().aeyh;
			categories = chart.addj().aeyn();
			displayCategories = categories;
		}
		else
		{
			useCategoryItems = chart.addj().aeyi;
			categories = chart.addj().aeyo();
			displayCategories = categories;
			if (!chart.adcn().aaxp() & useCategoryItems)
			{
				displayCategories = chart.addj().aeyq();
			}
		}
		numberFormat = label.ajdv();
		sourceLinked = label.ajdx();
		useSourceFormat = label.ajdw();
		seriesName = series.knd();
		categoryText = string.Empty;
		negativeCategory = false;
		if (IsTimeKind(series.kpb()))
		{
			pointValue = point.GetValue();
			categoryText = FormatValue(chart.adex(), pointValue, numberFormat, sourceLinked, chart.aded());
			if (useSourceFormat)
			{
				categoryText = FormatValue(chart.adex(), pointValue, point.GetText(), point.GetIsLocked(), chart.aded());
				negativeCategory = IsNegativeHighlight(pointValue, point.GetText());
			}
		}
		else
		{
			if (useCategoryItems)
			{
				caption = pointIndex < displayCategories.Count ? ((DataPoint)displayCategories[pointIndex]).GetCaption() : string.Empty;
				captionVisible = pointIndex < displayCategories.Count ? ((DataPoint)displayCategories[pointIndex]).GetVisible() : false;
				if (useSourceFormat)
				{
					numberFormat = caption;
					sourceLinked = captionVisible;
				}
				if (pointIndex < displayCategories.Count && pointIndex < categories.Count)
				{
					categoryHolder = (DataPoint)categories[pointIndex];
					displayHolder = (DataPoint)displayCategories[pointIndex];
					if (useRootCategory)
					{
						for (; categoryHolder.GetParent() != null; categoryHolder = categoryHolder.GetParent())
						{
						}
						for (; displayHolder.GetParent() != null; displayHolder = displayHolder.GetParent())
						{
						}
					}
					categoryValue = categoryHolder.GetValue();
					displayValue = displayHolder.GetValue();
					if (categoryValue != null && Type.GetTypeCode(categoryValue.GetType()) == TypeCode.Double)
					{
						if (chart.addw() == ChartType2.Waterfall)
						{
							numberFormat = categoryHolder.GetCaption();
						}
						categoryText = FormatValue(chart.adex(), displayValue, numberFormat, sourceLinked, chart.aded());
					}
					else if (!AxisLabelLayout.TryConvertToInt(categoryValue, chart.aded(), out converted) && converted < 0)
					{
						categoryText = string.Empty;
					}
					else
					{
						categoryText = FormatValue(chart.adex(), displayValue, numberFormat, sourceLinked, chart.aded());
					}
					if (useSourceFormat)
					{
						negativeCategory = IsNegativeHighlight(categoryValue, numberFormat);
					}
				}
				else
				{
					categoryText = string.Empty;
				}
			}
			else
			{
				categoryText = pointIndex >= axis.aaur.Count ? string.Empty : FormatValue(chart.adex(), axis.aaur[pointIndex], numberFormat, sourceLinked, chart.aded());
				if (pointIndex < axis.aaur.Count & useSourceFormat)
				{
					negativeCategory = IsNegativeHighlight(axis.aaur[pointIndex], numberFormat);
				}
			}
		}
		valueAxis = AxisGridPainter.SelectAxis(axis);
		value = point.GetOpacity();
		value = valueAxis.aaxl() ? valueAxis.aaxp(value) : value;
		value = valueAxis.aaxl() ? value : value * Math.Pow(10, valueAxis.bxsb().bonx());
		negativeValue = false;
		zeroValue = false;
		if (useSourceFormat)
		{
			valueText = FormatValue(chart.adex(), value, point.GetLabel(), point.GetIsChecked(), chart.aded());
			negativeValue = IsNegativeHighlight(value, point.GetLabel());
			zeroValue = IsZeroHighlight(value, point.GetLabel());
		}
		else
		{
			valueText = FormatValue(chart.adex(), value, numberFormat, sourceLinked, chart.aded());
			negativeValue = IsNegativeHighlight(value, numberFormat);
			zeroValue = IsZeroHighlight(value, numberFormat);
		}
		if (point.IsPlaceholder())
		{
			valueText = point.GetDefaultValue().ToString();
		}
		sizeText = FormatValue(chart.adex(), point.GetOffset(), numberFormat, sourceLinked, chart.aded());
		if (useSourceFormat)
		{
			sizeText = FormatValue(chart.adex(), point.GetOffset(), point.GetName(), point.GetIsExpanded(), chart.aded());
		}
		separator = label.ajdl();
		font = label.atob().akvu();
		textColor = label.atob().akvx();
		horizontalAlignment = label.ajdn();
		verticalAlignment = label.ajdo();
		SizeF legendKeySize = new SizeF(label.atoj(), label.atol());
		// The background is drawn only when the stored cell rectangle has positive size. It
		// excludes the legend key strip: key width plus 2 × Padding is cut from the left.
		if (label.atob().bebl.Width > 0 && label.atob().bebl.Height > 0)
		{
			backgroundRect = new RectangleF(boxRect.X, boxRect.Y, boxRect.Width, boxRect.Height);
			if (label.ajdd())
			{
				backgroundRect.X += (int)(legendKeySize.Width + 2 * CellRenderer3.Padding);
				backgroundRect.Width -= (int)(legendKeySize.Width + 2 * CellRenderer3.Padding);
			}
			// In the rotated frame the background is moved by the truncated centre so it sits
			// around the origin.
			if (rotated)
			{
				backgroundRect.X -= (int)centerX;
				backgroundRect.Y -= (int)centerY;
			}
			// LabelFormat.Rectangle fills and outlines through the atob() objects auww and auwx;
			// any other format goes through PaintCellBackground.
			if (label.ajeh() == LabelFormat.Rectangle)
			{
				label.atob().auww().asub(backgroundRect);
				label.atob().auwx().cbll(backgroundRect);
			}
			else
			{
				PaintCellBackground(canvas, label, backgroundRect);
			}
		}
		// Example: box X 110 with centre X 130 becomes -20, and Y 52 with centre Y 60 becomes -8.
		if (rotated)
		{
			boxRect.X -= (int)centerX;
			boxRect.Y -= (int)centerY;
		}
		// The text area is the box inset by Padding on every side. A legend key is drawn in the
		// top-left corner, and the text area then starts after the key plus 2 × Padding, which
		// reverses the widths added in MeasureCellText.
		textX = (int)boxRect.X + CellRenderer3.Padding;
		textY = (int)boxRect.Y + CellRenderer3.Padding;
		textWidth = (int)boxRect.Width - 2 * CellRenderer3.Padding;
		textHeight = (int)boxRect.Height - 2 * CellRenderer3.Padding;
		if (label.ajdd())
		{
			legendKeyRect = new RectangleF(boxRect.X + CellRenderer3.Padding, boxRect.Y + CellRenderer3.Padding, legendKeySize.Width, legendKeySize.Height);
			ChartLayout2.axto(canvas, legendKeyRect, series, pointIndex);
			textX += (int)(legendKeySize.Width + 2 * CellRenderer3.Padding);
			textWidth -= (int)(legendKeySize.Width + 2 * CellRenderer3.Padding);
		}
		textRect = new Rectangle(textX, textY, textWidth, textHeight);
		text = string.Empty;
		// With no ajep(), the label's stored text is reset; the joined-text branch stores the
		// rebuilt text again.
		if (label.ajep() == null)
		{
			label.atob((string)null);
		}
		// Joined-text path. Each part, with its leading separator, becomes its own style run in
		// ajdz(), all in the chosen highlight colour, so the runs match the joined text piece by
		// piece. The run list is cleared first and cleared again after engine rendering.
		if (label.ajds() && label.atoh() == false)
		{
			label.ajdz().Clear();
			if ((negativeValue && label.ajdf()) || (negativeCategory && label.ajdc()))
			{
				textColor = System.Drawing.Color.Red;
			}
			else if ((zeroValue && label.ajdf()))
			{
				textColor = System.Drawing.Color.White;
			}
			else
			{
				textColor = label.atob().akvx();
			}
			if (label.ajdg())
			{
				text += seriesName;
				label.ajdz().CreateStyle(seriesName, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
			}
			if (label.ajdc())
			{
				if (text != string.Empty)
				{
					text = text + separator + categoryText;
					label.ajdz().CreateStyle(separator + categoryText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
				else
				{
					text += categoryText;
					label.ajdz().CreateStyle(categoryText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
			}
			if (label.ajdf())
			{
				if (text != string.Empty)
				{
					text = text + separator + valueText;
					label.ajdz().CreateStyle(separator + valueText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
				else
				{
					text += valueText;
					label.ajdz().CreateStyle(valueText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
			}
			if (label.ajdh())
			{
				if (text != string.Empty)
				{
					text = text + separator + sizeText;
					label.ajdz().CreateStyle(separator + sizeText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
				else
				{
					text += sizeText;
					label.ajdz().CreateStyle(sizeText, label.atob().akvu(), textColor, label.atob().becb(), RangeMode.Default, 0);
				}
			}
			label.atob(text);
			numericText = ExportHelper.IsStrictNumber(text);
			// When ajdp() or ajdr() is set, the text is drawn as a plain string with
			// label.atob().akvx() as colour; otherwise TextLayoutEngine3 renders the runs into
			// textRect.
			if (label.ajdp() || label.ajdr())
			{
				TextLayoutHelper.DrawTextRectangle(canvas, textRect, text, 255, label.atob().akvu(), label.atob().akvx(), label.ajdn(), label.ajdo(), label.atoe(), label.ajdu());
			}
			else
			{
				alignment = new TextAlignmentSettings();
				alignment.bdch(TextLayoutHelper.ToStringAlignment(label.ajdn()));
				alignment.bdci(TextLayoutHelper.ToStringAlignment(label.ajdo()));
				new TextLayoutEngine3(textRect, alignment, label.ajdz(), label.atob().akvu(), numericText, true){styleSource = label.atog(), fontUsageSink = chart.adfa().bnfe()}.Render(canvas, chart.rno());
				label.ajdz().Clear();
			}
		}
		else if (label.atoh())
		{
			combinedAlignment = new TextAlignmentSettings();
			combinedAlignment.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
			combinedAlignment.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
			TextLayoutEngine3 engine = new TextLayoutEngine3(textRect, combinedAlignment, label.ajdz(), label.atob().akvu(), label.ajea(), label.ajeg(), true);
			engine.styleSource = label.atog();
			if (label.atog() != null && !string.IsNullOrEmpty(label.ajdv()) && label.ajdv().ToLower().IndexOf(StringPool.Lookup(-187747500)) >= 0)
			{
				conditionalColor = GetConditionalColor(value, label.ajdv(), label.atog().tjj(), valueAxis);
				engine.SetColor(conditionalColor);
			}
			engine.fontUsageSink = chart.adfa().bnfe();
			if (!useRootCategory && series.kml(ChartType2.Treemap))
			{
				foreach (LayoutRun run in engine.items)
				{
					run.SetName(categoryText);
				}
			}
			engine.Render(canvas, chart.rno());
		}
		else
		{
			// Custom-text path: empty text draws nothing. One token is replaced, the first found
			// in the order shown, and this path also has a token for the size text. A negative
			// value or category turns the text red whichever parts are shown.
			text = label.ajdy();
			if (!string.IsNullOrEmpty(text))
			{
				if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014080), seriesName);
				}
				else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014052), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013846), valueText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013832), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013879), valueText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013909)) >= 0)
				{
					formulaBox = label.ajep();
					if (formulaBox.qdi() is ArrayFormula && formulaBox.qdw() != null && formulaBox.qdw().Count > 0)
					{
						arrayText = formulaBox.qdw()[0].bvjc().bhyk();
						text = text.Replace(StringPool.Lookup(-188013909), arrayText);
					}
				}
				else if (text.IndexOf(StringPool.Lookup(-188071529)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188071529), sizeText);
				}
				if (negativeCategory || negativeValue)
				{
					textColor = System.Drawing.Color.Red;
				}
				if (label.ajdp() || label.ajdr())
				{
					TextLayoutHelper.DrawTextRectangle(canvas, textRect, text, 255, label.atob().akvu(), label.atob().akvx(), label.ajdn(), label.ajdo(), label.atoe(), label.ajdu());
				}
				else
				{
					format = new StringFormat(StringFormat.GenericTypographic);
					format.Alignment = TextLayoutHelper.ToStringAlignment(horizontalAlignment);
					format.LineAlignment = TextLayoutHelper.ToStringAlignment(verticalAlignment);
					brush = new SolidBrush(textColor);
					// Text at exactly ±90 degrees gets one extra pixel of height.
					if (Math.Abs(label.ajdm()) == 90)
					{
						textRect.Height += 1;
					}
					numericRuns = ExportHelper.IsStrictNumber(text);
					// The text is split into runs using ajdu() and the label's atog() style. If
					// runs come back, they are turned into styles and drawn with
					// TextLayoutEngine3; otherwise the whole string is drawn with the typographic
					// StringFormat and a solid brush.
					runs = ExportHelper.SplitTextIntoRuns(text, label.ajdu(), (FontSpec)label.atog(), false);
					if (runs.Count > 0)
					{
						GraphicsState runsState = canvas.lpx();
						runsRect = new RectangleF(textRect.X, textRect.Y, textRect.Width, textRect.Height);
						if (label.ajdm() != 0)
						{
							centerX = runsRect.X + runsRect.Width / 2f;
							centerY = runsRect.Y + runsRect.Height / 2f;
							// For a rotated label, the run rectangle is re-centred on a new origin
							// with width and height swapped. Example: a 40 by 16 rectangle becomes
							// (-8, -20, 16, 40). runsState is handed back right after rendering.
							runsRect = new RectangleF(-runsRect.Height / 2f, -runsRect.Width / 2f, runsRect.Height, runsRect.Width);
							canvas.lpt(centerX, centerY);
							canvas.lpn((float)(-label.ajdm()));
						}
						styles = new ItemList6();
						ExportHelper.DrawRuns(runs, (ITextStyleCollection)styles, font, textColor, (IFlagSet)new CellStyleData());
						runsAlignment = new TextAlignmentSettings();
						runsAlignment.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
						runsAlignment.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
						new TextLayoutEngine3(runsRect, runsAlignment, (ITextStyleCollection)styles, font, numericRuns, true){styleSource = label.atog(), fontUsageSink = chart.adfa().bnfe()}.Render(canvas, chart.rno());
						canvas.lpn(runsState);
					}
					else
					{
						canvas.lpn(text, font, brush, textRect, format);
					}
					// The brush and StringFormat are created only on this branch and are disposed
					// here.
					brush.Dispose();
					format.Dispose();
				}
			}
		}
		// Hands the entry state back to the canvas, ending the rotation and text-hint changes made
		// above.
		canvas.lpn(state);
	}

	/// <summary>
	/// Chooses whether PaintCellContent switches to antialiased text, and returns false when the
	/// label's auww().bcgw() is false. If the cell lies inside addl().bebl and both adcp and addl
	/// report bcgw, it returns true, with two exceptions. The first is a filled chart type whose
	/// point has GetFrame().bcgw() false, a non-zero GetOpacity() and an inside position. The
	/// second is adei() set while adeb().acgg().bcgw() is false. A cell outside returns true only
	/// when adcp reports bcgw; all other cases return false.
	/// </summary>
	internal static bool CanOverflowCell(Series series, ShapeNode3 point, DataLabel2 label, RectangleF bounds)
	{
		if (label.atob().auww().bcgw() == false)
		{
			return false;
		}
		ChartArea chart = label.atob().auwu();
		Rectangle plotBounds = chart.addl().bebl;
		bool inside = ExportHelper.IsRectInside(bounds, plotBounds);
		if (inside)
		{
			if ((chart.adcp().auww().bcgw() && chart.addl().auww().bcgw()))
			{
				if (IsFilledChartType(series.knr()) && (point.GetFrame().bcgw() == false && point.GetOpacity() != 0 && IsInsidePosition(label.ajdi())))
				{
					return false;
				}
				if ((chart.adei() && chart.adeb().acgg().bcgw() == false))
				{
					return false;
				}
				return true;
			}
		}
		if (inside == false && chart.adcp().auww().bcgw())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The listed column, bar, area, bubble, pyramid, cylinder and cone types return true; line,
	/// pie, scatter, radar and any unlisted type return false.
	/// </summary>
	private static bool IsFilledChartType(ChartType2 chartType)
	{
		switch (chartType)
		{
			case ChartType2.Column:
			case ChartType2.ColumnStacked:
			case ChartType2.Column100PercentStacked:
			case ChartType2.Column3D:
			case ChartType2.Column3D100PercentStacked:
			case ChartType2.Column3DClustered:
			case ChartType2.Column3DStacked:
			case ChartType2.Bar:
			case ChartType2.Bar100PercentStacked:
			case ChartType2.Bar3D100PercentStacked:
			case ChartType2.Bar3DClustered:
			case ChartType2.Bar3DStacked:
			case ChartType2.BarStacked:
			case ChartType2.Area:
			case ChartType2.AreaStacked:
			case ChartType2.Area100PercentStacked:
			case ChartType2.Area3D:
			case ChartType2.Area3DStacked:
			case ChartType2.Area3D100PercentStacked:
			case ChartType2.Bubble:
			case ChartType2.Bubble3D:
			case ChartType2.Pyramid:
			case ChartType2.Pyramid100PercentStacked:
			case ChartType2.PyramidBar:
			case ChartType2.PyramidBar100PercentStacked:
			case ChartType2.PyramidBarStacked:
			case ChartType2.PyramidColumn3D:
			case ChartType2.PyramidStacked:
			case ChartType2.Cylinder:
			case ChartType2.Cylinder100PercentStacked:
			case ChartType2.CylinderStacked:
			case ChartType2.CylindricalBar:
			case ChartType2.CylindricalBar100PercentStacked:
			case ChartType2.CylindricalBarStacked:
			case ChartType2.CylindricalColumn3D:
			case ChartType2.Cone:
			case ChartType2.Cone100PercentStacked:
			case ChartType2.ConeStacked:
			case ChartType2.ConicalBar:
			case ChartType2.ConicalBar100PercentStacked:
			case ChartType2.ConicalBarStacked:
			case ChartType2.ConicalColumn3D:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Center, InsideBase and InsideEnd count as inside; every other position does not.
	/// </summary>
	private static bool IsInsidePosition(LabelPosition position)
	{
		if (position == LabelPosition.Center)
		{
			return true;
		}
		else if (position == LabelPosition.InsideBase)
		{
			return true;
		}
		else if (position == LabelPosition.InsideEnd)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// If the owner's knr() type is stacked or 100% stacked 2D column or bar, a point is hidden
	/// when it is a placeholder, or when its secondary unit is DataType.Null and it is read-only.
	/// If the owner's kpb() type is a stacked line, area or 3D column, only placeholders are
	/// hidden. Both label paths stop early for such points.
	/// </summary>
	private static bool IsHiddenStackedPoint(ShapeNode3 point)
	{
		ChartType2 chartType = point.GetOwner().aqjd().knr();
		ChartType2 seriesType = point.GetOwner().aqjd().kpb();
		if ((chartType == ChartType2.ColumnStacked || chartType == ChartType2.Column100PercentStacked || chartType == ChartType2.BarStacked || chartType == ChartType2.Bar100PercentStacked))
		{
			if (point.IsPlaceholder() || (point.GetSecondaryUnit() == DataType.Null && point.GetIsReadOnly()))
			{
				return true;
			}
		}
		if ((seriesType == ChartType2.LineStacked || seriesType == ChartType2.Line100PercentStacked || seriesType == ChartType2.AreaStacked || seriesType == ChartType2.Area100PercentStacked || seriesType == ChartType2.Column3DStacked || seriesType == ChartType2.Column3D100PercentStacked))
		{
			if (point.IsPlaceholder())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps a separator kind to its pooled separator string. Auto shares Comma's string, and any
	/// unlisted kind gives an empty string.
	/// </summary>
	internal static string GetSummaryLabel(LabelKind kind)
	{
		string result = string.Empty;
		switch (kind)
		{
			case LabelKind.Auto:
			case LabelKind.Comma:
				result = StringPool.Lookup(-187749600);
				break;
			case LabelKind.NewLine:
				result = StringPool.Lookup(-187721542);
				break;
			case LabelKind.Period:
				result = StringPool.Lookup(-187722366);
				break;
			case LabelKind.Semicolon:
				result = StringPool.Lookup(-187722347);
				break;
			case LabelKind.Space:
				result = StringPool.Lookup(-187746057);
				break;
		}
		return result;
	}

	/// <summary>
	/// Same mapping driven by the label's atod() kind, except for Auto. Auto picks the NewLine
	/// string when category (ajdc) and ajde are on while series name (ajdg) and value (ajdf) are
	/// off, and the Comma string otherwise.
	/// </summary>
	internal static string GetSummaryLabel(DataLabel2 label)
	{
		LabelKind kind = label.atod();
		string result = string.Empty;
		switch (kind)
		{
			case LabelKind.Auto:
				if (label.ajdc() && label.ajde() && !label.ajdg() && !label.ajdf())
				{
					result = StringPool.Lookup(-187721542);
				}
				else
				{
					result = StringPool.Lookup(-187749600);
				}
				break;
			case LabelKind.Comma:
				result = StringPool.Lookup(-187749600);
				break;
			case LabelKind.NewLine:
				result = StringPool.Lookup(-187721542);
				break;
			case LabelKind.Period:
				result = StringPool.Lookup(-187722366);
				break;
			case LabelKind.Semicolon:
				result = StringPool.Lookup(-187722347);
				break;
			case LabelKind.Space:
				result = StringPool.Lookup(-187746057);
				break;
		}
		return result;
	}

	/// <summary>
	/// Formats a value for a label. Null gives empty text, and a null format gives
	/// value.ToString(). The format kind comes from formatter.bryl(...).GetDefault(), except that
	/// one pooled format string is forced to General. Date-time formats turn Int32 and Double
	/// values into dates through ExportHelper.ToDateTimeFromSerial with the date1904 flag; every
	/// other case goes to NumberFormatter.muo with the raw value.
	/// </summary>
	internal static string FormatValue(Condition formatter, object value, string format, bool linked, bool date1904)
	{
		if (value == null)
		{
			return string.Empty;
		}
		if (format == null)
		{
			return value.ToString();
		}
		string result = string.Empty;
		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		FormatKind kind = formatter.bryl(format, false).GetDefault();
		if (format == StringPool.Lookup(-187826154))
		{
			kind = FormatKind.General;
		}
		if (kind == FormatKind.DateTime)
		{
			if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
			{
				DateTime date;
				if (typeCode == TypeCode.Int32)
				{
					date = ExportHelper.ToDateTimeFromSerial((int)value, date1904);
					// The integer 60 is formatted as a number rather than a date. When the format
					// contains 'd', one pooled substring in that result is replaced by another.
					if (System.Convert.ToInt32(value) == 60)
					{
						result = NumberFormatter.muo(formatter, value, format);
						if (format.IndexOf('d') >= 0 && result.IndexOf(StringPool.Lookup(-187769203)) >= 0)
						{
							result = result.Replace(StringPool.Lookup(-187769203), StringPool.Lookup(-188059258));
						}
						return result;
					}
					return NumberFormatter.muo(formatter, date, format, date1904);
				}
				else
				{
					date = ExportHelper.ToDateTimeFromSerial((double)value, date1904);
					return NumberFormatter.muo(formatter, date, format, date1904);
				}
			}
		}
		result = NumberFormatter.muo(formatter, value, format);
		return result;
	}

	/// <summary>
	/// Picks a text colour for Int32 or Double values; null values, other types and empty formats
	/// keep defaultColor. One section gives that section's catalog colour. With two or more
	/// sections the value is compared with a threshold, and the second section's colour is used
	/// below it. The threshold is 0 unless both of the first two sections carry conditions whose
	/// parsed thresholds pass DoubleComparer.olc. Example: "0;0" with value -3 uses the second
	/// section's colour. An empty result falls back to defaultColor.
	/// </summary>
	internal static Color GetConditionalColor(object value, string format, Color defaultColor, ValueAxis axis)
	{
		string[] sections;
		Color color = defaultColor;
		if (value != null)
		{
			if (string.IsNullOrEmpty(format))
			{
				return defaultColor;
			}
			TypeCode typeCode = Type.GetTypeCode(value.GetType());
			if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
			{
				if (format.ToLower().IndexOf(StringPool.Lookup(-188084122)) > 0)
				{
					color = Convert.ToDouble(value) < 0 ? Color.Red : defaultColor;
				}
			}
			if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
			{
				sections = format.Split(new char[] { ';' });
				if (sections.Length == 1)
				{
					color = axis.bxru().adex().bryl(sections[0], false).GetCatalog().aqbe();
				}
				else if (sections.Length >= 2)
				{
					IValueFactory positiveFormat = axis.bxru().adex().bryl(sections[0], false);
					Color positiveColor = positiveFormat.GetCatalog().aqbe();
					IValueFactory negativeFormat = axis.bxru().adex().bryl(sections[1], false);
					Color negativeColor = negativeFormat.GetCatalog().aqbe();
					double threshold = 0;
					string positiveCondition = positiveFormat.GetCatalog().aqbc();
					string negativeCondition = negativeFormat.GetCatalog().aqbc();
					if (string.IsNullOrEmpty(positiveCondition) == false && string.IsNullOrEmpty(negativeCondition) == false)
					{
						double positiveThreshold = ParseConditionThreshold(positiveCondition);
						double negativeThreshold = ParseConditionThreshold(negativeCondition);
						if (DoubleComparer.olc(positiveThreshold, negativeThreshold))
						{
							threshold = positiveThreshold;
						}
					}
					color = Convert.ToDouble(value) < threshold ? negativeColor : positiveColor;
				}
			}
		}
		if (color.IsEmpty)
		{
			return defaultColor;
		}
		return color;
	}

	/// <summary>
	/// Reads the number after the first of four pooled tokens found, tried in the order shown. The
	/// first two skip three characters past the match and the last two skip two. No match returns
	/// 0.
	/// </summary>
	private static double ParseConditionThreshold(string condition)
	{
		double result = 0;
		int index = -1;
		index = condition.IndexOf(StringPool.Lookup(-188071837));
		if (index >= 0)
		{
			return ParseLeadingNumber(condition.Substring(index + 3));
		}
		index = condition.IndexOf(StringPool.Lookup(-188071819));
		if (index >= 0)
		{
			return ParseLeadingNumber(condition.Substring(index + 3));
		}
		index = condition.IndexOf(StringPool.Lookup(-188071809));
		if (index >= 0)
		{
			return ParseLeadingNumber(condition.Substring(index + 2));
		}
		index = condition.IndexOf(StringPool.Lookup(-188071866));
		if (index >= 0)
		{
			return ParseLeadingNumber(condition.Substring(index + 2));
		}
		return result;
	}

	private static double ParseLeadingNumber(string text)
	{
		double number = 0;
		// The number must end at the terminator token and have at least one character before it.
		// Otherwise the result is 0. double.Parse uses the invariant culture and throws on text it
		// cannot read.
		int end = text.IndexOf(StringPool.Lookup(-187794014));
		if (end > 0)
		{
			number = double.Parse(text.Substring(0, end), System.Globalization.CultureInfo.InvariantCulture);
		}
		return number;
	}

	/// <summary>
	/// True only for a negative Int32 or Double whose lower-cased format contains the pooled token
	/// after its first character; a match at index 0 does not count. A null value, an empty format
	/// or any other type gives false.
	/// </summary>
	internal static bool IsNegativeHighlight(object value, string format)
	{
		if (value == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(format))
		{
			return false;
		}
		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
		{
			if (format.ToLower().IndexOf(StringPool.Lookup(-188084122)) > 0 && Convert.ToDouble(value) < 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only for an Int32 or Double exactly equal to 0 whose format contains the pooled token
	/// at any position. This check does not lower-case the format, unlike IsNegativeHighlight.
	/// </summary>
	internal static bool IsZeroHighlight(object value, string format)
	{
		if (value == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(format))
		{
			return false;
		}
		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
		{
			if (format.IndexOf(StringPool.Lookup(-188068204)) >= 0 && Convert.ToDouble(value) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True for Scatter and Bubble only. The label code then takes category text from the point's
	/// own value instead of the category list.
	/// </summary>
	internal static bool IsTimeKind(ChartType2 chartType)
	{
		if ((chartType == ChartType2.Scatter) || (chartType == ChartType2.Bubble))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Default label position per chart type: stacked, area and doughnut types centre; unstacked
	/// column, bar, cone, cylinder, pyramid and pie types go outside the end; line, scatter and
	/// bubble types go right; radar and any unlisted type centre.
	/// </summary>
	internal static LabelPosition GetCellKind(ChartType2 chartType)
	{
		switch (chartType)
		{
			case ChartType2.Area:
			case ChartType2.AreaStacked:
			case ChartType2.Area100PercentStacked:
			case ChartType2.Area3D:
			case ChartType2.Area3DStacked:
			case ChartType2.Area3D100PercentStacked:
			case ChartType2.BarStacked:
			case ChartType2.Bar100PercentStacked:
			case ChartType2.Bar3DStacked:
			case ChartType2.Bar3D100PercentStacked:
			case ChartType2.ColumnStacked:
			case ChartType2.Column100PercentStacked:
			case ChartType2.Column3DStacked:
			case ChartType2.Column3D100PercentStacked:
			case ChartType2.ConeStacked:
			case ChartType2.Cone100PercentStacked:
			case ChartType2.ConicalBarStacked:
			case ChartType2.ConicalBar100PercentStacked:
			case ChartType2.CylinderStacked:
			case ChartType2.Cylinder100PercentStacked:
			case ChartType2.CylindricalBarStacked:
			case ChartType2.CylindricalBar100PercentStacked:
			case ChartType2.Doughnut:
			case ChartType2.DoughnutExploded:
			case ChartType2.PyramidStacked:
			case ChartType2.Pyramid100PercentStacked:
			case ChartType2.PyramidBarStacked:
			case ChartType2.PyramidBar100PercentStacked:
				return LabelPosition.Center;

			case ChartType2.Bar:
			case ChartType2.Bar3DClustered:
			case ChartType2.Column:
			case ChartType2.Column3D:
			case ChartType2.Column3DClustered:
			case ChartType2.Cone:
			case ChartType2.ConicalBar:
			case ChartType2.ConicalColumn3D:
			case ChartType2.Cylinder:
			case ChartType2.CylindricalBar:
			case ChartType2.CylindricalColumn3D:
			case ChartType2.Pyramid:
			case ChartType2.PyramidBar:
			case ChartType2.PyramidColumn3D:
				return LabelPosition.OutsideEnd;

			case ChartType2.Bubble:
			case ChartType2.Bubble3D:
			case ChartType2.Line:
			case ChartType2.LineStacked:
			case ChartType2.Line100PercentStacked:
			case ChartType2.LineWithDataMarkers:
			case ChartType2.LineStackedWithDataMarkers:
			case ChartType2.Line100PercentStackedWithDataMarkers:
			case ChartType2.Line3D:
			case ChartType2.Scatter:
			case ChartType2.ScatterConnectedByCurvesWithDataMarker:
			case ChartType2.ScatterConnectedByCurvesWithoutDataMarker:
			case ChartType2.ScatterConnectedByLinesWithDataMarker:
			case ChartType2.ScatterConnectedByLinesWithoutDataMarker:
				return LabelPosition.Right;

			case ChartType2.Pie:
			case ChartType2.Pie3D:
			case ChartType2.PiePie:
			case ChartType2.PieExploded:
			case ChartType2.Pie3DExploded:
			case ChartType2.PieBar:
				return LabelPosition.OutsideEnd;

			case ChartType2.Radar:
			case ChartType2.RadarWithDataMarkers:
			case ChartType2.RadarFilled:
			default:
				return LabelPosition.Center;
		}
	}

	/// <summary>
	/// Converts integer bounds to float and forwards to the float overload.
	/// </summary>
	public static void DrawText(ChartArea chart, DataLabel2 label, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontalAlignment, TextAlignment2 verticalAlignment)
	{
		RectangleF boundsF = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		DrawText(chart, label, boundsF, text, rotation, font, color, horizontalAlignment, verticalAlignment);
	}

	/// <summary>
	/// Draws label text on the chart's own canvas from chart.rnj(), saving its state first and
	/// handing it back at the end. Address-like text is laid out as one style run through
	/// TextLayoutEngine3, using the label's font, colour and alignment instead of the arguments and
	/// ignoring rotation. All other text is drawn according to rotation.
	/// </summary>
	public static void DrawText(ChartArea chart, DataLabel2 label, RectangleF bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontalAlignment, TextAlignment2 verticalAlignment)
	{
		Canvas canvas = chart.rnj();
		StringFormat format;
		TextAlignmentSettings alignment;
		int angle;
		GraphicsState state = canvas.lpx();
		// Antialiasing is switched on only when both the chart's adcp().auww() and the label's
		// auww() report bcgw and the hint is not already AntiAlias.
		if ((label.atob().auwu().adcp().auww().bcgw()))
		{
			if ((label.atob().auww().bcgw()) && canvas.lqi() != System.Drawing.Text.TextRenderingHint.AntiAlias)
			{
				canvas.lpn(System.Drawing.Text.TextRenderingHint.AntiAlias, false);
			}
		}
		format = new StringFormat(StringFormat.GenericTypographic);
		format.Alignment = TextLayoutHelper.ToStringAlignment(horizontalAlignment);
		format.LineAlignment = TextLayoutHelper.ToStringAlignment(verticalAlignment);
		bool numericText = ExportHelper.IsStrictNumber(text);
		if (ExportHelper.IsAddressLike(text))
		{
			label.ajdz().Clear();
			label.ajdz().CreateStyle(text, label.atob().akvu(), label.atob().akvx(), label.atob().becb(), RangeMode.Default, 0);
			alignment = new TextAlignmentSettings();
			alignment.bdch(TextLayoutHelper.ToStringAlignment(label.ajdn()));
			alignment.bdci(TextLayoutHelper.ToStringAlignment(label.ajdo()));
			TextLayoutEngine3 engine = new TextLayoutEngine3(bounds, alignment, label.ajdz(), label.atob().akvu(), numericText, true);
			engine.styleSource = label.atog();
			engine.Render(canvas, chart.rno());
			label.ajdz().Clear();
		}
		else
		{
			// Branches on the absolute rotation but turns by -rotation, so 90 and -90 share the
			// swapped-rectangle path and turn in opposite directions.
			angle = Math.Abs(rotation);
			if (angle == 0)
			{
				using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, bounds, format);
			}
			else if (angle == 90)
			{
				canvas.lpt(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
				canvas.lpn((float)(-rotation));
				// At ±90 degrees the rectangle is rebuilt around the new origin with width and
				// height swapped, plus half a pixel of height. Example: 60 by 20 becomes (-10,
				// -30, 20, 60.5).
				bounds = new RectangleF(-bounds.Height / 2f, -bounds.Width / 2f, bounds.Height, bounds.Width);
				bounds.Height += 0.5f;
				using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, bounds, format);
			}
			else
			{
				// At other angles the text is measured without wrapping at the rectangle's
				// diagonal, then drawn in a rectangle of the measured size centred on the rotated
				// origin. Example: bounds 30 by 40 give a measuring width of 50. Setting
				// FormatFlags replaces any earlier flags rather than adding to them.
				double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2) + Math.Pow(bounds.Height, 2));
				format.FormatFlags = StringFormatFlags.NoWrap;
				SizeF textSize = canvas.lpn(text, font, (int)diagonal, format);
				canvas.lpt(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
				canvas.lpn((float)(-rotation));
				RectangleF textBounds = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
				using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, textBounds, format);
			}
		}
		format.Dispose();
		canvas.lpn(state);
	}

	/// <summary>
	/// Same rotation scheme for integer bounds, with the StringFormat copied from baseFormat when
	/// one is given. MeasureTrailingSpaces is added, but the other-angle branch then assigns NoWrap
	/// alone, which drops it. Canvas state is saved and handed back only in the rotated branches.
	/// </summary>
	public static void DrawRotatedText(Canvas canvas, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontalAlignment, TextAlignment2 verticalAlignment, StringFormat baseFormat)
	{
		StringFormat format;
		if (baseFormat == null)
		{
			format = new StringFormat();
		}
		else
		{
			format = new StringFormat(baseFormat);
		}
		format.Alignment = TextLayoutHelper.ToStringAlignment(horizontalAlignment);
		format.LineAlignment = TextLayoutHelper.ToStringAlignment(verticalAlignment);
		format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		GraphicsState state = null;
		int angle = Math.Abs(rotation);
		if (angle == 0)
		{
			using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, bounds, format);
		}
		else if (angle == 90)
		{
			state = canvas.lpx();
			// The centre uses integer division. Example: a 31 by 15 rectangle at (0, 0) turns
			// about (15, 7), and its swapped rectangle is (-7, -15, 15, 31).
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn((float)(-rotation));
			bounds = new Rectangle(-bounds.Height / 2, -bounds.Width / 2, bounds.Height, bounds.Width);
			using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, bounds, format);
			canvas.lpn(state);
		}
		else
		{
			state = canvas.lpx();
			double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2) + Math.Pow(bounds.Height, 2));
			format.FormatFlags = StringFormatFlags.NoWrap;
			SizeF textSize = canvas.lpn(text, font, (int)diagonal, format);
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn((float)(-rotation));
			RectangleF textBounds = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
			using (Brush textBrush = new SolidBrush(color)) canvas.lpn(text, font, textBrush, textBounds, format);
			canvas.lpn(state);
		}
		format.Dispose();
	}

	internal static void DrawConnector(Canvas canvas, ChartLineStyle style, Rectangle bounds, PointF anchor, float offset, RectangleF plotArea)
	{
		RectangleF boundsF = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		DrawConnector(canvas, style, boundsF, anchor, offset, plotArea);
	}

	/// <summary>
	/// Draws a leader line from the label box to anchor. GetRegion places the anchor around the
	/// box, and lines start at the mid-point of the facing side. Diagonal regions add a horizontal
	/// bend offset pixels out from the left or right side. The pen comes from style.cblm for the
	/// path, and both pen and path are disposed at the end.
	/// </summary>
	internal static void DrawConnector(Canvas canvas, ChartLineStyle style, RectangleF bounds, PointF anchor, float offset, RectangleF plotArea)
	{
		GraphicsPath path;
		OutlinePen pen;
		PointF bend;
		PointF leftMid = new PointF(bounds.Left, bounds.Top + bounds.Height / 2f);
		PointF topMid = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top);
		PointF rightMid = new PointF(bounds.Right, bounds.Top + bounds.Height / 2f);
		PointF bottomMid = new PointF(bounds.Left + bounds.Width / 2f, bounds.Bottom);
		int region = GetRegion(anchor, bounds);
		path = new GraphicsPath();
		bend = PointF.Empty;
		pen = null;
		switch (region)
		{
			// Region 0, with the anchor on or inside the box, draws nothing.
			case 0:
				break;
			case 1:
				path.AddLine(rightMid, anchor);
				pen = style.cblm(path);
				canvas.lpn(pen, path);
				break;
			// Right and below (2) or right and above (8): out horizontally by offset, then to the
			// anchor. Example: right mid-point (200, 50) with offset 10 bends at (210, 50).
			case 2:
			case 8:
				bend = new PointF(rightMid.X + offset, rightMid.Y);
				path.AddLine(rightMid, bend);
				path.AddLine(bend, anchor);
				pen = style.cblm(path);
				canvas.lpn(pen, path);
				break;
			case 3:
				path.AddLine(bottomMid, anchor);
				pen = style.cblm(path);
				canvas.lpn(pen, path);
				break;
			case 4:
			case 6:
				bend = new PointF(leftMid.X - offset, leftMid.Y);
				path.AddLine(leftMid, bend);
				path.AddLine(bend, anchor);
				pen = style.cblm(path);
				canvas.lpn(pen, path);
				break;
			// Left and level (5): skipped for Bubble charts when anchor.Y - leftMid.Y is under 7.5
			// and leftMid.X - anchor.X is under 22.5. Example: mid-point (100, 50) and anchor (90,
			// 55) give 5 and 10, so no line is drawn.
			case 5:
				if (style.cbll().addw() != ChartType2.Bubble || (!(anchor.Y - leftMid.Y < 7.5) || !(leftMid.X - anchor.X < 22.5)))
				{
					path.AddLine(leftMid, anchor);
					pen = style.cblm(path);
					canvas.lpn(pen, path);
				}
				break;
			// Above (7): drawn only when a plot area is given and the box's top mid-point lies
			// below that area's bottom edge.
			case 7:
				if (!plotArea.IsEmpty)
				{
					if (topMid.Y > plotArea.Bottom)
					{
						path.AddLine(topMid, anchor);
						pen = style.cblm(path);
						canvas.lpn(pen, path);
					}
				}
				break;
		}
		if (pen != null)
		{
			pen.Dispose();
		}
		path.Dispose();
	}

	/// <summary>
	/// Classifies point against bounds. To the right gives 2 below, 8 above and 1 level; to the
	/// left gives 4 below, 6 above and 5 level; horizontally within gives 3 below, 7 above and 0
	/// inside. Comparisons are strict, so a point on an edge counts as within. Example: bounds (0,
	/// 0, 10, 10) and point (15, -5) give 8.
	/// </summary>
	private static int GetRegion(PointF point, RectangleF bounds)
	{
		int region = 0;
		if (bounds.Right < point.X)
		{
			if (bounds.Bottom < point.Y)
				region = 2;
			else
			{
				if (bounds.Top > point.Y)
					region = 8;
				else
					region = 1;
			}
		}
		else if (bounds.Left > point.X)
		{
			if (bounds.Bottom < point.Y)
				region = 4;
			else
			{
				if (bounds.Top > point.Y)
					region = 6;
				else
					region = 5;
			}
		}
		else if (bounds.Bottom < point.Y)
			region = 3;
		else if (bounds.Top > point.Y)
			region = 7;
		else
			region = 0;
		return region;
	}

	internal static void PaintCellBackground(Canvas canvas, DataLabel2 label, Rectangle bounds)
	{
		RectangleF boundsF = ExportHelper.ToRectangleF(bounds);
		PaintCellBackground(canvas, label, boundsF);
	}

	/// <summary>
	/// Background drawing is delegated to a ShapeRenderer4 built for this canvas, label and
	/// rectangle.
	/// </summary>
	internal static void PaintCellBackground(Canvas canvas, DataLabel2 label, RectangleF bounds)
	{
		ShapeRenderer4 renderer = new ShapeRenderer4(canvas, label, bounds);
		renderer.Render();
	}

	/// <summary>
	/// Does nothing when the point label's ajep() is null or its qdi() is an ArrayFormula.
	/// Otherwise it takes the entry for this series and point from chart.adfm().bwqm() and passes
	/// it to label.ajda. When qdi() is an ElementSpec, the label's ajep() content is copied into
	/// that entry first. If the two IsNull flags differed, the entry's own flag is put back after
	/// the copy.
	/// </summary>
	internal static void ResetCellFormat(ChartArea chart, int seriesIndex, int pointIndex)
	{
		DataLabel2 label = chart.addj().aeyn(seriesIndex).knl().aqjd(pointIndex).GetLineFormat();
		if (label.ajep() != null)
		{
			if ((label.ajep().qdi() is ArrayFormula) == false)
			{
				BoxEntity source = chart.adfm().bwqm()[seriesIndex].avuq().ayfx(pointIndex).aopr();
				if (label.ajep().qdi() is ElementSpec)
				{
					if (source.IsNull() == label.ajep().IsNull())
					{
						source.CopyFrom((ShapeTextFormat)label.ajep(), new CopyContext(CopyScope.Default));
					}
					else
					{
						bool wasNull = source.IsNull();
						source.CopyFrom((ShapeTextFormat)label.ajep(), new CopyContext(CopyScope.Default));
						source.SetIsNull(wasNull);
					}
				}
				label.ajda(source);
			}
		}
	}
}
