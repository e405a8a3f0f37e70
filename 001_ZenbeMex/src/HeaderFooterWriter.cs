using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Lists;

/// <summary>
/// Analyzes a header or footer to determine if it can be converted to a watermark.
/// </summary>
internal sealed class HeaderFooterWriter : DocumentVisitor, IFontApplier {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly LineLayout lineLayout;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TextMeasurer textMeasurer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly FontKey fontKey;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly FieldCodeBuilder[] sections;
	/// <summary>
	/// The header or footer to analyze.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly HeaderFooter headerFooter;
	/// <summary>
	/// Emits run text into the current section.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TextRunEmitter textEmitter;
	/// <summary>
	/// Indicates whether the conversion is aborted.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isAborted;
	/// <summary>
	/// Contains a shape watermark, if any.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ShapeBase watermarkShape;
	/// <summary>
	/// Specifies which watermark text section is currently being processed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldCodeBuilder currentSection;
	/// <summary>
	/// Contains a cached value of <see cref="currentSection"/>.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldCodeBuilder savedSection;
	/// <summary>
	/// Indicates whether a table has been encountered.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isInTable;
	/// <summary>
	/// The height of the header, in points.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double headerHeight;
	/// <summary>
	/// The analysis result.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ShapeKey result;
	/// <summary>
	/// Contains the nesting levels of fields being processed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack<FieldStart> fieldStack = new Stack<FieldStart>();
	/// <summary>
	/// Indicates whether the current field has a separator.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasSeparator;
	/// <summary>
	/// Indicates whether the current field has a type suitable for use in a watermark.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isSupportedField;
	internal HeaderFooterWriter(HeaderFooter header, FontKey fontKey, LineLayout layout, TextMeasurer measurer) {
		headerFooter = header;
		this.fontKey = fontKey;
		lineLayout = layout;
		textMeasurer = measurer;
		// Index 0 is left, 1 is centre and 2 is right, and every section lookup below relies on
		// this order.
		sections = new FieldCodeBuilder[] { new FieldCodeBuilder('L', fontKey), new FieldCodeBuilder('C', fontKey), new FieldCodeBuilder('R', fontKey) };
		textEmitter = new TextRunEmitter(new CallbackAdapter(this), GetDocument().CompatibilityOptions, CompatibilityLevel.Standard);
	}

