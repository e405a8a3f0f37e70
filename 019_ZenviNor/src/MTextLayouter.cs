/*
 * Turns a CAD multiline text entity into a tree of glyph nodes. Segments are drawn with SHX fonts,
 * or as TrueType paths when their font label names no SHX font. If no SHX font is found or a glyph
 * can't be decoded, it falls back to the text outliner. LayoutMText walks the styled segments in
 * order, moving a horizontal cursor and a line Y that only descends. LayoutString places the
 * glyphs of one string and records break candidates in the two dictionary fields, and WrapLine
 * reads them straight afterwards to split an over-wide segment. MergeLines then joins entries that
 * share a baseline, and each line gets an attachment offset before the whole root is rotated and
 * optionally given a background.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class MTextLayouter
{
	private System.Collections.Generic.Dictionary<int, double> breakOffsets;

	/// <summary>
	/// Same keys as breakOffsets, valued by how many glyphs the line list held at that break, which
	/// lets WrapLine slice the glyph list at the same points.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, int> breakGlyphCounts;

	/// <summary>
	/// Used for every fallback path, so one failure anywhere renders the whole MText as an outlined
	/// shape instead of partial glyphs.
	/// </summary>
	private readonly CadTextOutliner outliner = new CadTextOutliner();

	public MTextLayouter()
	{
	}

	internal NodeBase5 LayoutMText(string fontName, ZenviNor.FileFormats.Cad.CadObjects.CadMText mText, CadRenderer renderer, TransformEntry transform)
	{
		// The converter splits the MText into styled segments; layer name and transparency are
		// stored on the style because ResolveColor later reads them back through GetTitle and
		// GetParentId.
		CadTextConverter3 converter = new CadTextConverter3();
		ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject style = TextGeometryHelper.FindStyle(renderer.GetEldeTix(), mText.TextStyleName, null);
		string fontExtension = ResourceStrings2.GetString(-923314413);
		TextStyle4 textStyle = converter.BuildMText(renderer, mText, true);
		textStyle.SetTitle(mText.LayerName);
		textStyle.SetParentId(mText.Transparency);
		VisitableNode2 root = new VisitableNode2();
		// With thickness normalization the transform is rebuilt with the same owner and 1E-06 as
		// its second argument, and that transform is passed on to every glyph and fallback call
		// below.
		if (renderer.GetRasterizationOptions().Quality.TextThicknessNormalization)
		{
			transform = new TransformEntry(transform.GetOwner(), 1E-06f);
		}
		// Appending the resource suffix and lowercasing lets the name compare directly with the
		// lowercased, suffix-stripped labels checked per segment.
		if (!fontName.EndsWith(fontExtension))
		{
			fontName += fontExtension;
		}
		fontName = fontName.ToLower();
		string bigFontName = TextEntityFactory.GetBigFontName(style).ToLower();
		LinetypeFile[] fonts = TextEntityFactory.SelectFonts(renderer.shxFonts, fontName, bigFontName);
		LinetypeFile mainFont = fonts[0];
		LinetypeFile bigFont = fonts[1];
		// The big font, when present, drives line advance, glyph metrics and the final layout kind
		// for the whole block.
		LinetypeFile activeFont = bigFont ?? mainFont;
		// Without any SHX font nothing below can measure glyphs, so the entity goes straight to
		// the outliner.
		if (mainFont == null && bigFont == null)
		{
			return this.outliner.CreateShape(mText, renderer, transform, null);
		}
		double textHeight = mText.InitialTextHeight;
		double lineY = 0.0;
		// The base line-spacing factor is multiplied by the entity's SpacingFactor wherever a line
		// advance is taken; vertical text uses 1 instead.
		float lineSpacing = 1.6666666f;
		Dictionary<RenderSettings12, List<PolylineBounds>> lines = new Dictionary<RenderSettings12, List<PolylineBounds>>();
		Cad3DPoint insertionPoint = new Cad3DPoint(textStyle.GetPosition().X, textStyle.GetPosition().Y, textStyle.GetPosition().Z);
		double cursorX = 0.0;
		List<RenderSettings12> currentLine = new List<RenderSettings12>();
		Matrix4 matrix = renderer.GetTransform();
		// Snapshot of the fonts so that a per-segment override picked from a segment label is
		// undone before the next segment is processed.
		LinetypeFile[] savedFonts = new LinetypeFile[3] { activeFont, mainFont, bigFont };
		bool fontOverridden = false;
		// TrueType runs are drawn immediately but positioned later; each run's lineY is kept at
		// the same index so it can be matched to a merged line by Y.
		List<ShapeGroup> trueTypeRuns = new List<ShapeGroup>();
		List<double> trueTypeRunLines = new List<double>();
		// Vertical text becomes one cloned segment per character, each marked dirty so it opens a
		// new line; the attachment is copied because the new TextStyle4 is built only from the
		// segment list.
		if (mText.DrawingDirection == CadDrawingDirection.TopToBottom)
		{
			lineSpacing = 1f;
			List<RenderSettings12> verticalSegments = new List<RenderSettings12>();
			for (int i = 0; i < textStyle.GetSegments().Count; i++)
			{
				RenderSettings12 source = textStyle.GetSegments()[i];
				for (int j = 0; j < source.GetTag().Length; j++)
				{
					RenderSettings12 single = source.Clone();
					single.SetTag(source.GetTag()[j].ToString());
					single.SetDescription(single.GetTag());
					single.SetIsDirty(true);
					verticalSegments.Add(single);
				}
			}
			CadAttachmentPoint attachment = textStyle.GetAttachment();
			textStyle = new TextStyle4(verticalSegments);
			textStyle.SetAttachment(attachment);
		}
		for (int segmentIndex = 0; segmentIndex < textStyle.GetSegments().Count; segmentIndex++)
		{
			// Only non-stacked segments set textHeight, so stacked segments reuse the height of
			// the last plain segment before them.
			if (textStyle.GetSegments()[segmentIndex].GetSource() == null)
			{
				textHeight = textStyle.GetSegments()[segmentIndex].GetWidth();
			}
			if (fontOverridden)
			{
				activeFont = savedFonts[0];
				mainFont = savedFonts[1];
				bigFont = savedFonts[2];
				fontOverridden = false;
			}
			RenderSettings12 segment = textStyle.GetSegments()[segmentIndex];
			// A dirty segment starts a new line: the cursor resets to 0, and both lineY and the
			// style location drop by one line advance computed from the font in effect.
			if (segment.GetIsDirty())
			{
				currentLine = new List<RenderSettings12>();
				double advance = GetLineAdvance(activeFont, textHeight, lineSpacing * mText.SpacingFactor);
				cursorX = 0.0;
				lineY -= advance;
				textStyle.GetLocation().Y -= advance;
				textStyle.GetLocation().X = 0.0;
			}
			// Segments with an empty description and no stack source produce nothing and are
			// skipped.
			if (!(segment.GetDescription() == string.Empty) || segment.GetSource() != null)
			{
				bool useTrueType = false;
				// Each comma-separated label part is tried in order; a part naming the main or big
				// font keeps SHX, a part naming another loaded SHX font overrides the fonts for
				// this segment, and TrueType is chosen only when no part matches either way.
				string[] labelParts = segment.GetLabel().ToLower().Split(',');
				foreach (string labelPart in labelParts)
				{
					if (labelPart == bigFontName.Replace(fontExtension, string.Empty) || labelPart == fontName.Replace(fontExtension, string.Empty))
					{
						useTrueType = false;
						break;
					}
					foreach (LinetypeFile shxFont in renderer.shxFonts)
					{
						if (string.Equals(shxFont.GetName().Replace(fontExtension, string.Empty).ToLower(), labelPart))
						{
							mainFont = shxFont;
							bigFont = null;
							activeFont = shxFont;
							fontOverridden = true;
							break;
						}
					}
					if (fontOverridden)
					{
						useTrueType = false;
						break;
					}
					useTrueType = true;
				}
				// TrueType text is emitted as a path node right away and is not wrapped; the loop
				// moves to the next segment without touching currentLine.
				if (useTrueType)
				{
					ShapeGroup run = AddTrueTypeRun(renderer, segment, transform, textStyle, lines, currentLine, textHeight, root, ref cursorX);
					trueTypeRuns.Add(run);
					trueTypeRunLines.Add(lineY);
					continue;
				}
				string text = segment.GetDescription();
				RenderSettings12 wrapKey = segment;
				Vector3D2 origin = new Vector3D2(0.0, lineY);
				// Stacked text: a '/' from edol means a fraction with a bar; any other value
				// stacks the two parts without a bar and lowers the line by 0.55 of the text
				// height.
				if (segment.GetSource() != null)
				{
					bool isFraction = segment.GetSource().edol() == '/';
					double stackShift = 0.0;
					if (!isFraction)
					{
						stackShift = textHeight * 0.55;
					}
					// Default downward shift of the lower part, e.g. width 2.0 gives -0.47; it is
					// cleared whenever earlier glyphs on the line are moved instead.
					double baseOffset = -segment.GetWidth() * 0.235;
					bool isCentered = textStyle.GetAttachment() == CadAttachmentPoint.MiddleCenter || textStyle.GetAttachment() == CadAttachmentPoint.TopCenter || textStyle.GetAttachment() == CadAttachmentPoint.BottomCenter;
					// Earlier plain segments on this line are adjusted so the stack lines up with
					// them: non-fraction stacks lower them by stackShift, and non-centred
					// fractions raise them by 0.8 of the text height.
					foreach (RenderSettings12 previous in currentLine)
					{
						if (previous.GetSource() == null)
						{
							List<PolylineBounds> previousGlyphs = lines[previous];
							if (!isFraction)
							{
								for (int k = 0; k < previousGlyphs.Count; k++)
								{
									Vector3D2 point = previousGlyphs[k].extraPoint;
									point.SetY(point.GetY() - stackShift);
								}
								baseOffset = 0.0;
								continue;
							}
							if (!isCentered)
							{
								for (int k = 0; k < previousGlyphs.Count; k++)
								{
									Vector3D2 point = previousGlyphs[k].extraPoint;
									point.SetY(point.GetY() + textHeight * 0.8);
								}
								baseOffset = 0.0;
							}
							// For fractions the cursor also moves past the last earlier glyph, by
							// its bxnu metric scaled by this segment's height.
							if (lines[previous].Count > 0)
							{
								int lastIndex = previousGlyphs.Count - 1;
								PolylineBounds lastGlyph = previousGlyphs[lastIndex];
								double lastAdvance = segment.GetHeight() * lastGlyph.bxnu(activeFont.GetKind());
								cursorX += lastAdvance;
							}
						}
					}
					RenderSettings12 lineKey;
					// When this is the first line, or the current line has no segment yet, the
					// stack starts its own line entry with no shift, since there is nothing
					// earlier to align with.
					if (lines.Count == 0 || currentLine.Count == 0)
					{
						lines.Add(segment, new List<PolylineBounds>());
						lineKey = segment;
						stackShift = 0.0;
						baseOffset = 0.0;
					}
					else
					{
						// The stack's glyphs are appended to the list of the line's last segment,
						// so wrapping and merging treat them as part of that segment.
						lineKey = currentLine[currentLine.Count - 1];
					}
					// Wrapping must operate on the list that actually received the stack glyphs,
					// not on the stack segment itself.
					wrapKey = lineKey;
					lineY -= stackShift;
					if (!isFraction)
					{
						origin.SetY(lineY + textHeight * 0.9);
					}
					else
					{
						origin.SetY(baseOffset + lineY + segment.GetWidth() * 1.35);
					}
					// Glyph index ranges of the upper and lower parts are recorded so the shorter
					// part can later be shifted to centre under or over the longer one.
					int upperStart = lines[lineKey].Count;
					// Both parts start at the same cursorX; only origin Y differs, and each call
					// returns the X where its part ends, or -1 on a decode failure.
					double upperEnd = this.LayoutString(segment.GetSource().edoh(), lines, renderer, segment.GetWidth(), mainFont, bigFont, activeFont, origin, cursorX, lineKey);
					int upperStop = lines[lineKey].Count;
					origin.SetY(baseOffset + lineY);
					int lowerStart = lines[lineKey].Count;
					double lowerEnd = this.LayoutString(segment.GetSource().edoj(), lines, renderer, segment.GetWidth(), mainFont, bigFont, activeFont, origin, cursorX, lineKey);
					int lowerStop = lines[lineKey].Count;
					if (isFraction)
					{
						// The bar sits at 0.74 of the segment width above the lowered baseline and
						// is decoded from a resource string with the current fonts.
						origin.SetY(baseOffset + lineY + 0.74 * segment.GetWidth());
						int consumed;
						TextEntityFactory.TryDecodeChar(ResourceStrings2.GetString(-923331280), 0, segment.GetWidth(), renderer.GetEldeTix().SpecifiedEncoding, mainFont, bigFont, out var bar, out consumed);
						if (bar != null)
						{
							bar.extraPoint = new Vector3D2(cursorX + origin.GetX(), origin.GetY());
							double barWidth = segment.GetHeight() * (bar.maxPoint.GetX() - bar.minPoint.GetX());
							// The bar is stretched to span the wider part: with cursorX 6,
							// upperEnd 14 and lowerEnd 10, it must cover 8 units, so stretch is 8
							// divided by the bar's own scaled width.
							double stretch = (Math.Max(upperEnd, lowerEnd) - cursorX) / barWidth;
							bar = PolylineBounds.bxnt(bar, stretch);
							lines[lineKey].Add(bar);
							bool upperIsShorter = upperEnd < lowerEnd;
							// Half the length difference centres the shorter part; in the same
							// example the lower part is shifted right by 0.5 × (14 − 10) = 2.
							double centerShift = ((!(upperEnd < lowerEnd)) ? (0.5 * (upperEnd - lowerEnd)) : (0.5 * (lowerEnd - upperEnd)));
							int shiftFrom;
							int shiftTo;
							if (upperIsShorter)
							{
								shiftFrom = upperStart;
								shiftTo = upperStop;
							}
							else
							{
								shiftFrom = lowerStart;
								shiftTo = lowerStop;
							}
							for (int k = shiftFrom; k < shiftTo; k++)
							{
								Vector3D2 point = lines[lineKey][k].extraPoint;
								point.SetX(point.GetX() + centerShift);
							}
						}
					}
					// The cursor continues after the longer part, and a -1 from either part is
					// propagated so the fallback below triggers.
					cursorX = ((upperEnd == -1.0 || lowerEnd == -1.0) ? -1.0 : ((!(upperEnd < lowerEnd)) ? upperEnd : lowerEnd));
					lineKey.SetSpacing((float)cursorX);
				}
				else
				{
					// A plain segment gets its own glyph list keyed by itself; the key's spacing
					// is set to the running cursor X by LayoutString.
					lines.Add(segment, new List<PolylineBounds>());
					cursorX = this.LayoutString(text, lines, renderer, textHeight, mainFont, bigFont, activeFont, origin, cursorX, segment);
				}
				if (cursorX == -1.0)
				{
					return this.outliner.CreateShape(mText, renderer, transform, null);
				}
				// Wrapping triggers only past 5% over the allowed width, e.g. spacing 100
				// tolerates a cursor up to 105.
				if (cursorX > textStyle.GetSpacing() * 1.05)
				{
					// When break candidates exist, the end of the text is added as a final
					// candidate, so WrapLine can also break before the last word.
					if (this.breakOffsets.Count != 0)
					{
						this.breakOffsets.Add(text.Length, cursorX);
					}
					// WrapLine returns the split lines keyed by clones of the segment and moves
					// lineY down for each extra line; an empty result means no usable break point
					// was found.
					Dictionary<RenderSettings12, List<PolylineBounds>> wrappedLines = this.WrapLine(segment, textStyle.GetSpacing(), lines[wrapKey], activeFont, textHeight, lineSpacing * mText.SpacingFactor, ref lineY);
					if (wrappedLines.Count > 0)
					{
						// The split lines replace the original entry; their widths are scaled by
						// the X scale of the renderer matrix, and the cursor resumes after the
						// last line's final glyph.
						lines.Remove(wrapKey);
						currentLine.Remove(wrapKey);
						double lastGlyphWidth = 0.0;
						foreach (KeyValuePair<RenderSettings12, List<PolylineBounds>> wrappedLine in wrappedLines)
						{
							lines.Add(wrappedLine.Key, wrappedLine.Value);
							currentLine.Add(wrappedLine.Key);
							wrappedLine.Key.SetSpacing(wrappedLine.Key.GetSpacing() * (float)matrix.GetElements()[0, 0]);
							lastGlyphWidth = wrappedLine.Key.GetHeight() * wrappedLine.Value[wrappedLine.Value.Count - 1].bxnv(activeFont.GetKind());
						}
						cursorX = currentLine[currentLine.Count - 1].GetSpacing() + lastGlyphWidth;
					}
					else
					{
						// With no break possible, a segment that follows others on the line is
						// moved whole onto a new line, shifted left by the previous segment's
						// width.
						if (currentLine.Count > 0)
						{
							lineY -= GetLineAdvance(activeFont, textHeight, lineSpacing * mText.SpacingFactor);
							for (int glyphIndex = 0; glyphIndex < lines[wrapKey].Count; glyphIndex++)
							{
								lines[wrapKey][glyphIndex].extraPoint.SetY(lineY);
								if (currentLine.Count > 0)
								{
									Vector3D2 point = lines[wrapKey][glyphIndex].extraPoint;
									point.SetX(point.GetX() - currentLine[currentLine.Count - 1].GetSpacing());
								}
							}
						}
						currentLine.Add(segment);
						// Every segment that stays on a line stores its width in matrix X scale,
						// which the justification and alignment below compare against.
						segment.SetSpacing(segment.GetSpacing() * (float)matrix.GetElements()[0, 0]);
					}
				}
				else
				{
					currentLine.Add(segment);
					segment.SetSpacing(segment.GetSpacing() * (float)matrix.GetElements()[0, 0]);
				}
			}
		}
		// Restores the original fonts so the final metrics use the block's fonts rather than the
		// last segment's override.
		if (fontOverridden)
		{
			activeFont = savedFonts[0];
			mainFont = savedFonts[1];
			bigFont = savedFonts[2];
		}
		// blockHeight is the negative total height of the block: one more line advance below the
		// last line, plus back one spacing step.
		lineY -= GetLineAdvance(activeFont, textHeight, lineSpacing * mText.SpacingFactor);
		double blockHeight = lineY + textHeight * lineSpacing * mText.SpacingFactor;
		double capHeight = textHeight;
		// For shape fonts the cap height is rescaled by 12 over the font definition's evkt value,
		// matching the extra term in GetLineAdvance; the sign flip with the matrix Y scale turns
		// it into a downward offset.
		if (activeFont.GetKind() == CharsetKind.Shape)
		{
			capHeight = textHeight * 12.0 / activeFont.GetDefinition().evkt();
		}
		capHeight *= -matrix.GetElements()[1, 1];
		// MergeLines reuses and extends the same list objects held in lines, so lines[line] below
		// reads the merged glyph list.
		Dictionary<RenderSettings12, List<PolylineBounds>> mergedLines = MergeLines(lines);
		foreach (RenderSettings12 line in mergedLines.Keys)
		{
			double justifyGap = 0.0;
			// Justified lines spread the spare width evenly: allowed width 100, line width 80 and
			// 10 glyphs give a gap of 2, so glyph 3 moves right by 6 before dividing by the matrix
			// X scale.
			if (line.GetOwner() == AlignmentKind2.Justified)
			{
				justifyGap = (textStyle.GetSpacing() * matrix.GetElements()[0, 0] - line.GetSpacing()) / lines[line].Count;
			}
			Vector3D2 lineOffset = GetAlignmentOffset(textStyle.GetAttachment(), line.GetSpacing(), capHeight, blockHeight);
			// TrueType runs whose recorded lineY is within 0.0001 of this line's first glyph get a
			// fresh transform carrying the line's horizontal offset through ayog; each matched run
			// is removed and the index stepped back so the next entry isn't skipped.
			if (lines[line].Count > 0)
			{
				PolylineBounds firstGlyph = lines[line][0];
				for (int runIndex = 0; runIndex < trueTypeRuns.Count; runIndex++)
				{
					ShapeGroup run = trueTypeRuns[runIndex];
					if (!(Math.Abs(trueTypeRunLines[runIndex] - firstGlyph.extraPoint.GetY()) > 0.0001))
					{
						run.SetCurrent(new Transform2());
						run.GetCurrent().ayog(lineOffset.GetX(), 0.0);
						trueTypeRuns.RemoveAt(runIndex);
						trueTypeRunLines.RemoveAt(runIndex);
						runIndex--;
					}
				}
			}
			for (int glyphIndex = 0; glyphIndex < lines[line].Count; glyphIndex++)
			{
				PolylineBounds glyph = lines[line][glyphIndex];
				Vector3D2 point = glyph.extraPoint;
				point.SetX(point.GetX() + glyphIndex * justifyGap / matrix.GetElements()[0, 0]);
				// Byte and shape glyphs are laid out at their stored X; two-byte glyphs subtract
				// the unscaled minPoint X, the same value LayoutString adds to positions of
				// non-first glyphs.
				if (activeFont.GetKind() == CharsetKind.Byte || activeFont.GetKind() == CharsetKind.Shape)
				{
					TextEntityFactory.LayoutText(glyph, insertionPoint, line.GetHeight(), glyph.extraPoint.GetX(), glyph.extraPoint.GetY(), root, renderer, transform, activeFont.GetKind(), lineOffset);
				}
				if (activeFont.GetKind() == CharsetKind.String11TwoByte)
				{
					TextEntityFactory.LayoutText(glyph, insertionPoint, line.GetHeight(), glyph.extraPoint.GetX() - glyph.minPoint.GetX(), glyph.extraPoint.GetY(), root, renderer, transform, activeFont.GetKind(), lineOffset);
				}
			}
		}
		// If every line ended up empty there is nothing to draw, so the outliner renders the
		// entity instead.
		if (mergedLines.Keys.Count == 0)
		{
			return this.outliner.CreateShape(mText, renderer, transform, null);
		}
		root.SetCurrent(new Transform2());
		// Bounds start inverted at the float extremes so that the first recalculated child sets
		// both corners.
		Vector3D2 minPoint = new Vector3D2(float.MaxValue, float.MaxValue);
		Vector3D2 maxPoint = new Vector3D2(float.MinValue, float.MinValue);
		root.Recalculate(ref minPoint, ref maxPoint, root.GetCurrent(), false);
		// The whole block is rotated by the negated style angle around the bounding-box point that
		// matches the attachment.
		root.GetCurrent().ayoj(0.0 - (double)textStyle.GetAngle(), GetAnchorPoint(textStyle.GetAttachment(), minPoint, maxPoint));
		if (textStyle.GetFillMode() == CadFillSetting.UseBackgroundColor)
		{
			// A background is only returned when its colour conditions hold; it is passed to root
			// with index 0.
			ShapeGroup background = CreateBackground(textStyle, renderer, transform, minPoint, maxPoint);
			if (background != null)
			{
				root.__n92645521eb76b58debeb6fd6(0, background);
			}
		}
		return root;
	}

	/// <summary>
	/// Loads a TrueType layout from the segment's label, tag and three flag states, then builds the
	/// font with a size derived from the segment width.
	/// </summary>
	private static TextFont2 CreateTextFont(RenderSettings12 segment, string defaultFont)
	{
		TextLayout5 layout = TextLayoutHelper.LoadFont(segment.GetLabel(), defaultFont, segment.GetTag(), segment.GetIsLocked(), segment.GetIsSelected(), segment.GetIsHidden());
		return new TextFont2(FontScaling.ScaleFontSize(layout, segment.GetWidth(), true), layout.GetOptions(), layout);
	}

	/// <summary>
	/// Returns a colour only when the renderer uses object colours and the segment carries a colour
	/// index; otherwise the default passed in is kept.
	/// </summary>
	private static ArgbColor3 ResolveColor(CadRenderer renderer, TextStyle4 textStyle, ArgbColor3 defaultColor, RenderSettings12 segment)
	{
		ArgbColor3 result = null;
		if (renderer.GetRasterizationOptions() != null && renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor && segment.GetColorIndex().HasValue)
		{
			if (segment.GetColorIndex().HasValue)
			{
				int? colorValue = segment.GetColorValue();
				if (colorValue.HasValue)
				{
					// The packed value has its red and blue bytes swapped, e.g. 0x112233 becomes
					// 0x332211, before being resolved together with the style's transparency and
					// layer.
					int rgb = colorValue.Value;
					int red = (rgb >> 16) & 0xFF;
					int green = (rgb >> 8) & 0xFF;
					int blue = rgb & 0xFF;
					colorValue = (blue << 16) | (green << 8) | red;
				}
				result = CadColorResolver.CreateCircleColor(segment.GetColorIndex().Value, textStyle.GetParentId(), colorValue, textStyle.GetTitle(), renderer, null);
			}
		}
		return result ?? defaultColor;
	}

	/// <summary>
	/// Places each decoded glyph of text at cursor X plus origin X and at origin Y, appending it to
	/// lines[lineKey], and returns the end cursor X or -1 when a glyph decodes to null.
	/// </summary>
	private double LayoutString(string text, Dictionary<RenderSettings12, List<PolylineBounds>> lines, CadRenderer renderer, double height, LinetypeFile mainFont, LinetypeFile bigFont, LinetypeFile activeFont, Vector3D2 origin, double cursorX, RenderSettings12 lineKey)
	{
		// Break data is reset per call, so in a stack only the lower part's breaks survive for
		// WrapLine.
		this.breakOffsets = new Dictionary<int, double>();
		this.breakGlyphCounts = new Dictionary<int, int>();
		for (int index = 0; index < text.Length; index++)
		{
			char current = text[index];
			// The decoder may consume several characters and writes the last one consumed back
			// into index; false means the characters produced no glyph and are skipped, while
			// current keeps the first character of the sequence.
			if (!TextEntityFactory.TryDecodeChar(text, index, height, renderer.GetEldeTix().SpecifiedEncoding, mainFont, bigFont, out var glyph, out index))
			{
				continue;
			}
			if (glyph == null)
			{
				return -1.0;
			}
			Vector3D2 advance = PointExtensions2.Clone(glyph.bxnn());
			// Spaces add no glyph, only advance: 0.88 of the advance width when the big font's
			// name equals a resource string, 0.6 otherwise; each one is a break candidate.
			if (current == ' ')
			{
				if (bigFont != null && bigFont.GetName() == ResourceStrings2.GetString(-923311283))
				{
					cursorX += advance.GetX() * 0.88;
				}
				else
				{
					cursorX += advance.GetX() * 0.6;
				}
				this.breakOffsets.Add(index, cursorX);
				this.breakGlyphCounts.Add(index, lines[lineKey].Count);
			}
			else
			{
				lines[lineKey].Add(glyph);
				glyph.extraPoint = new Vector3D2(cursorX + origin.GetX(), origin.GetY());
				// Shape glyphs advance by their ink width plus right bearing, unscaled here; with
				// min 0.1, max 0.8 and advance 1.0 that is 0.9, or only 0.7 for the last
				// character.
				if (activeFont.GetKind() == CharsetKind.Shape)
				{
					if (index == text.Length - 1)
					{
						cursorX += glyph.maxPoint.GetX() - glyph.minPoint.GetX();
					}
					else
					{
						cursorX += glyph.maxPoint.GetX() - glyph.minPoint.GetX() + (advance.GetX() - glyph.maxPoint.GetX());
					}
				}
				// Two-byte glyphs use metrics scaled by the line key's height; the first glyph
				// omits its left bearing and keeps its position, and later glyphs are also shifted
				// right by the unscaled minPoint X.
				if (activeFont.GetKind() == CharsetKind.String11TwoByte)
				{
					double scale = lineKey.GetHeight();
					double glyphWidth = scale * (glyph.maxPoint.GetX() - glyph.minPoint.GetX());
					double leftBearing = scale * glyph.minPoint.GetX();
					if (index == text.Length - 1)
					{
						cursorX += leftBearing + glyphWidth;
						Vector3D2 position = glyph.extraPoint;
						position.SetX(position.GetX() + glyph.minPoint.GetX());
					}
					else
					{
						double rightBearing = scale * (advance.GetX() - glyph.maxPoint.GetX());
						if (index == 0)
						{
							cursorX += glyphWidth + rightBearing;
						}
						else
						{
							cursorX += leftBearing + glyphWidth + rightBearing;
							Vector3D2 position = glyph.extraPoint;
							position.SetX(position.GetX() + glyph.minPoint.GetX());
						}
					}
				}
				// Byte glyphs advance by the scaled sum of max and min X when bxnp is true,
				// otherwise by the scaled advance width.
				if (activeFont.GetKind() == CharsetKind.Byte)
				{
					if (glyph.bxnp())
					{
						cursorX += lineKey.GetHeight() * (glyph.maxPoint.GetX() + glyph.minPoint.GetX());
					}
					else
					{
						cursorX += lineKey.GetHeight() * advance.GetX();
					}
				}
				if (current > '\u0080')
				{
					this.breakOffsets.Add(index, cursorX);
					this.breakGlyphCounts.Add(index, lines[lineKey].Count);
				}
			}
			// The key's spacing always holds the cursor X after the last processed character, i.e.
			// the width laid out so far.
			lineKey.SetSpacing((float)cursorX);
		}
		return cursorX;
	}

	/// <summary>
	/// Returns the vertical distance between lines; shape fonts add height × 12 / evkt − height,
	/// e.g. height 2, factor 1.667 and evkt 10 give 3.33 + 0.4 = 3.73. Other font kinds give 0,
	/// which leaves lines stacked on top of each other.
	/// </summary>
	private static double GetLineAdvance(LinetypeFile font, double height, double spacingFactor)
	{
		switch (font.GetKind())
		{
		case CharsetKind.Shape:
			return height * spacingFactor + (height * 12.0 / font.GetDefinition().evkt() - height);
		case CharsetKind.Byte:
		case CharsetKind.String11TwoByte:
			return height * spacingFactor;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Splits one segment's glyphs into several lines at recorded breaks, moving later lines down
	/// by one advance each and left by their starting offset, and returns the lines keyed by
	/// segment clones with their widths as spacing.
	/// </summary>
	private Dictionary<RenderSettings12, List<PolylineBounds>> WrapLine(RenderSettings12 segment, double maxWidth, List<PolylineBounds> glyphs, LinetypeFile font, double height, double spacingFactor, ref double lineY)
	{
		KeyValuePair<int, double> previousBreak = default(KeyValuePair<int, double>);
		List<int> breakIndexes = new List<int>();
		List<double> breakOffsetsUsed = new List<double>();
		string text = segment.GetDescription();
		double lineStartOffset = 0.0;
		// Greedy choice: each time a break lies more than maxWidth past the current line start,
		// the previous candidate becomes a break. With breaks {5:30, 11:62, 17:95} and maxWidth
		// 60, it breaks at 5 (62 − 0 > 60), then at 11 (95 − 30 > 60), yielding text ranges 0–5,
		// 5–11 and 11–end.
		int candidate = ((this.breakOffsets.Count <= 0) ? 0 : new List<int>(this.breakOffsets.Keys)[0]);
		foreach (KeyValuePair<int, double> item in this.breakOffsets)
		{
			previousBreak = item;
			if (previousBreak.Value - lineStartOffset > maxWidth)
			{
				breakIndexes.Add(candidate);
				breakOffsetsUsed.Add(this.breakOffsets[candidate]);
				lineStartOffset = this.breakOffsets[candidate];
			}
			candidate = previousBreak.Key;
		}
		Dictionary<RenderSettings12, List<PolylineBounds>> dictionary = new Dictionary<RenderSettings12, List<PolylineBounds>>();
		for (int j = 0; j < breakIndexes.Count; j++)
		{
			// Lines whose trimmed text is empty are skipped, but lineY only moves for lines that
			// are kept.
			int textStart = ((j != 0) ? breakIndexes[j - 1] : 0);
			RenderSettings12 lineInfo = segment.Clone();
			lineInfo.SetDescription(text.Substring(textStart, breakIndexes[j] - textStart).Trim());
			if (string.IsNullOrEmpty(lineInfo.GetDescription()))
			{
				continue;
			}
			int glyphStart = ((j != 0) ? this.breakGlyphCounts[breakIndexes[j - 1]] : 0);
			int glyphEnd = this.breakGlyphCounts[breakIndexes[j]];
			List<PolylineBounds> lineGlyphs = new List<PolylineBounds>();
			if (j > 0)
			{
				lineY -= GetLineAdvance(font, height, spacingFactor);
			}
			for (int k = glyphStart; k < glyphEnd; k++)
			{
				// The first line keeps its glyph positions; later lines are shifted left by the
				// offset of the break that starts them and set to the new lineY.
				if (j > 0)
				{
					Vector3D2 point = glyphs[k].extraPoint;
					point.SetX(point.GetX() - breakOffsetsUsed[j - 1]);
					glyphs[k].extraPoint.SetY(lineY);
				}
				lineGlyphs.Add(glyphs[k]);
			}
			// A line's spacing is the X of its last glyph, so its width excludes that glyph's own
			// advance.
			lineInfo.SetSpacing((float)lineGlyphs[lineGlyphs.Count - 1].extraPoint.GetX());
			dictionary.Add(lineInfo, lineGlyphs);
		}
		// The remainder after the last break becomes a final line; if it contains no glyphs, the
		// advance already taken is undone.
		if (breakIndexes.Count > 0)
		{
			int lastBreak = breakIndexes.Count - 1;
			RenderSettings12 lastLineInfo = segment.Clone();
			lastLineInfo.SetDescription(text.Substring(breakIndexes[lastBreak], text.Length - breakIndexes[lastBreak]).Trim());
			if (!string.IsNullOrEmpty(lastLineInfo.GetDescription()))
			{
				int glyphStart = this.breakGlyphCounts[breakIndexes[lastBreak]];
				int glyphEnd = glyphs.Count;
				List<PolylineBounds> lastGlyphs = new List<PolylineBounds>();
				lineY -= GetLineAdvance(font, height, spacingFactor);
				for (int l = glyphStart; l < glyphEnd; l++)
				{
					Vector3D2 point = glyphs[l].extraPoint;
					point.SetX(point.GetX() - breakOffsetsUsed[lastBreak]);
					glyphs[l].extraPoint.SetY(lineY);
					lastGlyphs.Add(glyphs[l]);
				}
				if (lastGlyphs.Count > 0)
				{
					lastLineInfo.SetSpacing((float)lastGlyphs[lastGlyphs.Count - 1].extraPoint.GetX());
					dictionary.Add(lastLineInfo, lastGlyphs);
				}
				else
				{
					lineY += GetLineAdvance(font, height, spacingFactor);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Draws the background as a single two-point polyline through the vertical middle of the text
	/// box, padded 0.3 on each side, with a pen 1.3 times the box height so the stroke covers the
	/// glyphs.
	/// </summary>
	private static ShapeGroup CreateBackground(TextStyle4 textStyle, CadRenderer renderer, TransformEntry transform, Vector3D2 minPoint, Vector3D2 maxPoint)
	{
		short colorIndex = textStyle.GetWeight();
		PaletteColor2 paletteColor = new PaletteColor2(colorIndex, renderer.GetStyles());
		ArgbColor3 color = ArgbColor3.FromNativeColor(paletteColor.ToColor());
		// Colour index 0, a colour equal to the renderer background, or a draw mode other than
		// object colour all yield no background.
		if (colorIndex != 0 && color != renderer.GetBackgroundColor() && renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
		{
			double height = maxPoint.GetY() - minPoint.GetY();
			Vector3D2[] lorrivans = new Vector3D2[2]
			{
				new Vector3D2(minPoint.GetX() - 0.3, maxPoint.GetY() - height / 2.0),
				new Vector3D2(maxPoint.GetX() + 0.3, minPoint.GetY() + height / 2.0)
			};
			ShapeGroup background = PolylineConverter.CreatePolylineEntity(transform, new List<Vector3D2>(lorrivans), null, 0.0);
			background.__na2028729eeacc9e341b77e27(new SolidFill(color));
			background.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(background.GetPaint(), (float)(height * 1.3)));
			return background;
		}
		return null;
	}

	/// <summary>
	/// Picks the corner, edge midpoint or centre of the bounding box that matches the attachment;
	/// this is the pivot for the final rotation, and other attachment values give null.
	/// </summary>
	private static Vector3D2 GetAnchorPoint(CadAttachmentPoint attachment, Vector3D2 minPoint, Vector3D2 maxPoint)
	{
		if (attachment == CadAttachmentPoint.TopLeft)
		{
			return new Vector3D2(minPoint.GetX(), maxPoint.GetY());
		}
		if (attachment == CadAttachmentPoint.TopCenter)
		{
			return new Vector3D2(minPoint.GetX() + (maxPoint.GetX() - minPoint.GetX()) / 2.0, maxPoint.GetY());
		}
		if (attachment == CadAttachmentPoint.TopRight)
		{
			return new Vector3D2(maxPoint.GetX(), maxPoint.GetY());
		}
		if (attachment == CadAttachmentPoint.MiddleLeft)
		{
			return new Vector3D2(minPoint.GetX(), minPoint.GetY() + (maxPoint.GetY() - minPoint.GetY()) / 2.0);
		}
		if (attachment == CadAttachmentPoint.MiddleCenter)
		{
			return new Vector3D2(minPoint.GetX() + (maxPoint.GetX() - minPoint.GetX()) / 2.0, minPoint.GetY() + (maxPoint.GetY() - minPoint.GetY()) / 2.0);
		}
		if (attachment == CadAttachmentPoint.MiddleRight)
		{
			return new Vector3D2(maxPoint.GetX(), minPoint.GetY() + (maxPoint.GetY() - minPoint.GetY()) / 2.0);
		}
		if (attachment == CadAttachmentPoint.BottomLeft)
		{
			return new Vector3D2(minPoint.GetX(), minPoint.GetY());
		}
		if (attachment == CadAttachmentPoint.BottomCenter)
		{
			return new Vector3D2(minPoint.GetX() + (maxPoint.GetX() - minPoint.GetX()) / 2.0, minPoint.GetY());
		}
		if (attachment == CadAttachmentPoint.BottomRight)
		{
			return new Vector3D2(maxPoint.GetX(), minPoint.GetY());
		}
		return null;
	}

	/// <summary>
	/// Offset applied to each line so that the block sits relative to its insertion point. For
	/// MiddleCenter with width 40, blockHeight -10 and capHeight 2, the result is (-20, 5 − 1 = 4).
	/// Other attachment values give null.
	/// </summary>
	private static Vector3D2 GetAlignmentOffset(CadAttachmentPoint attachment, double lineWidth, double capHeight, double blockHeight)
	{
		if (attachment == CadAttachmentPoint.MiddleCenter)
		{
			return new Vector3D2(-lineWidth / 2.0, -blockHeight / 2.0 - capHeight / 2.0);
		}
		if (attachment == CadAttachmentPoint.MiddleLeft)
		{
			return new Vector3D2(0.0, -capHeight / 2.0 - blockHeight / 2.0);
		}
		if (attachment == CadAttachmentPoint.MiddleRight)
		{
			return new Vector3D2(-lineWidth, -capHeight / 2.0 - blockHeight / 2.0);
		}
		if (attachment == CadAttachmentPoint.BottomRight)
		{
			return new Vector3D2(-lineWidth, -blockHeight);
		}
		if (attachment == CadAttachmentPoint.BottomLeft)
		{
			return new Vector3D2(0.0, -blockHeight);
		}
		if (attachment == CadAttachmentPoint.BottomCenter)
		{
			return new Vector3D2(-lineWidth / 2.0, -blockHeight);
		}
		if (attachment == CadAttachmentPoint.TopLeft)
		{
			return new Vector3D2(0.0, -capHeight);
		}
		if (attachment == CadAttachmentPoint.TopCenter)
		{
			return new Vector3D2(-lineWidth / 2.0, -capHeight);
		}
		if (attachment == CadAttachmentPoint.TopRight)
		{
			return new Vector3D2(-lineWidth, -capHeight);
		}
		return null;
	}

	/// <summary>
	/// Joins consecutive entries whose first glyphs share a Y within 0.001, in key order. The
	/// joined glyphs go into the first entry's list, that entry takes the last joined key's
	/// spacing, and the absorbed lists are cleared.
	/// </summary>
	private static Dictionary<RenderSettings12, List<PolylineBounds>> MergeLines(Dictionary<RenderSettings12, List<PolylineBounds>> lines)
	{
		Dictionary<RenderSettings12, List<PolylineBounds>> dictionary = new Dictionary<RenderSettings12, List<PolylineBounds>>();
		List<RenderSettings12> list = new List<RenderSettings12>(lines.Keys);
		// A single entry is returned unchanged, and an empty input gives an empty result.
		if (list.Count == 1)
		{
			dictionary.Add(list[0], lines[list[0]]);
		}
		else
		{
			for (int i = 0; i < list.Count - 1; i++)
			{
				List<PolylineBounds> list2 = lines[list[i]];
				int num = i;
				float num2 = list[i].GetSpacing();
				List<PolylineBounds> list3 = lines[list[i + 1]];
				while (list2.Count > 0 && list3.Count > 0 && Math.Abs(list3[0].extraPoint.GetY() - list2[0].extraPoint.GetY()) < 0.001)
				{
					list2.AddRange(list3);
					num2 = list[i + 1].GetSpacing();
					list3.Clear();
					i++;
					if (i != list.Count - 1)
					{
						list3 = lines[list[i + 1]];
						continue;
					}
					break;
				}
				list[num].SetSpacing(num2);
				dictionary.Add(list[num], list2);
			}
			// The final key is added only if it still has glyphs, which is not the case when it
			// was absorbed into an earlier line.
			if (list.Count > 0)
			{
				List<PolylineBounds> list4 = lines[list[list.Count - 1]];
				if (list4.Count > 0)
				{
					dictionary.Add(list[list.Count - 1], list4);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Draws one TrueType segment as a path node under root, advances both cursorX and the style
	/// location by its scaled width, and returns the node so LayoutMText can apply the horizontal
	/// offset of its line later.
	/// </summary>
	private static ShapeGroup AddTrueTypeRun(CadRenderer renderer, RenderSettings12 segment, TransformEntry transform, TextStyle4 textStyle, Dictionary<RenderSettings12, List<PolylineBounds>> lines, List<RenderSettings12> currentLine, double textHeight, VisitableNode2 root, ref double cursorX)
	{
		TextFont2 textStyleInfo = CreateTextFont(segment, renderer.GetEldeTix().DefaultFont);
		TransformEntry runTransform = new TransformEntry(ResolveColor(renderer, textStyle, transform.GetOwner(), segment), transform.GetScale());
		TextLayout5 fontFormat = TextGeometryHelper.DeriveFontFormat(textStyleInfo.GetFont(), renderer.GetEldeTix().DefaultFont, segment.GetTag());
		TextFont2 sizedFont = new TextFont2((float)textHeight, textStyleInfo.GetStyle(), fontFormat);
		double offset = 0.0;
		// After existing SHX glyphs on the line, the run starts past the last glyph, by the scaled
		// gap between that glyph's max X and the X of bxnn.
		if (lines.Count > 0 && currentLine.Count > 0 && lines[currentLine[currentLine.Count - 1]].Count > 0)
		{
			RenderSettings12 lastSegment = currentLine[currentLine.Count - 1];
			PolylineBounds lastGlyph = lines[lastSegment][lines[lastSegment].Count - 1];
			offset = cursorX + segment.GetHeight() * Math.Abs(lastGlyph.maxPoint.GetX() - lastGlyph.bxnn().GetX());
		}
		Matrix4 linePoint = TextBlockBuilder.ComputeTransform(renderer, textStyle, segment.GetHeight(), segment.GetMaxValue(), (float)offset, 0f);
		// The width is measured with MeasureRuns when the label equals a resource string and with
		// ComputeTextWidth otherwise, then scaled by the segment height.
		float width = ((!(segment.GetLabel() == ResourceStrings2.GetString(-923311267))) ? TextGeometryHelper.ComputeTextWidth(renderer, textStyleInfo, sizedFont, segment.GetDescription(), segment.GetWidth(), true) : TextLayoutHelper.MeasureRuns(renderer, textStyleInfo, sizedFont, segment.GetDescription(), segment.GetWidth()));
		width *= segment.GetHeight();
		textStyle.GetLocation().X += width;
		cursorX += width;
		ShapeGroup pathNode = TextGeometryHelper.ccnp(renderer, runTransform, textStyleInfo.GetFont(), segment.GetDescription(), segment.GetWidth(), linePoint, !textStyle.GetIsBold() && !textStyle.GetIsEnabled(), true, null);
		root.AddChild(pathNode);
		return pathNode;
	}
}
