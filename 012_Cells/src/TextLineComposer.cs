/*
 * Breaks text runs into measured lines, then emits positioned TextElements into a DrawingGroup.
 * ApplyTabStops fills the line list bina, which ApplyFormat reads afterward. ApplyFormat tracks a
 * running x position and the shared OffsetX, and expands repeat-fill runs to the available width.
 * It may also replace single glyphs with rotated groups or add one underline across the last line.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
class TextLineComposer : AlignedLineLayout
{
	[ToggleAttribute(true)]
	protected override void ApplyTabStops(double[] inputColumWidthParam)
	{
		// Scales vcn() by bims / 72, the inverse of the bimu / bims * 72 conversion used in
		// ApplyFormat.
		float num = binc.vcn() * TextLayoutBase.bims / 72f;
		float num2 = bimu - num;
		// The same amount is subtracted a second time when HasDistributedEnd is true.
		if (TextLayoutBase.HasDistributedEnd(binc.vcp()))
		{
			num2 -= num;
		}
		// The loop ends only when binc.vdk() is empty, so each MeasureLine call must consume runs
		// from it. The first argument is true only for the first line.
		while (binc.vdk().Count > 0)
		{
			ScaleCalculator item = new ScaleCalculator(bina.Count == 0, binf, num2, AvailableHeight, binc, bine, inputColumWidthParam)
			{
				Layout = binb,
				Cache = bini
			};
			item.MeasureLine();
			bina.Add(item);
		}
	}
	protected override float MeasureSpan(double inWidthValue, float inScaleFontSize)
	{
		return TextLayoutBase.MeasureWidth(inWidthValue, inScaleFontSize);
	}
	protected override void PrepareDocument(LayoutContext inputColumn)
	{
		ArrayList arrayList = inputColumn.vdk();
		if (inputColumn.vcp() != null && inputColumn.vcp().bmkt())
		{
			// Walks backward, never removing run 0, and stops at the first run that must stay or
			// whose predecessor is a LineBreak.
			for (int i = arrayList.Count - 1; i > 0; i--)
			{
				TextRun2 run = (TextRun2)arrayList[i];
				// A run is dropped when it is whitespace-only Text, or when it is Padding under
				// Right alignment (or Center with vbi false) while vbg is false.
				if ((run.bggy != RunKind.Text || run.bggv == null || run.bggv.TrimEnd(new char[0]).Length != 0) && (run.bggy != RunKind.Padding || (inputColumn.vcp().bmkr() != Alignment8.Right && (inputColumn.vcp().bmkr() != Alignment8.Center || inputColumn.vbi)) || inputColumn.vbg) || ((TextRun2)arrayList[i - 1]).bggy == RunKind.LineBreak)
				{
					break;
				}
				arrayList.RemoveAt(i);
			}
		}
	}
	[ToggleAttribute(true)]
	internal override void ApplyFormat(DrawingGroup inputDrawingParam)
	{
		DrawingGroup rotated = null;
		float fillRemainder = 0f;
		bool fullWidthUnderline = TryAddFullWidthUnderline(inputDrawingParam);
		for (int i = 0; i < bina.Count; i++)
		{
			FontMetricsBase line = (FontMetricsBase)bina[i];
			// k counts the pieces emitted on the line and multiplies Tracking; it starts at 1 with
			// the alternate style.
			int k = UsesAlternateStyle() ? 1 : 0;
			float num = line.blse;
			foreach (RunPiece piece in line.blsa)
			{
				if (piece == null)
				{
					continue;
				}
				float num2 = MeasureSpan(piece.buaa.bggw.tjf(), bine);
				// The font size is scaled by bimt when tiy() or tiw() is set.
				if (piece.buaa.bggw.tiy() || piece.buaa.bggw.tiw())
				{
					num2 *= TextLayoutBase.bimt;
				}
				if (piece.buaa.bggy == RunKind.RepeatFill)
				{
					float num3 = bimu / TextLayoutBase.bims * 72f;
					// Text equal to one pooled string is cleared instead of being repeated.
					if (piece.buaa.bggv == StringPool.Lookup(-187746057))
					{
						piece.buaa.bggv = string.Empty;
					}
					else
					{
						float available = num3 - 2f - OffsetX;
						string fillText = piece.buaa.bggv;
						piece.buaa.bggv = string.Empty;
						if (available > 0f)
						{
							float num4 = FontCatalog2.awxp().txb(piece.buaa.bggw.tjc(), piece.buaa.bggw.tjs(), false).byhd(fillText, num2);
							// Only whole repetitions fit: 50 units of room and a 12-unit text give
							// 4 copies, a width of 48, and OffsetX advanced by 48.
							int num5 = (int)(available / num4);
							for (int l = 0; l < num5; l++)
							{
								piece.buaa.bggv += fillText;
							}
							piece.buad = num4 * num5;
							OffsetX += piece.buad;
						}
					}
					// The leftover room, clamped at zero, shifts every later non-fill piece,
					// including pieces on later lines.
					fillRemainder = num3 - 2f - OffsetX;
					if (fillRemainder < 0f)
					{
						fillRemainder = 0f;
					}
					// If the fill did not reach the full width, OffsetX is pushed to it and binh
					// is set.
					if (OffsetX < num3)
					{
						binh = true;
						OffsetX = num3;
					}
				}
				Color color = Color.FromArgb(piece.buaa.bggw.tjj().ToArgb());
				FontStyle fontStyle = piece.buaa.bggw.tjs();
				piece.buaa.bggv = piece.buaa.bggv.Replace('\r', ' ');
				float x = 0f;
				string text = piece.buaa.bggv;
				// Empty pieces are drawn only when they carry an underline style.
				if (text.Length != 0 || piece.buaa.bggw.tja() != global::TextAlignment.None)
				{
					FontHandle font = FontHandle.ojr(piece.buaa.bggw.tjc(), num2, fontStyle);
					TextElement element;
					// When vdl() is true, x is measured back from OffsetX instead of forward from
					// blse.
					if (binc.vdl())
					{
						x = OffsetX - (line.blse + piece.buab + piece.buad) - k * line.Tracking;
						element = new TextElement(font, color, new PointF(x, line.MinWidth - line.Shift), text, piece.buaa.bggw.tiw(), piece.buaa.bggw.tiy());
					}
					else
					{
						x = line.blse + piece.buab;
						// Distributed and Justify place each piece at its own offset plus k
						// tracking steps. Other alignments use the running x, and the fill piece
						// itself is placed without fillRemainder.
						if (TextAlignment == Alignment8.Distributed || TextAlignment == Alignment8.Justify)
						{
							element = new TextElement(font, color, new PointF(x + k * line.Tracking, line.MinWidth - line.Shift), text, piece.buaa.bggw.tiw(), piece.buaa.bggw.tiy());
							rotated = CreateVerticalGlyphGroup(line, piece, element);
						}
						else
						{
							element = new TextElement(font, color, new PointF(piece.buaa.bggy == RunKind.RepeatFill ? num : num + fillRemainder, line.MinWidth - line.Shift), text, piece.buaa.bggw.tiw(), piece.buaa.bggw.tiy());
							rotated = CreateVerticalGlyphGroup(line, piece, element);
							// The running x advances by the piece width, and axao receives the
							// resulting end position.
							num += piece.buad;
							element.axao(num + fillRemainder);
						}
					}
					global::TextAlignment underline = piece.buaa.bggw.tja();
					// Per-piece underlines are turned off when one underline already spans the
					// line.
					if (fullWidthUnderline)
					{
						element.axan(global::TextAlignment.None);
					}
					else
					{
						element.axan(underline);
					}
					// Padding pieces are positioned but never added. When a rotated group was
					// built, it is added instead of its element.
					if (piece.buaa.bggy != RunKind.Padding)
					{
						if (rotated != null)
						{
							inputDrawingParam.aroh((IDrawable)rotated);
							rotated = null;
						}
						else
						{
							inputDrawingParam.aroh((IDrawable)element);
						}
					}
					k++;
				}
			}
		}
	}
	/// <summary>
	/// Returns null unless bmkq() is 255 and the text is one character accepted by bzxg. In that
	/// case it wraps the element in a group that is translated to the line and rotated 90 degrees
	/// about the origin.
	/// </summary>
	private DrawingGroup CreateVerticalGlyphGroup(FontMetricsBase inputInfo, RunPiece inputInfo2, TextElement inputTxt)
	{
		DrawingGroup group = null;
		string text = inputTxt.acsr();
		if (binc.vcp().bmkq() == 255 && text.Length == 1 && CharClassifier.bzxg(text[0]))
		{
			float num = inputTxt.axaq().X;
			float yt = inputInfo.MinWidth - inputInfo.Spacing / 2f - inputInfo2.buad / 2f;
			// Center shifts left by half of Spacing minus MaxWidth, and Right by the element
			// height minus MaxWidth.
			if (TextAlignment == Alignment8.Center)
			{
				num -= (inputInfo.Spacing - inputInfo.MaxWidth) / 2f;
			}
			else if (TextAlignment == Alignment8.Right)
			{
				num -= inputTxt.axas().Height - inputInfo.MaxWidth;
			}
			group = new DrawingGroup();
			group.put(new Matrix(1f, 0f, 0f, 1f, num, yt));
			group.put().RotateAt(90f, new PointF(0f, 0f));
			// The element is placed relative to the group's origin, keeping only the line's Shift.
			inputTxt.axan(new PointF(0f, -inputInfo.Shift));
			group.aroh((IDrawable)inputTxt);
		}
		return group;
	}
	/// <summary>
	/// When IsJustifiable is true, adds one empty-text element whose underline spans the last line,
	/// and returns true so that ApplyFormat drops per-piece underlines.
	/// </summary>
	private bool TryAddFullWidthUnderline(DrawingGroup inputDrawingParam)
	{
		if (!IsJustifiable())
		{
			return false;
		}
		FontSpec spec = binc.vcp().bmkp();
		Color color = Color.FromArgb(spec.tjj().ToArgb());
		float num = Math.Max(0.1f, MeasureSpan(spec.tjf(), bine));
		if (spec.tiy() || spec.tiw())
		{
			num *= TextLayoutBase.bimt;
		}
		FontHandle font = FontHandle.ojr(spec.tjc(), num, spec.tjs());
		FontMetricsBase line = (FontMetricsBase)bina[bina.Count - 1];
		// The start is 1 (2 for Right) plus any leading Padding width; for example, Right with a
		// 5-wide leading pad starts at 7.
		float num2 = (TextAlignment == Alignment8.Right) ? 2f : 1f;
		float num3 = 1f;
		if (line.blsa.Count > 0)
		{
			RunPiece first = (RunPiece)line.blsa[0];
			if (first.buaa.bggy == RunKind.Padding)
			{
				num2 += first.buad;
			}
		}
		// A trailing Padding is subtracted only when the line has more than one piece, so a single
		// piece is never counted at both ends.
		if (line.blsa.Count > 1)
		{
			RunPiece last = (RunPiece)line.blsa[line.blsa.Count - 1];
			if (last.buaa.bggy == RunKind.Padding)
			{
				num3 += last.buad;
			}
		}
		TextElement element = new TextElement(font, color, new PointF(num2, line.MinWidth - line.Shift), string.Empty, spec.tiw(), spec.tiy());
		float num4;
		// The end is the converted width when vde() is 1 or vdd() is true, and otherwise the row
		// height times bing[0].
		if (binc.vde() == 1 || binc.vdd())
		{
			num4 = bimu / TextLayoutBase.bims * 72f;
		}
		else
		{
			num4 = (float)(SpreadsheetHelpers.GetRowHeight(binc.vcw().tog, binc.vcz()) * bing[0]);
		}
		element.axao(num4 - num3);
		element.axan(spec.tja());
		inputDrawingParam.aroh((IDrawable)element);
		return true;
	}
}