	/// <summary>
	/// Attempts to analyze header or footer and create a watermark.
	/// </summary>
	/// <returns><c>true</c> when watermark has been successfully created, <c>false</c> otherwise.</returns>
	internal bool BuildResult() {
		// The visit fills the sections and watermarkShape, and may set isAborted.
		headerFooter.Accept(this);
		if (CanConvert() && GetTotalCharCount() > 0) {
			ShapeBase[] shapes = new ShapeBase[] { sections[0].GetShape(), sections[1].GetShape(), sections[2].GetShape() };
			StringBuilder sb = new StringBuilder(GetTotalCharCount());
			foreach (FieldCodeBuilder sectionText in sections) {
				sb.Append(sectionText.GetText());
			}

			result = new ShapeKey(sb.ToString(), shapes, headerHeight);
		} else if (CanConvert() || watermarkShape == null) {
			result = ShapeKey.GetEmpty();
		} else {
			result = CreateShapeOnlyResult(watermarkShape);
		}

		// The shape-only result still returns false here.
		return CanConvert();
	}
	public override VisitorAction VisitHeaderFooterEnd(HeaderFooter hf) {
		if (CanConvert()) {
			foreach (FieldCodeBuilder sectionText in sections) {
				// Sections are rolled back and the header height is taken before PlaceShape, so
				// that height does not include the watermark appended there.
				sectionText.Rollback();
			}

			headerHeight = CalculateHeaderHeight();
			PlaceShape();
		}

		return VisitorAction.Continue;
	}
	public override VisitorAction VisitParagraphStart(Paragraph p) {
		// Inside a table the cell chooses the section, and paragraphs inside a shape keep the one
		// ProcessShapeStart chose. Justified and other alignments go to the centre.
		if (!isInTable && p.ParentNode.NodeType != NodeType.Shape) {
			switch (p.fhfa().emkn()) {
			case ParagraphAlignment.Left:
				currentSection = sections[0];
				break;
			case ParagraphAlignment.Right:
				currentSection = sections[2];
				break;
			default:
				currentSection = sections[1];
				break;
			}
		}

		if (p.IsListItem) {
			ListLabel label = p.ListLabel;
			if (label.fgeu()) {
				this.AppendListLabel(p);
			}
		}

		return VisitorAction.Continue;
	}
	public override VisitorAction VisitParagraphEnd(Paragraph p) {
		// In a shape or table cell the break goes only to the current section. Elsewhere every
		// section gets one, so all three advance by a line together.
		if (p.ParentNode.NodeType == NodeType.Shape || isInTable) {
			FontKey g = FontKey.FromFont(p.ParagraphBreakFont, GetDocument(), ScriptKind.Ascii);
			currentSection.AppendTextWithFormat(StringTable2.Lookup(-2076937034), g);
		} else if (p != headerFooter.fcof()) {
			FontKey g = FontKey.FromFont(p.ParagraphBreakFont, GetDocument(), ScriptKind.Ascii);
			foreach (FieldCodeBuilder sectionText in sections) {
				sectionText.AppendTextWithFormat(StringTable2.Lookup(-2076937034), g);
			}
		}

		return VisitorAction.Continue;
	}
	public override VisitorAction VisitRun(Run run) {
		// Runs before a field separator are field code and are skipped.
		if (!StringHelper.IsValid(run.Text) || IsInFieldCode()) {
			return VisitorAction.Continue;
		}

		if (hasSeparator && isSupportedField) {
			// The field result is always in the current section so append to it.
			IRunNode b = currentSection.GetContext().ccfv();
			b.aewr(b.aews() + run.Text);
		} else {
			String text = run.Text.Replace(StringTable2.Lookup(-2076952992), StringTable2.Lookup(-2076683500));
			// Line breaks are written with the same marker as paragraph ends.
			text = text.Replace(ControlChar.LineBreak, StringTable2.Lookup(-2076937034));
			textEmitter.AppendText(text, run.Font);
		}

		return VisitorAction.Continue;
	}
	public override VisitorAction VisitTableStart(Table table) {
		// Nested tables are not supported.
		if (isInTable) {
			// Aborting makes CanConvert false for the rest of the build.
			isAborted = true;
			return VisitorAction.Stop;
		}

		isInTable = true;
		return VisitorAction.Continue;
	}
	public override VisitorAction VisitTableEnd(Table table) {
		isInTable = false;
		return VisitorAction.Continue;
	}
	public override VisitorAction VisitCellStart(Cell cell) {
		// Up to three sections are supported.
		int cellIndex = cell.fist();
		if (cellIndex >= sections.Length) {
			isAborted = true;
			return VisitorAction.Stop;
		}

		// The last cell of a row with more than one cell always maps to the right section. Two
		// cells fill left and right, while a single cell fills left.
		currentSection = cellIndex > 0 && cell.NextCell == null ? sections[sections.Length - 1] : sections[cellIndex];
		return VisitorAction.Continue;
	}
	public override VisitorAction VisitFieldStart(FieldStart fieldStart) {
		fieldStack.Push(fieldStart);
		// A nested field start clears the separator flag of the outer field.
		hasSeparator = false;
		return VisitorAction.Continue;
	}
	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator) {
		hasSeparator = true;

		char icode = GetFieldCode(fieldSeparator.FieldType);
		// '\0' from GetFieldCode means the field is kept as plain text.
		isSupportedField = icode != '\0';

		// If the field type is supported within the watermark, insert its field code.
		if (isSupportedField) {
			// Appending empty text in the separator's font sets the format the field code
			// character is written with.
			this.AppendFormattedText(String.Empty, fieldSeparator.Font, ScriptKind.Ascii);
			currentSection.AppendChar(icode, true);
		}

		return VisitorAction.Continue;
	}
	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd) {
		hasSeparator = false;
		// Every field end must match an earlier start, because Stack.Pop throws on an empty stack.
		fieldStack.Pop();
		return VisitorAction.Continue;
	}
	public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath) {
		// Shape containing OfficeMath cannot be converted.
		isAborted = true;
		return VisitorAction.Stop;
	}
	public override VisitorAction VisitShapeStart(Shape shape) {
		return this.ProcessShapeStart(shape);
	}
	public override VisitorAction VisitGroupShapeStart(GroupShape groupShape) {
		return this.ProcessShapeStart(groupShape);
	}
	public override VisitorAction VisitShapeEnd(Shape shape) {
		return ProcessShapeEnd(shape);
	}
	public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape) {
		return ProcessShapeEnd(groupShape);
	}
	private VisitorAction ProcessShapeStart(ShapeBase shapeBase) {
		if (headerFooter.IsHeader) {
			bool isLogo = ListLabelHelper2.IsLogoImage(shapeBase);
			// Candidates exist only in headers. A logo always replaces a non-logo, and otherwise
			// an equal or higher ZOrder wins. Once a logo is held, it is never replaced.
			if (shapeBase.feql() | isLogo) {
				if (isLogo || watermarkShape == null || shapeBase.ZOrder >= watermarkShape.ZOrder) {
					if (!ListLabelHelper2.IsLogoImage(watermarkShape)) {
						watermarkShape = shapeBase;
					}
				}

				// A candidate is kept out of the section text.
				return VisitorAction.SkipThisNode;
			}
		}

		FieldCodeBuilder sectionText = GetSectionFor(shapeBase);
		// The section is switched for the children and restored in ProcessShapeEnd. Only one saved
		// level exists.
		if (shapeBase.feoh()) {
			savedSection = currentSection;
			currentSection = sectionText;
			return VisitorAction.Continue;
		}

		if (sectionText.GetShape() != null) {
			// Only one shape per section is supported.
			isAborted = true;
			return VisitorAction.Stop;
		}

		// A floating shape starts on a fresh line and is followed by a line marker.
		if (IsFloating(shapeBase)) {
			sectionText.Rollback();
			if (!sectionText.IsAtMark()) {
				sectionText.AppendText(StringTable2.Lookup(-2076937034));
			}
		}

		sectionText.AppendShape(shapeBase);
		if (IsFloating(shapeBase)) {
			sectionText.AppendText(StringTable2.Lookup(-2076937034));
		}

		return VisitorAction.SkipThisNode;
	}
	private static bool IsFloating(ShapeBase shape) {
		return shape.WrapType != WrapType.Inline;
	}
	/// <summary>
	/// Returns the section in which the shape with the specified alignment should be placed.
	/// </summary>
	private FieldCodeBuilder GetSectionFor(ShapeBase shape) {
		// Only WrapType.None with left, centre or right alignment picks a section by position.
		if (shape.WrapType == WrapType.None) {
			switch (shape.HorizontalAlignment) {
			case HorizontalAlignment.Left:
				return sections[0];
			case HorizontalAlignment.Center:
				return sections[1];
			case HorizontalAlignment.Right:
				return sections[2];
			}
		}

		return currentSection;
	}
	/// <summary>
	/// Processes the end of a shape and restores the section used by the parent shape (if any).
	/// </summary>
	private VisitorAction ProcessShapeEnd(ShapeBase shapeBase) {
		if (shapeBase.feoh()) {
			currentSection = savedSection;
		}

		return VisitorAction.Continue;
	}
	/// <summary>
	/// Appends the list label text.
	/// </summary>
	private void AppendListLabel(Paragraph p) {
		ListLabel label = p.ListLabel;
		textEmitter.AppendText(label.LabelString, label.Font);
		string printStr = ListLabelHelper2.LabelText(label);
		if (StringHelper.IsValid(printStr)) {
			Node node = p.fcoc();
			while (node != null && !(node is Inline)) {
				node = node.fgze();
			}

			Font font = node == null ? p.ParagraphBreakFont : ((Inline)node).Font;
			textEmitter.AppendText(printStr, font);
		}
	}
	private ShapeKey CreateShapeOnlyResult(ShapeBase shape) {
		FieldCodeBuilder docSection = new FieldCodeBuilder('C', fontKey);
		// PlaceShapeInSection appends watermarkShape, which is the shape passed in the only call.
		// The header height is 0.
		PlaceShapeInSection(docSection, 0, 0);
		return new ShapeKey(docSection.GetText(), new ShapeBase[] { null, shape, null }, 0);
	}
	/// <summary>
	/// Calculates header height by comparing heights of each section and returns maximum height.
	/// </summary>
	private double CalculateHeaderHeight() {
		double headerHeightInPt = 0;
		for (int i = 0; i < sections.Length; i++) {
			double sectionHeightInPt = CalculateSectionHeight(i);
			if (sectionHeightInPt > headerHeightInPt) {
				headerHeightInPt = sectionHeightInPt;
			}
		}

		return headerHeightInPt;
	}
	private double GetHeaderDistance(PageSetup pageSetup) {
		return pageSetup.fhdo();
	}
	/// <summary>
	/// Places shape into header section if it is empty.
	/// </summary>
	private void PlaceShape() {
		if (watermarkShape == null) {
			return;
		}

		// The centre is tried first, then left, then right, and the first section without a shape
		// wins.
		if (!this.TryPlaceShape(1) && !this.TryPlaceShape(0) && !this.TryPlaceShape(2)) {
			// Every section already holds a shape.
			isAborted = true;
		}
	}
	private bool TryPlaceShape(int index) {
		FieldCodeBuilder sectionText = sections[index];
		if (sectionText.GetShape() != null) {
			return false;
		}

		double sectionHeightInPt = CalculateSectionHeight(index);
		this.PlaceShapeInSection(sectionText, sectionHeightInPt, GetTotalCharCount());
		return true;
	}
	/// <summary>
	/// Calculates watermark margin, aligns shape to the middle of the supplied height and puts inside section. 
	/// </summary>
	private void PlaceShapeInSection(FieldCodeBuilder sectionText, double sectionHeightInPt, int charCountSoFar) {
		if (!sectionText.IsAtMark()) {
			sectionText.AppendText(StringTable2.Lookup(-2076937034));
		}

		// The character budget grows by 2, or by 4 at a mark. For example, 100 characters at a
		// mark becomes 104, which caps blank lines at (255 - 104) / 2 = 75.
		charCountSoFar += 2;
		if (sectionText.IsAtMark()) {
			charCountSoFar += 2;
		}

		int spaceCount = this.CalculateBlankLineCount(sectionHeightInPt, sectionText.GetCurrentFormat(), charCountSoFar);
		for (int i = 0; i < spaceCount; i++) {
			sectionText.AppendText(StringTable2.Lookup(-2076937034));
		}

		sectionText.AppendShape(watermarkShape);
	}
	/// <summary>
	/// Calculates overall section height.
	/// </summary>
	/// <returns>Section height in pt.</returns>
	private double CalculateSectionHeight(int index) {
		FieldCodeBuilder sectionText = sections[index];
		double sectionHeightInPt = 0;
		// Text height is measured only when the section has content not ending in a line break. A
		// trailing marker line is subtracted.
		if (!sectionText.IsAtMark() && !sectionText.HasLineBreakEnd()) {
			PageSetup pageSetup = headerFooter.ParentSection.PageSetup;
			double distFromEdgeInPt = this.GetHeaderDistance(pageSetup);
			IBuildContext sectionContext = sectionText.GetContext();
			sectionHeightInPt = lineLayout.MeasureHeight(sectionContext, distFromEdgeInPt, false);
			if (sectionContext.ccfv().aews().EndsWith(StringTable2.Lookup(-2076937034), StringComparison.InvariantCulture)) {
				sectionHeightInPt -= textMeasurer.MeasureRun(sectionContext.ccfv().aewr(), false);
			}
		}

		ShapeBase sectionShape = sectionText.GetShape();
		if (sectionShape != null) {
			// The shape height is left out only for a behind-text shape with WrapType.None whose
			// section text ends with that looked-up string.
			if (sectionShape.WrapType != WrapType.None || !sectionShape.BehindText || !sectionText.GetText().EndsWith(StringTable2.Lookup(-2076683519), StringComparison.Ordinal)) {
				double shapeMargin = 0;
				if (sectionHeightInPt > 0 && !sectionText.GetText().EndsWith(StringTable2.Lookup(-2076683519), StringComparison.Ordinal)) {
					Paragraph hostParagraph = sectionShape.ParentNode as Paragraph;
					if (IsFloating(sectionShape)) {
						shapeMargin = textMeasurer.MeasureRun(sectionText.GetFormat(), false);
					} else if (hostParagraph != null && hostParagraph.fcog() == sectionShape && hostParagraph.fcoh() == sectionShape) {
						FontKey hostParagraphFont = FontKey.FromFont(hostParagraph.ParagraphBreakFont, GetDocument(), ScriptKind.Ascii);
						shapeMargin = textMeasurer.MeasureRun(hostParagraphFont, false);
					}
				}

				// Math.Max stops a shape shorter than the margin from reducing the height.
				sectionHeightInPt += Math.Max(sectionText.GetShape().Height - shapeMargin, 0);
			}
		}

		return sectionHeightInPt;
	}
	/// <summary>
	/// Calculates amount of blank lines which should be inserted before watermark.
	/// </summary>
	/// <returns>Amount of blank lines for watermark.</returns>
	private int CalculateBlankLineCount(double sectionHeightInPt, FontKey sectionFont, int charCountSoFar) {
		PageSetup pageSetup = headerFooter.ParentSection.PageSetup;
		double distBetweenEdgeAndWatermarkInPt = pageSetup.HeaderDistance + sectionHeightInPt;
		// Line pitch is 1.175 times the font's run height, so a 12 pt run gives 14.1 pt.
		double distBetweenLines = 1.175 * textMeasurer.MeasureRun(sectionFont, false);
		// Example: page 792, shape 200, header distance 36 and section 20 gives (296 - 56) / 14.1,
		// about 17 lines before efpq. The result is capped by the remaining character budget and
		// never goes below 0.
		return Math.Max(Math.Min(MathUtil.efpq(((pageSetup.PageHeight - watermarkShape.Height) / 2 - distBetweenEdgeAndWatermarkInPt) / distBetweenLines), (255 - charCountSoFar) / 2), 0);
	}
	/// <summary>
	/// Returns the code of a field type supported in a watermark.
	/// </summary>
	/// <param name="ft">Field Type that should be checked</param>
	/// <returns>The field code, or '\0' when the field type is not supported.</returns>
	private static char GetFieldCode(FieldType ft) {
		switch (ft) {
		case FieldType.FieldDate:
			return 'D';
		case FieldType.FieldFileName:
			return 'Z';
		case FieldType.FieldNumPages:
			return 'N';
		case FieldType.FieldPage:
			return 'P';
		case FieldType.FieldTime:
			return 'T';
		}

		return '\0';
	}
	private void AppendFormattedText(String text, Font font, ScriptKind scriptKind) {
		FontKey key = FontKey.FromFont(font, GetDocument(), scriptKind);
		currentSection.AppendTextWithFormat(text, key);
	}
	void IFontApplier.ApplyFont(String text, Font font, ScriptKind scriptKind) {
		this.AppendFormattedText(text, font, scriptKind);
	}
	internal ShapeKey GetResult() {
		return result;
	}
	/// <summary>
	/// Indicates whether the header can be converted to a watermark.
	/// </summary>
	private bool CanConvert() {
		return !isAborted && !this.ExceedsCharLimit();
	}
	/// <summary>
	/// Indicates whether the total number of characters in all sections exceeds the limit supported by a shape.
	/// </summary>
	private bool ExceedsCharLimit() {
		// 255 is the limit on characters a watermark shape supports.
		return GetTotalCharCount() > 255;
	}
	/// <summary>
	/// Gets the total number of characters in all sections.
	/// </summary>
	private int GetTotalCharCount() {
		int charCount = 0;
		foreach (FieldCodeBuilder sectionText in sections) {
			charCount += sectionText.GetLength();
		}

		return charCount;
	}
	/// <summary>
	/// Determines whether the field code is currently being processed.
	/// </summary>
	private bool IsInFieldCode() {
		// With no separator, any open field means code. With a separator, only a nested field
		// counts: a depth of 1 is result text, while a depth of 2 is code.
		return fieldStack.Count > (hasSeparator ? 1 : 0);
	}
	private Document GetDocument() {
		return headerFooter.fgza();
	}
}
