/*
 * RunFormatting gathers text-run settings and copies them onto several kinds of target: emphasis
 * and italic flags, a ReferenceTarget style, alignment, spacing values, a rotation string held in
 * TimeZoneId, and a list of TextSegment runs. Text arrives through SetText, or through
 * ApplySource, which formats linked cell values and joins them with newlines. Each Apply method
 * first settles currentStyle through ApplyCurrentStyle, then applies rotation and alignment. It
 * then writes either the single segment's text and style, or one LayoutCell per segment at running
 * character offsets, and finally copies the remaining flags. The spacing, kerning, baseline and
 * scaling setters also raise the Has flag that ApplyToFormattedRun checks before copying each
 * value.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class RunFormatting
{
	/// <summary>
	/// Rotation setting read by both ApplyRotation overloads. Null skips rotation, "AUTOMATIC" sets
	/// the target's flag, and any other string is decoded by ColorCodec.agrv.
	/// </summary>
	internal string TimeZoneId = null;
	internal bool IsBold;
	internal bool UseHeadings;
	internal bool ResetsFormatting;
	private bool isEmphasized;
	private bool isItalic;
	/// <summary>
	/// Style merged into every target. Several Apply methods create an empty ReferenceTarget when
	/// it is null, while ApplyToParagraph adopts the style it is given.
	/// </summary>
	internal ReferenceTarget currentStyle;
	internal bool IsCollapsed;
	/// <summary>
	/// TextSegment list. SetText replaces it with a one-element list; null means no text has been
	/// set.
	/// </summary>
	internal ArrayList runs = null;
	internal string Language = null;
	/// <summary>
	/// Expression stored by ApplySource. When it is non-null, the Apply methods set it as the
	/// target's textLink and call AssignDefault(false).
	/// </summary>
	internal CellExpression source;
	/// <summary>
	/// Each Has flag is raised by its matching setter and never lowered in this class, so
	/// ApplyToFormattedRun copies a value only once its setter has run.
	/// </summary>
	internal bool HasCharSpacing = false;
	internal bool HasKerning = false;
	internal bool HasBaseline = false;
	internal bool HasScaling = false;
	internal bool IsAutoHyphenated = false;
	internal string Hyperlink = null;
	internal string Tag = null;
	internal bool IsRightToLeft = false;
	private ItemLayoutInfo primaryMargins = null;
	private ItemLayoutInfo secondaryMargins = null;
	private ItemLayoutInfo tertiaryMargins = null;
	private int leadingSpace;
	private int trailingSpace;
	private int charSpacing;
	private int kerning;
	private int baseline;
	private int scaling;
	/// <summary>
	/// Cleared by SetVerticalAlignment; while it stays true, the Apply methods leave the target's
	/// vertical alignment alone.
	/// </summary>
	internal bool UseDefaultAlignment = true;
	/// <summary>
	/// Cleared by SetHorizontalAlignment; while it stays true, the target's horizontal alignment is
	/// left alone.
	/// </summary>
	internal bool UseDefaultDirection = true;
	internal bool IsSelectable = true;
	private Alignment8 verticalAlignment = Alignment8.Top;
	private Alignment8 horizontalAlignment = Alignment8.Left;
	internal TextDirection2 readingDirection = TextDirection2.LeftToRight;

	public RunFormatting()
	{
	}

	internal bool GetIsEmphasized()
	{
		return this.isEmphasized;
	}

	internal void SetIsEmphasized(bool value)
	{
		this.isEmphasized = value;
	}

	internal bool GetIsItalic()
	{
		return this.isItalic;
	}

	internal void SetIsItalic(bool value)
	{
		this.isItalic = value;
	}

	public Alignment8 GetVerticalAlignment()
	{
		return this.verticalAlignment;
	}

	public void SetVerticalAlignment(Alignment8 value)
	{
		this.verticalAlignment = value;
		this.UseDefaultAlignment = false;
	}

	public Alignment8 GetHorizontalAlignment()
	{
		return this.horizontalAlignment;
	}

	public void SetHorizontalAlignment(Alignment8 value)
	{
		this.horizontalAlignment = value;
		this.UseDefaultDirection = false;
	}

	internal int GetCharSpacing()
	{
		return this.charSpacing;
	}

	internal void SetCharSpacing(int value)
	{
		this.charSpacing = value;
		if (!this.HasCharSpacing)
		{
			this.HasCharSpacing = true;
		}
	}

	internal int GetKerning()
	{
		return this.kerning;
	}

	internal void SetKerning(int value)
	{
		this.kerning = value;
		if (!this.HasKerning)
		{
			this.HasKerning = true;
		}
	}

	internal int GetBaseline()
	{
		return this.baseline;
	}

	internal void SetBaseline(int value)
	{
		this.baseline = value;
		if (!this.HasBaseline)
		{
			this.HasBaseline = true;
		}
	}

	internal int GetScaling()
	{
		return this.scaling;
	}

	internal void SetScaling(int value)
	{
		this.scaling = value;
		if (!this.HasScaling)
		{
			this.HasScaling = true;
		}
	}

	internal void ApplySource(CellExpression expression, ChartItem item)
	{
		this.source = expression;
		// The expression is stored even when it has no values. Text is produced only when
		// GetValues() is non-null and FillCells yields at least one CellResult2; otherwise runs
		// keeps what it held.
		if (expression.GetValues() != null)
		{
			ArrayList arrayList = new ArrayList();
			CsvHelper.FillCells(expression.GetValues(), expression.GetName(), arrayList, false);
			if (arrayList.Count != 0)
			{
				string text = string.Empty;
				// Each result is formatted against the workbook from item.bwqe().bcwg(), with a
				// newline between results and none after the last, so results "1" and "2" become
				// two lines.
				for (int i = 0; i < arrayList.Count; i++)
				{
					CellResult2 result = (CellResult2)arrayList[i];
					text += this.FormatCellValue(result, item.bwqe().bcwg());
					if (i != arrayList.Count - 1)
					{
						text += "\n";
					}
				}
				this.SetText(text);
			}
		}
	}

	private string FormatCellValue(CellResult2 result, Workbook workbook)
	{
		// Results of kind CellKind3.bght are converted through DateConverter3.bbyy before
		// formatting; all others are formatted from the boxed bgpc value itself.
		if (result.bgpi == CellKind3.bght)
		{
			if (result.bgpc != null && result.bgpp() != string.Empty)
			{
				double value = 0.0;
				try
				{
					// The cast unboxes, so any bgpc that is not a boxed double lands in the catch
					// and the result falls back to bgpp().
					value = (double)result.bgpc;
				}
				catch
				{
					return result.bgpp();
				}
				string text = null;
				text = result.bgpe;
				// The format string comes from bgpe. When bgpe is null or empty and bgpd is
				// non-zero, it comes from brym(bgpd) instead. An empty result is turned into null
				// before bryl is called.
				if (text == null || text == string.Empty)
				{
					if (result.bgpd != 0)
					{
						text = workbook.GetSettings().bsnp().brym(result.bgpd);
					}
				}
				DateTime value2 = DateConverter3.bbyy(value, workbook.GetSettings().bsne());
				if (text != null && text == string.Empty)
				{
					text = null;
				}
				return workbook.GetSettings().bsnp().bryl(text, value2, false).ofm();
			}
			// A null bgpc or an empty bgpp() skips formatting, and bgpp() is returned as it is.
			return result.bgpp();
		}
		if (result.bgpc != null && result.bgpp() != string.Empty)
		{
			string text2 = null;
			text2 = result.bgpe;
			if (text2 == null || text2 == string.Empty)
			{
				if (result.bgpd != 0)
				{
					text2 = workbook.GetSettings().bsnp().brym(result.bgpd);
				}
			}
			if (text2 != null && text2 == string.Empty)
			{
				text2 = null;
			}
			return workbook.GetSettings().bsnp().bryl(text2, result.bgpc, false).ofm();
		}
		return result.bgpp();
	}

	internal string GetText()
	{
		// Segments with null text are skipped. Null runs give null, while an empty list gives an
		// empty string.
		if (this.runs != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < this.runs.Count; i++)
			{
				TextSegment segment = (TextSegment)this.runs[i];
				if (segment.casd != null)
				{
					stringBuilder.Append(segment.casd);
				}
			}
			return stringBuilder.ToString();
		}
		return null;
	}

	internal void SetText(string text)
	{
		// A null text leaves runs untouched, so earlier segments and their styles survive. Any
		// other text discards all segments and keeps one segment with no style.
		if (text == null)
		{
			return;
		}
		TextSegment segment = new TextSegment();
		segment.casd = text;
		this.runs = new ArrayList();
		this.runs.Add(segment);
	}

	internal ItemLayoutInfo GetPrimaryMargins()
	{
		// Each margins object is created on first request, so callers always get an instance they
		// can write to, and later calls return the same one.
		if (this.primaryMargins == null)
		{
			this.primaryMargins = new ItemLayoutInfo();
		}
		return this.primaryMargins;
	}

	internal ItemLayoutInfo GetSecondaryMargins()
	{
		if (this.secondaryMargins == null)
		{
			this.secondaryMargins = new ItemLayoutInfo();
		}
		return this.secondaryMargins;
	}

	internal ItemLayoutInfo GetTertiaryMargins()
	{
		if (this.tertiaryMargins == null)
		{
			this.tertiaryMargins = new ItemLayoutInfo();
		}
		return this.tertiaryMargins;
	}

	internal int GetLeadingSpace()
	{
		return this.leadingSpace;
	}

	internal void SetLeadingSpace(int value)
	{
		this.leadingSpace = value;
	}

	internal int GetTrailingSpace()
	{
		return this.trailingSpace;
	}

	internal void SetTrailingSpace(int value)
	{
		this.trailingSpace = value;
	}

	internal void ApplyCurrentStyle(ChartItem item, bool enlarge)
	{
		// A null item skips all style work and leaves currentStyle as it was.
		if (item == null)
		{
			return;
		}
		ReferenceTarget style = item.bwlv.bmgx;
		// With no style on the item, currentStyle must already be non-null, because its wwp flags
		// are read.
		if (style == null)
		{
			// Unless flag hlf is set, wxn gets 10.0 when not enlarging. When enlarging, it gets
			// 10.0 only if the item font's tiz() is at most 10 and tjc() equals "Arial Unicode",
			// and 18.0 otherwise.
			if (!this.currentStyle.wwp.sfy(FlagValue2.hlf))
			{
				if (enlarge)
				{
					if (item.bwqt().kgc().tiz() <= 10 && item.bwqt().kgc().tjc().Equals("Arial Unicode"))
					{
						this.currentStyle.wxn(10.0);
					}
					else
					{
						this.currentStyle.wxn(18.0);
					}
				}
				else
				{
					this.currentStyle.wxn(10.0);
				}
			}
			// Unless flag hlp is set, wxw receives tib from the item's font.
			if (!this.currentStyle.wwp.sfy(FlagValue2.hlp))
			{
				this.currentStyle.wxw(item.bwqt().kgc().tib);
			}
			return;
		}
		// When the item has a style, that style is merged into currentStyle with factor 1.2 when
		// enlarging and 1.0 otherwise.
		double factor = enlarge ? 1.2 : 1.0;
		this.currentStyle.wxn(style, factor);
	}

	private void ApplyRotation(ImplementationInfo target)
	{
		if (this.TimeZoneId == null)
		{
			return;
		}
		if (this.TimeZoneId != "AUTOMATIC")
		{
			// The decoded value is divided by -60000 with integer truncation and applied only when
			// the magnitude is below 1440, after % 360, which keeps the sign. A decoded -5400000
			// gives 90, and 27000000 gives -450 and then -90. Larger magnitudes are ignored.
			int num = ColorCodec.agrv(this.TimeZoneId) / -60000;
			if (Math.Abs(num) < 1440)
			{
				target.bbjz(num % 360);
				return;
			}
		}
		else
		{
			target.bbje = true;
		}
	}

	/// <summary>
	/// Follows the same rule as the ImplementationInfo overload, writing through AssignRotation and
	/// isLocked.
	/// </summary>
	private void ApplyRotation(ShapeTextFormat format)
	{
		if (this.TimeZoneId == null)
		{
			return;
		}
		if (this.TimeZoneId != "AUTOMATIC")
		{
			int num = ColorCodec.agrv(this.TimeZoneId) / -60000;
			if (Math.Abs(num) < 1440)
			{
				format.AssignRotation(num % 360);
				return;
			}
		}
		else
		{
			format.isLocked = true;
		}
	}

	internal void ApplyToParagraph(ReferenceTarget style, TextEditor editor, Workbook3 workbook, bool enlarge)
	{
		// The first call adopts the given style without running ApplyCurrentStyle. Later calls
		// keep currentStyle and merge the editor item's style into it.
		if (this.currentStyle == null)
		{
			this.currentStyle = style;
		}
		else
		{
			this.ApplyCurrentStyle(editor.kft(), enlarge);
		}
		this.ApplyRotation(editor);
		if (!this.UseDefaultAlignment)
		{
			editor.SetVerticalAlign(this.GetVerticalAlignment());
		}
		if (!this.UseDefaultDirection)
		{
			editor.SetHorizontalAlign(this.GetHorizontalAlignment());
		}
		if (this.runs != null && this.runs.Count > 0)
		{
			// With one segment, its own style is first merged with currentStyle at factor 1.0 and
			// then written into the editor's font; a segment without a style uses currentStyle
			// directly.
			if (this.runs.Count == 1)
			{
				TextSegment segment = (TextSegment)this.runs[0];
				ReferenceTarget segmentStyle = segment.casc;
				if (segmentStyle == null)
				{
					segmentStyle = this.currentStyle;
				}
				else
				{
					segmentStyle.wxn(this.currentStyle, 1.0);
				}
				FontSpec font = editor.kgc();
				if (segmentStyle != null)
				{
					segmentStyle.wxn(font);
				}
				editor.AssignText(segment.casd);
			}
			else
			{
				editor.SetEntries(new ArrayList());
				StringBuilder stringBuilder = new StringBuilder();
				int num = 0;
				// Each segment with text becomes a LayoutCell that starts at the running offset
				// num and spans its own length: segments "ab" and "cde" give cells at 0 with
				// length 2 and at 2 with length 3, plus text "abcde". Null-text segments add no
				// cell and do not move the offset.
				for (int i = 0; i < this.runs.Count; i++)
				{
					TextSegment segment2 = (TextSegment)this.runs[i];
					if (segment2.casd != null)
					{
						int length = segment2.casd.Length;
						LayoutCell cell = new LayoutCell(num, length, workbook, editor);
						ReferenceTarget segmentStyle2 = segment2.casc;
						if (segmentStyle2 == null)
						{
							segmentStyle2 = this.currentStyle;
						}
						else
						{
							segment2.casc.wxn(this.currentStyle, 1.0);
						}
						FontSpec font2 = null;
						// A FormattedItem tied to the editor's item is used when the segment style
						// has a non-empty wxq() or wxt(); otherwise a fresh FontSpec is used.
						// ApplyLayout is applied to that font before the segment style is written
						// into it.
						if (segment2.casc != null && (!string.IsNullOrEmpty(segment2.casc.wxq()) || !string.IsNullOrEmpty(segment2.casc.wxt())))
						{
							font2 = new FormattedItem(workbook, editor.kft());
						}
						else
						{
							font2 = new FontSpec(workbook, null, true);
						}
						TextEditor.ApplyLayout(editor.kft(), font2, enlarge);
						if (segmentStyle2 != null)
						{
							segmentStyle2.wxn(font2);
						}
						cell.SetPresenter(font2);
						num += length;
						stringBuilder.Append(segment2.casd);
						editor.GetEntries().Add(cell);
					}
				}
				editor.AssignText(stringBuilder.ToString());
			}
		}
		if (this.source != null)
		{
			editor.textLink = this.source;
			editor.AssignDefault(false);
		}
		// Emphasis and italic go to SetVerticalText and SetRotatedText; the outline members take
		// IsAutoHyphenated, Hyperlink, Tag and IsRightToLeft.
		editor.SetVerticalText(this.GetIsEmphasized());
		editor.SetRotatedText(this.GetIsItalic());
		editor.SetFill(this.readingDirection);
		editor.hasOutline = this.IsAutoHyphenated;
		editor.outlineText = this.Hyperlink;
		editor.outlineSource = this.Tag;
		editor.isOutlineVisible = this.IsRightToLeft;
	}

	internal void ApplyLinkText(ElementSpec element, ParserContext2 context)
	{
		// text stays null when runs is null or empty. It is handed to avuj only when source
		// carries formulaBytes; without them the method has no effect.
		string text = null;
		if (this.runs != null)
		{
			if (this.runs.Count > 0)
			{
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < this.runs.Count; i++)
				{
					TextSegment segment = (TextSegment)this.runs[i];
					if (segment.casd != null)
					{
						stringBuilder.Append(segment.casd);
					}
				}
				text = stringBuilder.ToString();
			}
		}
		if (this.source != null && this.source.formulaBytes != null)
		{
			element.avuj(this.source.formulaBytes, text);
		}
	}

	internal void ApplyToRun(ShapeTextFormat format, Workbook3 workbook, bool enlarge)
	{
		// flag records whether currentStyle existed on entry. A style created here skips the
		// "Arial Unicode MS" default below.
		bool flag = true;
		if (this.currentStyle == null)
		{
			flag = false;
			this.currentStyle = new ReferenceTarget();
		}
		this.ApplyCurrentStyle(format.kft(), enlarge);
		WorkbookView view = format as WorkbookView;
		if (view != null && flag)
		{
			if (this.currentStyle.wxw() == null)
			{
				// For a WorkbookView target, the default name is written only when wxw() is null
				// and wxm is null or empty.
				if (this.currentStyle.wxm == null || this.currentStyle.wxm.Count == 0)
				{
					this.currentStyle.wxw("Arial Unicode MS");
				}
			}
		}
		TextEditor editor = format as TextEditor;
		// Enlarging calls wxn(18.0) unless hlf is set. This runs after ApplyCurrentStyle and
		// replaces the value it passed to wxn.
		if (enlarge)
		{
			if (!this.currentStyle.wwp.sfy(FlagValue2.hlf))
			{
				this.currentStyle.wxn(18.0);
			}
		}
		// wxq(true) applies only when the target is a TextEditor and flag hkx is not set.
		if (!this.currentStyle.wwp.sfy(FlagValue2.hkx) && editor != null)
		{
			this.currentStyle.wxq(true);
		}
		// When kgg() exists, the style is written into the current kgc(). Otherwise a new value is
		// built and handed to kfm: through gao.bdky for a WorkbookView, and through
		// ColorCodec.agrk for other targets.
		if (format.kgg() != null)
		{
			this.currentStyle.wxn(format.kgc());
		}
		else if (view != null)
		{
			format.kfm(gao.bdky(this.currentStyle, workbook));
		}
		else
		{
			format.kfm(ColorCodec.agrk(this.currentStyle, workbook));
		}
		format.hasOutline = this.IsAutoHyphenated;
		format.outlineText = this.Hyperlink;
		format.outlineSource = this.Tag;
		format.isOutlineVisible = this.IsRightToLeft;
		this.ApplyRotation(format);
		if (!this.UseDefaultAlignment)
		{
			format.SetVerticalAlign(this.GetVerticalAlignment());
		}
		if (!this.UseDefaultDirection)
		{
			format.SetHorizontalAlign(this.GetHorizontalAlignment());
		}
		if (this.runs != null && this.runs.Count > 0)
		{
			if (this.runs.Count == 1)
			{
				TextSegment segment = (TextSegment)this.runs[0];
				ReferenceTarget segmentStyle = segment.casc;
				if (segmentStyle == null)
				{
					segmentStyle = this.currentStyle;
				}
				if (segmentStyle != null)
				{
					// tjr() runs on the target font before the segment style is written into it.
					format.kgc().tjr();
					segmentStyle.wxn(format.kgc());
				}
				format.AssignText(segment.casd);
			}
			else
			{
				format.SetEntries(new ArrayList());
				StringBuilder stringBuilder = new StringBuilder();
				int num = 0;
				for (int i = 0; i < this.runs.Count; i++)
				{
					TextSegment segment2 = (TextSegment)this.runs[i];
					if (segment2.casd != null)
					{
						int length = segment2.casd.Length;
						LayoutCell cell = new LayoutCell(num, length, workbook, format);
						// A styled segment gets its own FontSpec after currentStyle is merged into
						// its style. A segment without a style has currentStyle written into the
						// cell's own formatter.
						if (segment2.casc != null)
						{
							segment2.casc.wxn(this.currentStyle, 1.0);
							FontSpec font = new FontSpec(workbook, null, true);
							segment2.casc.wxn(font);
							cell.SetPresenter(font);
						}
						else
						{
							this.currentStyle.wxn(cell.GetFormatter());
						}
						num += length;
						stringBuilder.Append(segment2.casd);
						format.GetEntries().Add(cell);
					}
				}
				format.AssignText(stringBuilder.ToString());
			}
		}
		if (this.source != null)
		{
			format.textLink = this.source;
			format.AssignDefault(false);
		}
		format.SetVerticalText(this.GetIsEmphasized());
		format.SetRotatedText(this.GetIsItalic());
		format.SetFill(this.readingDirection);
	}

	internal void ApplyToFormattedRun(BoxEntity box, Workbook3 workbook)
	{
		// The Has flags are always copied, but each numeric value is copied only when its flag is
		// set; otherwise the box keeps its own value.
		box.qbh = this.HasCharSpacing;
		box.qbi = this.HasBaseline;
		box.qbj = this.HasKerning;
		box.qbk = this.HasScaling;
		if (this.HasCharSpacing)
		{
			box.qbl = this.GetCharSpacing();
		}
		if (this.HasBaseline)
		{
			box.qbm = this.GetBaseline();
		}
		if (this.HasKerning)
		{
			box.qbn = this.GetKerning();
		}
		if (this.HasScaling)
		{
			box.qbo = this.GetScaling();
		}
		if (this.ResetsFormatting)
		{
			box.SetDefault(false);
		}
		if (this.source != null)
		{
			box.textLink = this.source;
			box.AssignDefault(false);
		}
		// Without a style, an ArrayFormula box takes a raw path. Runs are written without any
		// currentStyle, and the method returns early, skipping alignment, visibility, outline and
		// fill. Any other box gets a new empty style and continues.
		if (this.currentStyle == null)
		{
			if (box.qdi() != null && box.qdi() is ArrayFormula)
			{
				if (this.runs != null)
				{
					if (this.runs.Count == 1)
					{
						TextSegment segment = (TextSegment)this.runs[0];
						// On the raw single-run path, casf goes to qbp even when the text is null.
						// Rotation and the segment style are applied only when the text is
						// non-null.
						box.qbp = segment.casf;
						if (segment.casd != null)
						{
							box.AssignRawText(segment.casd);
							box.AssignDefault(false);
							ReferenceTarget segmentStyle = segment.casc;
							this.ApplyRotation(box);
							if (segmentStyle != null)
							{
								if (box.kgg() != null)
								{
									segmentStyle.wxn(box.kgc());
									return;
								}
								box.kfm(ColorCodec.agrk(segmentStyle, workbook));
								return;
							}
						}
					}
					else
					{
						box.SetEntries(new ArrayList());
						StringBuilder stringBuilder = new StringBuilder();
						int num = 0;
						for (int i = 0; i < this.runs.Count; i++)
						{
							TextSegment segment2 = (TextSegment)this.runs[i];
							if (segment2.casd != null)
							{
								int length = segment2.casd.Length;
								LayoutCell cell = new LayoutCell(num, length, workbook, box);
								if (segment2.casc != null)
								{
									FontSpec font = new FontSpec(workbook, null, true);
									// Unless the segment style sets hlf, the font first takes
									// box.qdd() through tit, and then the style is written over
									// it.
									if (!segment2.casc.wwp.sfy(FlagValue2.hlf))
									{
										font.tit(box.qdd());
									}
									segment2.casc.wxn(font);
									cell.SetPresenter(font);
								}
								num += length;
								stringBuilder.Append(segment2.casd);
								box.GetEntries().Add(cell);
							}
						}
						// AssignDefault(false) runs only when some text was gathered, but the raw
						// text is assigned even when it is empty.
						if (stringBuilder.Length > 0)
						{
							box.AssignDefault(false);
						}
						box.AssignRawText(stringBuilder.ToString());
						return;
					}
				}
				else if (this.ResetsFormatting)
				{
					// On the raw path with no runs, ResetsFormatting clears the box text to an
					// empty string.
					box.SetText(string.Empty);
				}
				return;
			}
			this.currentStyle = new ReferenceTarget();
		}
		this.ApplyCurrentStyle(box.kft(), false);
		this.ApplyRotation(box);
		if (!this.UseDefaultAlignment)
		{
			box.SetVerticalAlign(this.GetVerticalAlignment());
		}
		if (!this.UseDefaultDirection)
		{
			box.SetHorizontalAlign(this.GetHorizontalAlignment());
		}
		// isVisible comes from IsSelectable, which starts true.
		box.isVisible = this.IsSelectable;
		// Without runs, only the style is applied: into the box's font when kgg() exists, or as a
		// new value through kfm, and then into the formatter of every existing entry.
		if (this.runs == null)
		{
			if (box.kgg() != null)
			{
				this.currentStyle.wxn(box.kgc());
			}
			else
			{
				box.kfm(ColorCodec.agrk(this.currentStyle, workbook));
			}
			if (box.GetEntries() != null && box.GetEntries().Count > 0)
			{
				foreach (LayoutCell entry in box.GetEntries())
				{
					entry.GetFormatter();
					this.currentStyle.wxn(entry.GetFormatter());
				}
			}
		}
		else if (this.runs.Count == 1)
		{
			TextSegment segment3 = (TextSegment)this.runs[0];
			if (segment3.casd != null)
			{
				// The raw text and qbp are set unless the box's qdi() is an ElementSpec, or an
				// ArrayFormula whose aopc().avvy() satisfies CheckHelper.tfr.
				if (!(box.qdi() is ElementSpec))
				{
					ArrayFormula formula = box.qdi() as ArrayFormula;
					if (formula == null || !CheckHelper.tfr(formula.aopc().avvy()))
					{
						box.AssignRawText(segment3.casd);
						box.AssignDefault(false);
						box.qbp = segment3.casf;
					}
				}
				ReferenceTarget segmentStyle2 = segment3.casc;
				if (segment3.casc == null)
				{
					segmentStyle2 = this.currentStyle;
				}
				if (segmentStyle2 != null)
				{
					// currentStyle is merged into the segment style at 1.0. When the segment has
					// no style of its own, this merges currentStyle into itself.
					segmentStyle2.wxn(this.currentStyle, 1.0);
					if (box.kgg() != null)
					{
						FontSpec font2 = box.kgc();
						// The font's tie bits are saved, cleared when qdb() is true, and OR-ed
						// back after the style is written, so earlier bits survive alongside any
						// the style set: saved 0b01 with style bits 0b10 ends as 0b11.
						int value = font2.tie;
						if (box.qdb())
						{
							font2.tie = 0;
						}
						segmentStyle2.wxn(font2);
						font2.tie |= value;
					}
					else
					{
						box.kfm(ColorCodec.agrk(segmentStyle2, workbook));
					}
				}
			}
		}
		else
		{
			if (box.kgg() != null)
			{
				this.currentStyle.wxn(box.kgc());
			}
			else
			{
				box.kfm(ColorCodec.agrk(this.currentStyle, workbook));
			}
			// With several segments, the entry list is rebuilt from scratch using the same offset
			// arithmetic as ApplyToParagraph. AssignDefault(false) runs even when every segment's
			// text is null.
			box.SetEntries(new ArrayList());
			StringBuilder stringBuilder2 = new StringBuilder();
			int num2 = 0;
			for (int j = 0; j < this.runs.Count; j++)
			{
				TextSegment segment4 = (TextSegment)this.runs[j];
				if (segment4.casd != null)
				{
					int length2 = segment4.casd.Length;
					LayoutCell cell2 = new LayoutCell(num2, length2, workbook, box);
					if (segment4.casc != null)
					{
						segment4.casc.wxn(this.currentStyle, 1.0);
						FontSpec font3 = new FontSpec(workbook, null, true);
						if (!segment4.casc.wwp.sfy(FlagValue2.hlf))
						{
							font3.tit(box.qdd());
						}
						segment4.casc.wxn(font3);
						cell2.SetPresenter(font3);
					}
					else
					{
						this.currentStyle.wxn(cell2.GetFormatter());
					}
					num2 += length2;
					stringBuilder2.Append(segment4.casd);
					box.GetEntries().Add(cell2);
				}
			}
			box.AssignDefault(false);
			box.AssignRawText(stringBuilder2.ToString());
		}
		box.SetVerticalText(this.GetIsEmphasized());
		box.SetRotatedText(this.GetIsItalic());
		box.hasOutline = this.IsAutoHyphenated;
		box.outlineText = this.Hyperlink;
		box.outlineSource = this.Tag;
		box.isOutlineVisible = this.IsRightToLeft;
		box.SetFill(this.readingDirection);
		box.SetAutoFit(this.UseHeadings);
	}

	internal void ApplyToTimeZoneTarget(ImplementationInfo target, ChartItem item, Workbook3 workbook)
	{
		// Rotation is applied before the style, and the style step is skipped entirely when
		// currentStyle is null.
		this.ApplyRotation(target);
		if (this.currentStyle != null)
		{
			this.ApplyCurrentStyle(item, false);
			target.bbjw(ColorCodec.agrk(this.currentStyle, workbook));
		}
		target.bbkb(this.GetIsEmphasized());
		target.bbke(this.GetIsItalic());
		target.bbjy(this.readingDirection);
		target.bbjl = this.IsAutoHyphenated;
		target.bbjm = this.Hyperlink;
		target.bbjn = this.Tag;
		target.bbjo = this.IsRightToLeft;
	}

	internal void ApplyToTextElement(EditorPanel panel, Workbook3 workbook)
	{
		if (this.source != null)
		{
			panel.textLink = this.source;
			panel.AssignDefault(false);
		}
		if (this.currentStyle == null)
		{
			this.currentStyle = new ReferenceTarget();
		}
		this.ApplyCurrentStyle(panel.kft(), false);
		this.ApplyRotation(panel);
		if (!this.UseDefaultAlignment)
		{
			panel.SetVerticalAlign(this.GetVerticalAlignment());
		}
		if (!this.UseDefaultDirection)
		{
			panel.SetHorizontalAlign(this.GetHorizontalAlignment());
		}
		if (this.runs == null)
		{
			if (panel.kgg() != null)
			{
				// On this target the style is written into GetSelection(), not into kgc().
				this.currentStyle.wxn(panel.GetSelection());
			}
			else
			{
				panel.kfm(ColorCodec.agrk(this.currentStyle, workbook));
			}
		}
		else
		{
			// Only the first segment is read, even when runs holds several, and its text goes
			// through ApplyText.
			TextSegment segment = (TextSegment)this.runs[0];
			if (segment.casd != null)
			{
				panel.ApplyText(segment.casd);
				ReferenceTarget segmentStyle = segment.casc;
				if (segment.casc == null)
				{
					segmentStyle = this.currentStyle;
				}
				if (segmentStyle != null)
				{
					if (panel.kgg() != null)
					{
						segmentStyle.wxn(panel.GetSelection());
					}
					else
					{
						panel.kfm(ColorCodec.agrk(segmentStyle, workbook));
					}
				}
			}
		}
		panel.SetVerticalText(this.GetIsEmphasized());
		panel.SetRotatedText(this.GetIsItalic());
		panel.SetFill(this.readingDirection);
	}
}
