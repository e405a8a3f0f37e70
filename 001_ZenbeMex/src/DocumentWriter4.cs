/*
 * Builds a word-processing document tree from a stream of begin/end calls for pages, paragraphs,
 * lists, tables, shapes, footnotes, hyperlinks, fields and headers or footers. Each Begin call
 * attaches a new node under the current node `_node`, pushes the old node on `contextStack` and
 * makes the new node current; the matching End call pops it back, so calls must be balanced and
 * properly nested. Text runs always go through the `runInserter` delegate, which hyperlinks
 * redirect. Table sizing state is saved per nesting level on `tableStateStack`. FinishFootnotes
 * must run last, because it applies font embedding and footnote options from flags gathered while
 * writing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

/// <summary>
/// Writer that turns visitor callbacks into document nodes; one instance is reused across documents
/// via SetDocument and ResetDocument.
/// </summary>
internal sealed class DocumentWriter4 : WriterVisitor
{
	#region Fields
	/// <summary>
	/// Largest page or shape side in points, equal to 22 inches at 72 points per inch; larger sizes
	/// are scaled down and table widths are clamped to it.
	/// </summary>
	private const float MaxPagePoints = 1584f;
	/// <summary>
	/// Lower bound for the right page margin when SetRunFont narrows it to fit a widened text box.
	/// </summary>
	private const double MinPointMargin = 36;

	/// <summary>
	/// Parents of the current node, pushed by every Begin method that changes `_node` except
	/// BeginPage and BeginHeaderFooter, and popped by the matching End method.
	/// </summary>
	private readonly Stack<CompositeNode> contextStack;
	private readonly FontMetricsSource fontMetricsSource;
	private readonly FontSettingsFactory fontSettingsFactory;
	private readonly ILayoutMeasurer layoutMeasurer;
	private readonly AssetSource assetSource;

	private Document document;

	// first footnote number, used as the starting number of the footnotes
	private string footnoteNumberHack;
	/// <summary>
	/// Inserts each new run; DocumentInsertRun appends to `_node`, while inside a hyperlink
	/// DocumentInsertRunBefore places runs before the field end.
	/// </summary>
	private Action<Run>                   runInserter;
	/// <summary>
	/// Node that receives new content; a section body after BeginPage, then paragraphs, tables,
	/// rows, cells, shapes or footnotes as they open.
	/// </summary>
	private CompositeNode                 _node;
	/// <summary>
	/// Section created by the most recent BeginPage; column, header and footer and shape-scaling
	/// calls change this section's page setup.
	/// </summary>
	private Section                       section;

	// node saved while a header or footer is written
	private CompositeNode       stable;
	/// <summary>
	/// Field end node of the open hyperlink; runs are inserted before it so they become the link's
	/// display text.
	/// </summary>
	private Node                suffixSeparator;

	//current list used in numbering hierarchy in document
	private ZenbeMex.Lists.List       topLevelList;

	//current numbering level if the list is continues
	private int                           listLevelOfContinues;
	/// <summary>
	/// List active when a footnote began, restored by EndFootnote; only one level is kept.
	/// </summary>
	private ZenbeMex.Lists.List       savedList;
	// Current calculated width of the table
	private float currentTableWidth;

	// Since sometimes the rows of a table can have different number of cells,
	// it is necessary to track row width changes to select the widest TableWidth
	private float currentRowWidth;

	// Space after the table, written as an empty paragraph
	private float currentTableMarginWidth;

	/// <summary>
	/// Table-level values read in BeginTable and applied in EndTable; null means the style did not
	/// set them.
	/// </summary>
	private float? savedLeftIndent;
	private float? savedTableCellSpacing;
	/// <summary>
	/// Set from the TextWrapping style key; when true the table is made to wrap text around itself.
	/// </summary>
	private bool isPreserveSpacingNeeded;
	private TableAlignment? savedTableAlignment;

	// Table settings of enclosing tables, restored when a nested table ends
	private sealed class TableState
	{
		/// <summary>
		/// Snapshot of every per-table field, pushed by BeginTable and restored by EndTable so a
		/// nested table does not overwrite the enclosing table's widths, indent or flags.
		/// </summary>
		public float TableWidth, RowWidth, MarginWidth;
		public float? LeftIndent, CellSpacing;
		public bool PreserveSpacing, TableRow;
		public TableAlignment? Alignment;
	}
	private readonly Stack<TableState> tableStateStack = new Stack<TableState>();

	// Last text style, used when no style is given
	private TextStyle savedTextBoxStyle;
	/// <summary>
	/// Becomes true after the first row with cells has added its first cell's left padding to the
	/// table indent, so later rows do not add it again.
	/// </summary>
	private bool isTableRow;
	/// <summary>
	/// Passed to the font settings factory and, together with the East Asian flag, decides whether
	/// TrueType fonts are embedded.
	/// </summary>
	private bool isDocumentRestrictionsApplied;
	/// <summary>
	/// Set once any run's style reports East Asian multibyte text and stays set until
	/// ResetDocument.
	/// </summary>
	private bool isEastAsianTextUsed;
	#endregion

	#region Constructors

	/// <summary>
	/// Stores the font, layout and asset services and starts with runs appended directly to the
	/// current node.
	/// </summary>
	public DocumentWriter4(FontMetricsSource p_fontMetricsSource, FontSettingsFactory p_fontSettingsFactory, ILayoutMeasurer p_layoutMeasurer, AssetSource p_assetSource)
	{
		fontMetricsSource      = p_fontMetricsSource;
		fontSettingsFactory    = p_fontSettingsFactory;
		layoutMeasurer         = p_layoutMeasurer;
		assetSource            = p_assetSource;
		contextStack           = new Stack<CompositeNode>();
		runInserter            = DocumentInsertRun;
	}

	#endregion

	#region Properties
	/// <summary>
	/// Returns the node that new content is currently added to.
	/// </summary>
	public CompositeNode GetCurrent()
	{
		return this._node;
	}
	#endregion

	#region Static Methods

	/// <summary>
	/// Returns true when any row's cell count differs from the first row's Count, for example rows
	/// of 3, 2 and 3 cells; EndTable uses the result to allow auto-fit only for such irregular
	/// tables.
	/// </summary>
	private static bool IsNestedTable(Table table)
	{
		foreach (Node row in table.Rows)
		{
			if (((Row)row).Cells.Count != table.FirstRow.Count) return true;
		}

		return false;
	}

	//Sets the properties of the border
	private static void SetBorderProperties(PropertyBag3 style, BorderSide borderSide, Border border, bool applyWidth)
	{
		// Chooses border color and width from the style for one side; width counts as 0 when
		// absent.
		double borderWidth;
		bool hasBorderWidth;
		bool hasBorderColor;
		Color borderColor;
		Color color;
		bool hasColor;

		hasBorderWidth = style.Contains(borderSide.BorderWidth());
		borderWidth = hasBorderWidth ? (double)style[borderSide.BorderWidth()] : 0;
		hasBorderColor = style.Contains(borderSide.BorderColor());
		borderColor = hasBorderColor ? (Color)style[borderSide.BorderColor()] : Color.Empty;

		hasColor = style.TryGet(CacheKey4.Color, out color) && !color.IsEmpty;

		// A border width of 0 or less with a non-empty general color takes that general color,
		// e.g. width 0 and a red Color key gives a red border even if a side color exists.
		if (hasBorderWidth && borderWidth <= 0 && hasColor)
		{
			border.Color = (Color)style[CacheKey4.Color];
		}
		else if (hasBorderColor)
		{
			border.Color = (Color)style[borderSide.BorderColor()];
			// Width 0 or absent together with an empty side color removes the line entirely.
			if (borderWidth == 0 && borderColor.IsEmpty)
			{
				border.LineStyle = LineStyle.None;
			}
		}

		// Side borders get a width only for the last column, while diagonals always pass true;
		// e.g. a width of 40 is stored as 31.
		if (applyWidth && hasBorderWidth)
		{
			borderWidth = Math.Min(borderWidth, 31); // Предельное значение для LineWidth в Word
			border.LineWidth = borderWidth;
		}
	}

	// Values outside the allowed page range are treated as zero
	private static float ValidateOutlineLevel(float val)
	{
		if (val < 0 || val > MaxPagePoints) return 0;
		return val;
	}

	/// <summary>
	/// Maps only Center, Left and Right and throws InvalidOperationException for any other
	/// alignment.
	/// </summary>
	private static HorizontalAlignment ConvertTextBoxHorizontalAlignmentToShapeHorAlign(HorizontalAlignment align)
	{
		HorizontalAlignment convertedAlign;
		switch (align)
		{
			case HorizontalAlignment.Center:
				convertedAlign = HorizontalAlignment.Center;
				break;
			case HorizontalAlignment.Left:
				convertedAlign = HorizontalAlignment.Left;
				break;
			case HorizontalAlignment.Right:
				convertedAlign = HorizontalAlignment.Right;
				break;
			default:
				throw new InvalidOperationException(string.Format("Unexpected horizontal alignment {0}", align));
		}
		return convertedAlign;
	}

	/// <summary>
	/// Unlike the shape and table mappings this one never throws: Inside becomes Justify and any
	/// unlisted value falls back to Left.
	/// </summary>
	private static ParagraphAlignment ConvertTextBoxHorizontalAlignmentToParagraphAlignment(HorizontalAlignment align)
	{
		ParagraphAlignment convertedAlign;
		switch (align)
		{
			case HorizontalAlignment.Center:
				convertedAlign = ParagraphAlignment.Center;
				break;
			case HorizontalAlignment.Inside:
				convertedAlign = ParagraphAlignment.Justify;
				break;
			case HorizontalAlignment.Left:
				convertedAlign = ParagraphAlignment.Left;
				break;
			case HorizontalAlignment.Right:
				convertedAlign = ParagraphAlignment.Right;
				break;
			default:
				convertedAlign = ParagraphAlignment.Left;
				break;
		}
		return convertedAlign;
	}

	/// <summary>
	/// A method to convert the provided text box horizontal alignment to a TableAlignment object.
	/// </summary>
	/// <param name="align"> align </param>
	private static TableAlignment ConvertTextBoxHorizontalAlignmentToTableAlignment(HorizontalAlignment align)
	{
		TableAlignment convertedAlign;
		switch (align)
		{
			case HorizontalAlignment.Center:
				convertedAlign = TableAlignment.Center;
				break;
			case HorizontalAlignment.Left:
				convertedAlign = TableAlignment.Left;
				break;
			case HorizontalAlignment.Right:
				convertedAlign = TableAlignment.Right;
				break;
			default:
				throw new InvalidOperationException(string.Format("Unexpected horizontal alignment {0}", align));
		}
		return convertedAlign;
	}

	/// <summary>
	/// Compares ARGB values, so white, transparent and empty all count as no color; an explicit
	/// white highlight or background is therefore never applied.
	/// </summary>
	private static bool IsEmptyColor(Color color)
	{
		return color.ToArgb() == Color.White.ToArgb() || color.ToArgb() == Color.Transparent.ToArgb() || color.ToArgb() == Color.Empty.ToArgb();
	}

	/// <summary>
	/// The three known tokens become typed page, page-count and section-page fields; any other
	/// token is appended as a raw field code.
	/// </summary>
	private static void CreateRunToDocument(Paragraph paragraph, string token)
	{
		switch (token)
		{
			case "PAGE":
				paragraph.AppendField(FieldType.FieldPage, false);
				break;

			case "NUMPAGES":
				paragraph.AppendField(FieldType.FieldNumPages, false);
				break;

			case "SECTIONPAGES":
				paragraph.AppendField(FieldType.FieldSectionPages, false);
				break;

			default:
				paragraph.AppendField(token);
				break;
		}
	}

	/// <summary>
	/// Creates one run, sets its font from the style, remembers the style for later AddText calls
	/// that pass none, and inserts it through runInserter so hyperlink redirection applies.
	/// </summary>
	private void ApplyFontFormat(string text, TextStyle styleInfo, bool isSubscript, bool isSuperscript)
	{
		Run run = new Run(document, text);

		// Once true the flag stays true; ApplyDocumentRestrictions later reads it to enable font
		// embedding.
		isEastAsianTextUsed = isEastAsianTextUsed || styleInfo.IsEastAsianMultibyte;

		var height = styleInfo.Height;
		SetRunFont(run.Font, styleInfo, isSubscript, isSuperscript);
		savedTextBoxStyle = styleInfo;
		runInserter(run);
	}

	/// <summary>
	/// True when the Rotation key is within 0.1 degree of 90 or 270 after taking the absolute
	/// value, e.g. -90 and 89.95 give true, 180 gives false; a missing key gives false.
	/// </summary>
	private static bool CheckDocumentRotation(PropertyBag3 style)
	{
		float angle;
		if (!style.TryGet(CacheKey4.Rotation, out angle))
		{
			return false;
		}
		angle = Math.Abs(angle);
		return FloatComparer.IsWithin(angle, 90d, 0.1) || FloatComparer.IsWithin(angle, 270d, 0.1);
	}

	/// <summary>
	/// Keeps hyperlink text between the field separator and field end by inserting each run before
	/// the stored field end.
	/// </summary>
	private void DocumentInsertRunBefore(Run run)
	{
		_node.InsertBefore(run, suffixSeparator);
	}

	#endregion

	#region Methods

	/// <summary>
	/// ApplyDocumentRestrictions.
	/// </summary>
	private void ApplyDocumentRestrictions()
	{
		document.FontSettings        = fontSettingsFactory.CreateSettings(isDocumentRestrictionsApplied, isEastAsianTextUsed);
		document.FontInfos.EmbedTrueTypeFonts  = isDocumentRestrictionsApplied || isEastAsianTextUsed;
	}

	/// <summary>
	/// Must be called before any other writing method, since all nodes are created for this
	/// document.
	/// </summary>
	public void SetDocument(Document document)
	{
		this.document = document;
	}

	/// <summary>
	/// Removes all content and clears the flags and first footnote number so the writer can fill
	/// the same document again.
	/// </summary>
	public void ResetDocument()
	{
		document.RemoveAllChildren();
		isDocumentRestrictionsApplied = false;
		isEastAsianTextUsed = false;
		footnoteNumberHack = null;

		// Compatibility options are set on every reset, so each written document uses them.
		document.CompatibilityOptions.SplitPgBreakAndParaMark  = true;
		document.CompatibilityOptions.FootnoteLayoutLikeWW8    = true;
	}

	/// <summary>
	/// Finishing step after all content is written: applies footnote options, drops the last child
	/// of the current node, applies font restrictions and recomputes layout.
	/// </summary>
	public void FinishFootnotes()
	{
		// Without any footnote the number is empty, TryParse fails and StartNumber keeps its
		// default.
		if (footnoteNumberHack == null)
		{
			footnoteNumberHack = string.Empty;
		}
		int start;
		// The first footnote number is trimmed and parsed, e.g. " 5" makes footnotes start at 5,
		// while a non-numeric mark leaves the start unchanged.
		if (int.TryParse(footnoteNumberHack.Trim(), out start))
		{
			document.FootnoteOptions.StartNumber = start;
		}
		document.FootnoteOptions.Columns = 1;
		document.FootnoteOptions.NumberStyle = getPreferredNumberingFormat();
		_node.RemoveChild(_node.LastChild);
		// Runs after all text so the East Asian flag covers every run written.
		ApplyDocumentRestrictions();

		document.UpdatePageLayout();
	}

	/// <summary>
	/// Copies only non-blank title, author, subject and keywords, so blank values keep the
	/// document's existing built-in properties.
	/// </summary>
	public void ApplyDocumentProperties(Document2 p_info)
	{
		if (!string.IsNullOrWhiteSpace(p_info.Title))
		{
			document.BuiltInDocumentProperties.Title = p_info.Title;
		}
		if (!string.IsNullOrWhiteSpace(p_info.Author))
		{
			document.BuiltInDocumentProperties.Author = p_info.Author;
		}
		if (!string.IsNullOrWhiteSpace(p_info.Subject))
		{
			document.BuiltInDocumentProperties.Subject = p_info.Subject;
		}
		if (!string.IsNullOrWhiteSpace(p_info.Keywords))
		{
			document.BuiltInDocumentProperties.Keywords = p_info.Keywords;
		}

		if (p_info.CustomProperties == null)
		{
			return;
		}

		// Custom properties are added as string values; a null dictionary skips this step.
		foreach (KeyValuePair<string, string> item in p_info.CustomProperties)
		{
			document.CustomDocumentProperties.Add(item.Key, item.Value);
		}
	}

	/// <summary>
	/// Starts a page with no margins, numbering or header and footer options from a style.
	/// </summary>
	public void BeginPageWithSize(float width, float height)
	{
		BeginPage(width, height, new PropertyBag3());
	}

	/// <summary>
	/// Each page becomes a new section appended to the document, and its body replaces `_node`
	/// directly without touching contextStack.
	/// </summary>
	public void BeginPage(float p_width, float p_height, PropertyBag3 p_style)
	{
		section = new Section(document);
		PageSetup pageSetup = section.PageSetup;

		float scale;

		// Scale the page down if the width or height is greater than 1584
		if (IsOversized(p_width, p_height))
		{
			scale = determineScale(p_width, p_height);
			pageSetup.PageWidth = p_width * scale;
			pageSetup.PageHeight = p_height * scale;
		}
		else
		{
			pageSetup.PageWidth = p_width;
			pageSetup.PageHeight = p_height;
		}

		// Margins:
		if (p_style.Contains(CacheKey4.MarginLeft))
		{
			pageSetup.LeftMargin = (float) p_style[CacheKey4.MarginLeft];
		}
		if (p_style.Contains(CacheKey4.MarginRight))
		{
			pageSetup.RightMargin = (float) p_style[CacheKey4.MarginRight];
		}
		if (p_style.Contains(CacheKey4.MarginTop))
		{
			pageSetup.TopMargin = (float) p_style[CacheKey4.MarginTop];
		}
		if (p_style.Contains(CacheKey4.MarginBottom))
		{
			pageSetup.BottomMargin = (float) p_style[CacheKey4.MarginBottom];
		}
		// Header:
		if (p_style.Contains(CacheKey4.HeaderDistance))
		{
			pageSetup.HeaderDistance = (float) p_style[CacheKey4.HeaderDistance];
		}
		// Footer:
		if (p_style.Contains(CacheKey4.FooterDistance))
		{
			pageSetup.FooterDistance = (float)p_style[CacheKey4.FooterDistance];
		}
		// Paging:
		if (p_style.Contains(CacheKey4.RestartPageNumbering))
		{
			pageSetup.RestartPageNumbering = (bool) p_style[CacheKey4.RestartPageNumbering];
		}
		if (p_style.Contains(CacheKey4.PageStartingNumber))
		{
			pageSetup.PageStartingNumber = (int) p_style[CacheKey4.PageStartingNumber];
		}
		// The odd/even and first-page header options and section start use TryGet, so they are set
		// only when present in the style.
		bool usesOddEvenPages;
		if (p_style.TryGet(CacheKey4.OddAndEvenPages, out usesOddEvenPages))
		{
			pageSetup.OddAndEvenPagesHeaderFooter = usesOddEvenPages;
		}
		bool differentFirstPage;
		if (p_style.TryGet(CacheKey4.DifferentFirstPage, out differentFirstPage))
		{
			pageSetup.DifferentFirstPageHeaderFooter = differentFirstPage;
		}
		// Section start:
		SectionStart sectionStart;
		if (p_style.TryGet(CacheKey4.SectionStart, out sectionStart))
		{
			pageSetup.SectionStart = sectionStart;
		}

		document.AppendChild(section);
		Body body = new Body(document);
		section.AppendChild(body);
		_node = body;
	}

	/// <summary>
	/// Columns are set up only for two or more widths; a single width leaves the section
	/// single-column.
	/// </summary>
	public void ApplyColumns(IReadOnlyList<float> p_col_width, IReadOnlyList<float> p_col_space)
	{
		if (p_col_width.Count > 1)
		{
			// Create columns
			PageSetup pageSetup = section.PageSetup;
			pageSetup.TextColumns.EvenlySpaced = false;
			pageSetup.TextColumns.SetCount(p_col_width.Count);

			for (int i = 0; i < p_col_width.Count; i++)
			{
				// Widths of 0 or less keep the width given by SetCount, so e.g. widths [200, 0,
				// 150] set columns 0 and 2 only.
				if (p_col_width[i] > 0)
				{
					pageSetup.TextColumns[i].Width = p_col_width[i];
				}
			}

			// Spacing is applied only up to the shorter of the two lists, and only for positive
			// values.
			for (int i = 0, counter = Math.Min(p_col_width.Count, p_col_space.Count); i < counter; i++)
			{
				if (p_col_space[i] > 0)
				{
					pageSetup.TextColumns[i].SpaceAfter = p_col_space[i];
				}
			}
		}
	}

	public void AddEmptyParagraph()
	{
		_node.AppendChild(new Paragraph(document));
	}

	/// <summary>
	/// Creates a paragraph with explicit indents and spacing and makes it current until
	/// EndParagraph.
	/// </summary>
	public void BeginParagraph(float leftMargin, float rightMargin, float topMargin, float bottomMargin)
	{
		Paragraph paragraph = new Paragraph(document);
		ParagraphFormat paragraphFormat = paragraph.ParagraphFormat;

		paragraphFormat.LeftIndent = leftMargin;
		paragraphFormat.RightIndent = rightMargin;
		paragraphFormat.SpaceBefore = topMargin;
		paragraphFormat.SpaceAfter = bottomMargin;
		_node.AppendChild(paragraph);

		contextStack.Push(_node);
		_node = paragraph;
	}

	/// <summary>
	/// Creates a styled paragraph and makes it current; inside a footnote whose first paragraph
	/// holds exactly one child node, that paragraph is reused instead of adding a new one.
	/// </summary>
	public void BeginFormattedParagraph(PropertyBag3 p_style)
	{
		Footnote footnote = _node as Footnote;
		Paragraph paragraph = footnote != null && footnote.FirstParagraph.GetChildNodes(NodeType.Any, false).Count == 1 ? footnote.FirstParagraph : new Paragraph(document);
		ParagraphFormat paragraphFormat = paragraph.ParagraphFormat;

		if (p_style.Contains(CacheKey4.Bidi))
		{
			paragraphFormat.Bidi = (bool) p_style[CacheKey4.Bidi];
		}
		if (p_style.Contains(CacheKey4.OutlineLevel))
		{
			paragraphFormat.OutlineLevel = (OutlineLevel) p_style[CacheKey4.OutlineLevel];
		}
		if (p_style.Contains(CacheKey4.StyleIdentifier))
		{
			paragraphFormat.StyleIdentifier = (StyleIdentifier) p_style[CacheKey4.StyleIdentifier];
		}
		// When only LineSpacing is given the rule defaults to Exactly, so the value is taken as a
		// fixed height in points.
		if (p_style.Contains(CacheKey4.LineSpacing))
		{
			if (p_style.Contains(CacheKey4.LineSpacingRule))
			{
				paragraphFormat.LineSpacingRule = (LineSpacingRule) p_style[CacheKey4.LineSpacingRule];
			}
			else
			{
				paragraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
			}
			paragraphFormat.LineSpacing = (float) p_style[CacheKey4.LineSpacing];
		}
		if (p_style.Contains(CacheKey4.MarginRight))
		{
			paragraphFormat.RightIndent = (float) p_style[CacheKey4.MarginRight];
		}
		if (p_style.Contains(CacheKey4.MarginTop))
		{
			float spaceBefore = (float)p_style[CacheKey4.MarginTop];
			paragraphFormat.SpaceBefore = ValidateOutlineLevel(spaceBefore);
		}
		if (p_style.Contains(CacheKey4.MarginBottom))
		{
			paragraphFormat.SpaceAfter = (float) p_style[CacheKey4.MarginBottom];
		}
		if (p_style.Contains(CacheKey4.Alignment))
		{
			paragraphFormat.Alignment = (ParagraphAlignment) p_style[CacheKey4.Alignment];
		}
		if (p_style.Contains(CacheKey4.WidowControl))
		{
			paragraphFormat.WidowControl = (bool) p_style[CacheKey4.WidowControl];
		}

		// A tab stop is added only when both position and leader are present, always left-aligned.
		if (p_style.Contains(CacheKey4.TabPosition) && p_style.Contains(CacheKey4.TabLeader))
		{
			paragraphFormat.TabStops.Add(Convert.ToDouble(p_style[CacheKey4.TabPosition]), TabAlignment.Left, (TabLeader) p_style[CacheKey4.TabLeader]);
		}
		// The paragraph mark's font gets the same size and name for normal and bidirectional text.
		if (p_style.Contains(CacheKey4.BreakFontSize))
		{
			paragraph.ParagraphBreakFont.Size = (float) p_style[CacheKey4.BreakFontSize];
			paragraph.ParagraphBreakFont.SizeBi = paragraph.ParagraphBreakFont.Size;
		}
		if (p_style.Contains(CacheKey4.BreakFontName))
		{
			paragraph.ParagraphBreakFont.Name = (string) p_style[CacheKey4.BreakFontName];
			paragraph.ParagraphBreakFont.NameBi = paragraph.ParagraphBreakFont.Name;
		}
		// Inside a list the paragraph joins the current list at listLevelOfContinues, and the left
		// and first-line indents in the style are ignored.
		if (topLevelList != null)
		{
			paragraph.ListFormat.List = topLevelList;
			paragraph.ListFormat.ListLevelNumber = listLevelOfContinues;
		}
		else
		{
			if (p_style.Contains(CacheKey4.MarginLeft))
			{
				paragraphFormat.LeftIndent = (float) p_style[CacheKey4.MarginLeft];
			}
			if (p_style.Contains(CacheKey4.FirstLineIndent))
			{
				paragraphFormat.FirstLineIndent = (float) p_style[CacheKey4.FirstLineIndent];
			}
		}
		if (p_style.Contains(CacheKey4.BackgroundColor))
		{
			paragraph.ParagraphFormat.Shading.BackgroundPatternColor = (Color) p_style[CacheKey4.BackgroundColor];
		}
		// A reused footnote paragraph is already the last child, so appending again is skipped.
		if (_node.LastChild != paragraph)
		{
			_node.AppendChild(paragraph);
		}

		contextStack.Push(_node);
		_node = paragraph;
	}

	/// <summary>
	/// close paragraph
	/// </summary>
	public void EndParagraph()
	{
		_node = contextStack.Pop();
	}

	/// <summary>
	/// Every call creates a new list from the bullet or number template and restarts at level 0, so
	/// numbering does not continue from an earlier list.
	/// </summary>
	public void BeginList(InternalStep p_list_type)
	{
		topLevelList = document.Lists.Add(p_list_type == InternalStep.Bullet ? ListTemplate.BulletDefault : ListTemplate.NumberDefault);
		listLevelOfContinues = 0;
	}

	/// <summary>
	/// Sets the level used by later formatted paragraphs of the current list.
	/// </summary>
	public void SetListLevel(int p_level)
	{
		listLevelOfContinues = p_level;
	}

	/// <summary>
	/// Later paragraphs are no longer list items.
	/// </summary>
	public void EndList()
	{
		topLevelList = null;
		listLevelOfContinues = 0;
	}

	/// <summary>
	/// Saves the enclosing table's state, reads table-level settings from the style and makes a new
	/// table current; width, indent and flags are applied in EndTable after all rows are known.
	/// </summary>
	public void BeginTable(PropertyBag3 p_style)
	{
		tableStateStack.Push(new TableState { TableWidth = currentTableWidth, RowWidth = currentRowWidth, MarginWidth = currentTableMarginWidth, LeftIndent = savedLeftIndent, CellSpacing = savedTableCellSpacing, PreserveSpacing = isPreserveSpacingNeeded, TableRow = isTableRow, Alignment = savedTableAlignment });
		// Width grows from 0 as EndRow records each row's width.
		currentTableWidth = 0;
		isPreserveSpacingNeeded = false;

		Table table = new Table(document);
		if (p_style.Contains(CacheKey4.HorizontalAlignment))
		{
			savedTableAlignment = ConvertTextBoxHorizontalAlignmentToTableAlignment((HorizontalAlignment) p_style[CacheKey4.HorizontalAlignment]);
		}

		if (p_style.Contains(CacheKey4.MarginLeft))
		{
			savedLeftIndent = (float)p_style[CacheKey4.MarginLeft];
		}

		if (p_style.Contains(CacheKey4.CellSpacing))
		{
			savedTableCellSpacing = (float) p_style[CacheKey4.CellSpacing];
		}

		if (p_style.Contains(CacheKey4.MarginBottom))
		{
			currentTableMarginWidth = (float) p_style[CacheKey4.MarginBottom];
		}

		if (p_style.Contains(CacheKey4.TextWrapping))
		{
			isPreserveSpacingNeeded = (bool) p_style[CacheKey4.TextWrapping];
		}

		_node.AppendChild(table);

		contextStack.Push(_node);
		_node = table;

		isTableRow = false;
	}

	/// <summary>
	/// Applies the saved settings to a table with at least one row, inserts a spacer paragraph for
	/// the bottom margin, and restores the enclosing table's state.
	/// </summary>
	public void EndTable()
	{
		Table table = (Table) _node;
		if (table.FirstRow != null)
		{

			if (savedLeftIndent != null)
			{
				// Added to any indent EndRow already contributed from the first cell's left
				// padding.
				table.LeftIndent += savedLeftIndent.Value;
			}

			if (savedTableAlignment != null)
			{
				table.Alignment = savedTableAlignment.Value;
			}

			if (savedTableCellSpacing != null)
			{
				table.CellSpacing = savedTableCellSpacing.Value;
			}

			if (isPreserveSpacingNeeded)
			{
				table.TextWrapping = TextWrapping.Around;
			}

			table.AllowAutoFit = IsNestedTable(table);

			// Table width is the widest row, kept within 0..1584 points, and column widths are
			// then fixed.
			var width = MathUtil.Clamp(currentTableWidth, 0f, MaxPagePoints);
			table.PreferredWidth = PreferredWidth.FromPoints(width);
			table.AutoFit(AutoFitBehavior.FixedColumnWidths);
		}

		_node = contextStack.Pop();

		// A bottom margin of at least 1 point becomes an empty paragraph whose space after is one
		// point less, e.g. margin 10 gives space after 9; this happens after popping so it lands
		// after the table.
		if (currentTableMarginWidth >= 1)
		{
			BeginParagraph(0, 0, 0, currentTableMarginWidth - 1);
			AddText("", TextStyle.Empty);
			EndParagraph();
		}

		// Restore must follow the spacer paragraph because that step still reads this table's
		// margin.
		TableState state = tableStateStack.Pop();
		currentTableWidth = state.TableWidth;
		currentRowWidth = state.RowWidth;
		currentTableMarginWidth = state.MarginWidth;
		savedLeftIndent = state.LeftIndent;
		savedTableCellSpacing = state.CellSpacing;
		isPreserveSpacingNeeded = state.PreserveSpacing;
		isTableRow = state.TableRow;
		savedTableAlignment = state.Alignment;
	}

	/// <summary>
	/// Row height is fixed exactly; a Height key in the style overrides p_rowHeight.
	/// </summary>
	public void BeginRow(float p_rowHeight, PropertyBag3 p_style)
	{
		Row row = new Row(document);
		_node.AppendChild(row);
		row.RowFormat.HeightRule = HeightRule.Exactly;
		row.RowFormat.Height = p_rowHeight;
		contextStack.Push(_node);
		_node = row;
		currentRowWidth = 0;
		if (p_style.Contains(CacheKey4.Height))
		{
			row.RowFormat.Height = (float)p_style[CacheKey4.Height];
		}
	}

	/// <summary>
	/// Closes a row: shifts the table indent once per table, fills an empty row, and records the
	/// widest row width.
	/// </summary>
	public void EndRow()
	{
		Row row = (Row) _node;
		if (row.Cells.Count > 0 && !isTableRow)
		{
			row.ParentTable.LeftIndent += row.Cells[0].CellFormat.LeftPadding;
			isTableRow = true;
		}

		// A row with no cells gets one blank cell so the table keeps a valid structure.
		if (row.Cells.Count == 0)
		{
			AddCell(new PropertyBag3(), true);
			EndCell();
		}

		// Keeps the maximum, e.g. rows of 300 and 400 points make the table 400 wide.
		if (currentTableWidth < currentRowWidth)
		{
			currentTableWidth = currentRowWidth;
		}

		currentRowWidth = 0;
		_node = contextStack.Pop();
	}

	/// <summary>
	/// Creates a cell, adds its width to the running row width, applies padding, shading, merge and
	/// borders, and makes it current until EndCell.
	/// </summary>
	public void AddCell(PropertyBag3 p_style, bool p_last_col)
	{
		Cell cell = new Cell(document);
		// A missing width counts as 0 and adds nothing to the row width.
		var width = p_style.Contains(CacheKey4.Width) ? (float) p_style[CacheKey4.Width] : 0;

		cell.CellFormat.Width = width;
		currentRowWidth += width;

		// Settings paddings
		if (p_style.Contains(CacheKey4.PaddingLeft))
		{
			cell.CellFormat.LeftPadding = (float) p_style[CacheKey4.PaddingLeft];
		}

		if (p_style.Contains(CacheKey4.PaddingRight))
		{
			cell.CellFormat.RightPadding = (float) p_style[CacheKey4.PaddingRight];
		}

		if (p_style.Contains(CacheKey4.PaddingTop))
		{
			cell.CellFormat.TopPadding = (float) p_style[CacheKey4.PaddingTop];
		}

		if (p_style.Contains(CacheKey4.PaddingBottom))
		{
			cell.CellFormat.BottomPadding = (float) p_style[CacheKey4.PaddingBottom];
		}

		if (p_style.Contains(CacheKey4.VerticalAlignment))
		{
			cell.CellFormat.VerticalAlignment = (CellVerticalAlignment) p_style[CacheKey4.VerticalAlignment];
		}

		if (p_style.Contains(CacheKey4.Color))
		{
			cell.CellFormat.Shading.BackgroundPatternColor = (Color) p_style[CacheKey4.Color];
		}

		if (p_style.Contains(CacheKey4.VerticalMerge))
		{
			cell.CellFormat.VerticalMerge = (CellMerge) p_style[CacheKey4.VerticalMerge];
		}

		if (p_style.Contains(CacheKey4.FitText))
		{
			cell.CellFormat.FitText = (bool) p_style[CacheKey4.FitText];
		}

		// Cells always wrap text regardless of style.
		cell.CellFormat.WrapText = true;
		_node.AppendChild(cell);

		contextStack.Push(_node);
		_node = cell;

		// Set border settings
		SetBorderProperties(p_style, BorderSide.Left, cell.CellFormat.Borders[BorderType.Left], p_last_col);
		SetBorderProperties(p_style, BorderSide.Right, cell.CellFormat.Borders[BorderType.Right], p_last_col);
		SetBorderProperties(p_style, BorderSide.Top, cell.CellFormat.Borders[BorderType.Top], p_last_col);
		SetBorderProperties(p_style, BorderSide.Bottom, cell.CellFormat.Borders[BorderType.Bottom], p_last_col);

		SetBorderProperties(p_style, BorderSide.DiagonalDown, cell.CellFormat.Borders[BorderType.DiagonalDown], true);
		SetBorderProperties(p_style, BorderSide.DiagonalUp, cell.CellFormat.Borders[BorderType.DiagonalUp], true);
	}

	public void EndCell()
	{
		_node = contextStack.Pop();
	}

	/// <summary>
	/// Formats one level of the current list, so BeginList must have run first; p_levels is the
	/// level index.
	/// </summary>
	public void ApplyListLevelFormat(int p_levels, PropertyBag3 p_styles)
	{
		if (p_styles.Contains(CacheKey4.FirstLineIndent))
		{
			topLevelList.ListLevels[p_levels].TabPosition = (float)p_styles[CacheKey4.FirstLineIndent];
		}

		if (p_styles.Contains(CacheKey4.NumberPosition))
		{
			topLevelList.ListLevels[p_levels].NumberPosition = (float)p_styles[CacheKey4.NumberPosition];
		}

		if (p_styles.Contains(CacheKey4.TextPosition))
		{
			topLevelList.ListLevels[p_levels].TextPosition = (float)p_styles[CacheKey4.TextPosition];
		}

		if (p_styles.Contains(CacheKey4.FontSize))
		{
			topLevelList.ListLevels[p_levels].Font.Size = (float)p_styles[CacheKey4.FontSize];
		}

		// A bullet image makes a picture bullet and returns early, so start number, colors, number
		// format and bold or italic are not applied for that level.
		if (p_styles.Contains(CacheKey4.BulletImage))
		{
			topLevelList.ListLevels[p_levels].CreatePictureBullet();
			topLevelList.ListLevels[p_levels].ImageData.ImageBytes = (byte[]) p_styles[CacheKey4.BulletImage];
			topLevelList.ListLevels[p_levels].Font.Name = "Symbol";

			return;
		}

		if (p_styles.Contains(CacheKey4.FontSize))
		{
			topLevelList.ListLevels[p_levels].Font.Size = (float)p_styles[CacheKey4.FontSize];
		}

		if (p_styles.Contains(CacheKey4.StartAt))
		{
			topLevelList.ListLevels[p_levels].StartAt = (int) p_styles[CacheKey4.StartAt];
		}

		if (p_styles.Contains(CacheKey4.FontName))
		{
			topLevelList.ListLevels[p_levels].Font.Name = (string) p_styles[CacheKey4.FontName];
		}

		if (p_styles.Contains(CacheKey4.Color))
		{
			topLevelList.ListLevels[p_levels].Font.Color = (Color) p_styles[CacheKey4.Color];
		}

		if (p_styles.Contains(CacheKey4.HighlightColor))
		{
			Color color = (Color) p_styles[CacheKey4.HighlightColor];
			if (!IsEmptyColor(color))
			{
				topLevelList.ListLevels[p_levels].Font.HighlightColor = color;
			}
		}

		if (p_styles.Contains(CacheKey4.BackgroundColor))
		{
			Color color = (Color) p_styles[CacheKey4.BackgroundColor];
			if (!IsEmptyColor(color))
			{
				topLevelList.ListLevels[p_levels].Font.Shading.BackgroundPatternColor = color;
			}
		}

		if (p_styles.Contains(CacheKey4.NumberFormat))
		{
			topLevelList.ListLevels[p_levels].NumberFormat = (string) p_styles[CacheKey4.NumberFormat];
		}

		if (p_styles.Contains(CacheKey4.NumberStyle))
		{
			topLevelList.ListLevels[p_levels].NumberStyle = (NumberStyle) p_styles[CacheKey4.NumberStyle];
		}

		// Without a FontStyle key the level is set to regular, clearing any bold or italic from
		// the template.
		FontStyle fontStyle = FontStyle.Regular;

		if (p_styles.Contains(CacheKey4.FontStyle))
		{
			fontStyle = (FontStyle) p_styles[CacheKey4.FontStyle];
		}

		if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
		{
			topLevelList.ListLevels[p_levels].Font.Italic = true;
			topLevelList.ListLevels[p_levels].Font.ItalicBi = true;
		} 
		else
		{
			topLevelList.ListLevels[p_levels].Font.Italic = false;
			topLevelList.ListLevels[p_levels].Font.ItalicBi = false;
		}

		if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
		{
			topLevelList.ListLevels[p_levels].Font.Bold = true;
			topLevelList.ListLevels[p_levels].Font.BoldBi = true;
		}
		else
		{
			topLevelList.ListLevels[p_levels].Font.Bold = false;
			topLevelList.ListLevels[p_levels].Font.BoldBi = false;
		}
	}

	public void AddSubscript(string text, TextStyle formatInfo)
	{
		ApplyFontFormat(text, formatInfo, true, false);
	}

	public void AddSuperscript(string text, TextStyle formatInfo)
	{
		ApplyFontFormat(text, formatInfo, false, true);
	}

	/// <summary>
	/// Null text is ignored; a null style reuses the style of the last run written.
	/// </summary>
	public void AddText(string text, TextStyle formatInfo = null)
	{
		if (text != null)
		{
			if (formatInfo == null)
			{
				formatInfo = savedTextBoxStyle;
			}
			ApplyFontFormat(text, formatInfo, false, false);
		}
	}

	/// <summary>
	/// Inserts a hyperlink field at the current node with empty display text and routes later runs
	/// into it until EndHyperlink.
	/// </summary>
	public void BeginHyperlink(string p_url, bool p_visited, PropertyBag3 p_style)
	{
		DocumentBuilder docBuilder = new DocumentBuilder(document);
		docBuilder.MoveTo(_node);

		Field field = docBuilder.InsertHyperlink(string.Empty, p_url, p_visited);
		suffixSeparator = field.Separator;
		// Walks sibling nodes from the separator to the field end, which is the insertion point
		// for the link text.
		while (suffixSeparator.NodeType != NodeType.FieldEnd)
		{
			suffixSeparator = suffixSeparator.NextSibling;
		}
		runInserter = DocumentInsertRunBefore;
	}

	/// <summary>
	/// Later runs go back to being appended to the current node.
	/// </summary>
	public void EndHyperlink()
	{
		runInserter = DocumentInsertRun;
		suffixSeparator = null;
	}

	/// <summary>
	/// Bookmark start and end are inserted back to back, so the bookmark marks a position rather
	/// than a range of text.
	/// </summary>
	public void AddBookmark(string p_name)
	{
		DocumentBuilder docBuilder = new DocumentBuilder(document);
		docBuilder.MoveTo(_node);
		docBuilder.StartBookmark(p_name);
		docBuilder.EndBookmark(p_name);
	}

	/// <summary>
	/// Inserts a footnote at the current node and makes it current; the active list is suspended so
	/// footnote paragraphs are not numbered list items.
	/// </summary>
	public void BeginFootnote(string p_footnote_number)
	{
		DocumentBuilder docBuilder = new DocumentBuilder(document);
		docBuilder.MoveTo(_node);
		Footnote footnote = docBuilder.InsertFootnote(FootnoteType.Footnote, null);
		contextStack.Push(_node);
		_node = footnote;

		savedList = topLevelList;
		topLevelList = null;

		// Only the first footnote's number is kept; FinishFootnotes uses it as the start number.
		if (footnoteNumberHack == null)
		{
			footnoteNumberHack = p_footnote_number;
		}
	}

	public void EndFootnote()
	{
		_node = contextStack.Pop();
		topLevelList = savedList;
	}

	/// <summary>
	/// Adds a field to the current node, which must be a paragraph; simple tokens go through
	/// CreateRunToDocument and composite ones through EditParagraph.
	/// </summary>
	public void AddFieldText(string type)
	{
		Paragraph paragraph = (Paragraph) _node;
		if (!type.Contains(StringTable.Get(1247209827)))
		{
			// Paragraphs added to the last section's body by the field insertion are removed
			// afterwards, returning the count to its earlier value.
			int count = document.LastSection.Body.Paragraphs.Count;
			CreateRunToDocument(paragraph, type);
			SetParagraphs(count);
		}
		else
		{
			EditParagraph(paragraph, type);
		}
	}

	private bool IsOversized(float p_width, float p_height)
	{
		return p_width > MaxPagePoints || p_height > MaxPagePoints;
	}

	/// <summary>
	/// Creates a shape or picture, sizes and positions it by its wrap type, places it in a
	/// paragraph and makes it current so text written next goes inside it until EndShape.
	/// </summary>
	public void AddShape(PointF p_location, SizeF size, ShapeType p_shape, byte[] p_imageData, bool p_display_behind_text, PropertyBag3 p_formats, string url = null, string name = null)
	{
		float scale;
		
		// Scale the shape and the page down if the shape is too big
		if (IsOversized(size.Width, size.Height))
		{
			scale = determineScale(size.Width, size.Height);
			size = new SizeF(size.Width * scale, size.Height * scale);
			bool isRotated = CheckDocumentRotation(p_formats);
			section.PageSetup.PageWidth = isRotated ? size.Height : size.Width;
			section.PageSetup.PageHeight = isRotated ? size.Width : size.Height;
		}
		var shape = new Shape(document, p_shape);

		// Settings of general 
		shape.Fill.Visible = false;
		shape.Stroke.Visible = false;

		// Settings of internals 
		shape.TextBox.InternalMarginBottom = 0;
		shape.TextBox.InternalMarginLeft = 0;
		shape.TextBox.InternalMarginRight = 0;
		shape.TextBox.InternalMarginTop = 0;
		if (p_imageData != null)
		{
			shape.ImageData.ImageBytes = p_imageData;
		}
		// Dimensions and placement
		shape.Width = size.Width;
		shape.Height = size.Height;
		shape.Bounds = new RectangleF(p_location, size);

		// Wrapping and position
		shape.WrapType = p_formats.Contains(CacheKey4.WrapType) ? (WrapType) p_formats[CacheKey4.WrapType] : WrapType.Inline;
		shape.AnchorLocked = true;
		// Unlike the other format keys this one is read without a Contains check.
		shape.IsLayoutInCell = (bool)p_formats[CacheKey4.IsLayoutInCell];

		if(!string.IsNullOrWhiteSpace(name))
		{
			shape.Name = name;
		}

		// Position the shape on the page based on the WrapType value
		switch (shape.WrapType)
		{
			case WrapType.Inline:
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Column;
				shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
				shape.Left = 0;
				shape.Top = 0;
				break;

			case WrapType.TopBottom:
				shape.WrapType = WrapType.None;
				shape.BehindText = true;
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
				break;

			case WrapType.Square:
			case WrapType.None:
				shape.BehindText = p_display_behind_text;
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
				break;

			default:
				throw new NotSupportedException();
		}

		if (!string.IsNullOrEmpty(url))
		{
			shape.HRef = url;
			shape.Target = StringTable.Get(1247209062);
		}

		// Orientation and rotation
		FlipOrientation orientation = p_formats.Contains(CacheKey4.FlipOrientation) ? (FlipOrientation) p_formats[CacheKey4.FlipOrientation] : FlipOrientation.None;
		shape.FlipOrientation = orientation;

		float rotation = p_formats.Contains(CacheKey4.Rotation) ? (float) p_formats[CacheKey4.Rotation] : 0;
		shape.Rotation = rotation;

		// Wrap side and side distances matter only for square wrapping; defaults are both sides
		// and 0 points.
		if (shape.WrapType == WrapType.Square)
		{
			WrapSide wrapSide = p_formats.Contains(CacheKey4.WrapSide) ? (WrapSide) p_formats[CacheKey4.WrapSide] : WrapSide.Both;
			float distanceLeft = p_formats.Contains(CacheKey4.DistanceLeft) ? (float) p_formats[CacheKey4.DistanceLeft] : 0;
			float distanceRight = p_formats.Contains(CacheKey4.DistanceRight) ? (float) p_formats[CacheKey4.DistanceRight] : 0;

			shape.WrapSide = wrapSide;
			shape.DistanceLeft = distanceLeft;
			shape.DistanceRight = distanceRight;
		}

		if (p_formats.Contains(CacheKey4.HorizontalAlignment))
		{
			shape.HorizontalAlignment = ConvertTextBoxHorizontalAlignmentToShapeHorAlign((HorizontalAlignment) p_formats[CacheKey4.HorizontalAlignment]);
		}

		// Inside a paragraph the shape is appended directly; elsewhere it gets its own paragraph
		// carrying the alignment and top margin from the formats.
		if (_node is Paragraph)
		{
			_node.AppendChild(shape);
		}
		else
		{
			Paragraph paragraph = new Paragraph(document);
			if (p_formats.Contains(CacheKey4.HorizontalAlignment))
			{
				paragraph.ParagraphFormat.Alignment = ConvertTextBoxHorizontalAlignmentToParagraphAlignment((HorizontalAlignment) p_formats[CacheKey4.HorizontalAlignment]);
			}
			if (p_formats.Contains(CacheKey4.MarginTop))
			{
				paragraph.ParagraphFormat.SpaceBefore = (float) p_formats[CacheKey4.MarginTop];
			}
			paragraph.AppendChild(shape);
			_node.AppendChild(paragraph);
		}

		contextStack.Push(_node);
		_node = shape;
	}

	public void EndShape()
	{
		_node = contextStack.Pop();
	}

	/// <summary>
	/// The current node is kept in `stable` rather than on contextStack, so header and footer
	/// blocks cannot nest; an existing header or footer of this type is reused.
	/// </summary>
	public void BeginHeaderFooter(HeaderFooterType p_header_footer_type)
	{
		stable = _node;
		_node = section.HeadersFooters[p_header_footer_type] ?? new HeaderFooter(document, p_header_footer_type);
	}

	/// <summary>
	/// A new header or footer is added to the section only if it received content and none of that
	/// type exists yet.
	/// </summary>
	public void EndHeaderFooter()
	{
		HeaderFooter headerFooter = (HeaderFooter) _node;
		if (headerFooter.HasChildNodes && section.HeadersFooters[headerFooter.HeaderFooterType] == null)
		{
			section.HeadersFooters.Add(headerFooter);
		}
		_node = stable;
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Copies the text style into a run font, setting normal and bidirectional variants alike, and
	/// may widen a text box for character spacing.
	/// </summary>
	private void SetRunFont(ZenbeMex.Font font, TextStyle styleInfo, bool isSubscript, bool isSuperscript)
	{

		#region Name and Size
		font.Name = styleInfo.Name;
		font.NameBi = styleInfo.Name;
		font.Size = styleInfo.Size;
		font.SizeBi = styleInfo.Size;
		font.Bidi = styleInfo.IsBidi;

		if (styleInfo.Language.HasValue)
		{
			font.LocaleIdBi = styleInfo.Language.Value;
		}

		if (!IsEmptyColor(styleInfo.BackgroundColor))
		{
			font.Shading.BackgroundPatternColor = styleInfo.BackgroundColor;
		}
		#endregion Name and Size

		// Applies when the current paragraph's parent is a text box and the style has character
		// spacing.
		if (styleInfo.CharacterSpacingFactor != 0 && _node.ParentNode is Shape)
		{
			Shape shape = (Shape)_node.ParentNode;
			if (shape.ShapeType == ShapeType.TextBox)
			{
				// Extra width is the space character's width times the spacing factor; it is added
				// only if the box stays inside the page and under 1583 points wide.
				float bound = fontMetricsSource.GetFont(styleInfo.Name, styleInfo.Size, FontStyle.Regular).GetCharWidth(32) * styleInfo.CharacterSpacingFactor;
				if (shape.Right + bound < document.LastSection.PageSetup.PageWidth 
					&& shape.Width + bound < MaxPagePoints - 1)
				{
					shape.Width += bound;
				}

				// When the box edge falls inside the right margin, the margin shrinks to end 1
				// point past it, but not below 36: page 612, margin 72 and box right 580 give 31,
				// raised to 36.
				if (shape.Right > document.LastSection.PageSetup.PageWidth - document.LastSection.PageSetup.RightMargin
					&& shape.Right < document.LastSection.PageSetup.PageWidth)
				{
					document.LastSection.PageSetup.RightMargin = document.LastSection.PageSetup.PageWidth - shape.Right - 1;
					if (document.LastSection.PageSetup.RightMargin < MinPointMargin)
					{
						document.LastSection.PageSetup.RightMargin = MinPointMargin;
					}
				}
			}
		}

		#region Color and Style
		font.Color = styleInfo.FontColor;
		if (styleInfo.IsBold)
		{
			font.Bold = true;
			font.BoldBi = true;
		}
		else
		{
			font.Bold = false;
			font.BoldBi = false;
		}

		if (styleInfo.IsItalic)
		{
			font.Italic = true;
			font.ItalicBi = true;
		}
		else
		{
			font.Italic = false;
			font.ItalicBi = false;
		}

		if (styleInfo.IsUnderlined)
		{
			font.Underline = Underline.Single;
		}
		else
		{
			font.Underline = Underline.None;
		}

		font.StrikeThrough = styleInfo.IsStrikethrough;

		// Subscript and superscript are only switched on here; each run is new, so no earlier
		// value has to be cleared.
		if (isSubscript)
		{
			font.Subscript = true;
		}

		if (isSuperscript)
		{
			font.Superscript = true;
		}

		font.Spacing = styleInfo.HorizontalSpacing;
		font.Scaling = styleInfo.Scaling;
		#endregion Color and Style
	}

	private void DocumentInsertRun(Run run)
	{
		_node.AppendChild(run);
	}

	/// <summary>
	/// Rewrites markers in the token, splits it on '|', appends the first item as the outer field
	/// code and writes each later item at the field separator: items with the field marker become
	/// nested fields with braces trimmed, the others plain text, then the field is updated.
	/// </summary>
	private void EditParagraph(Paragraph paragraph, string token)
	{
		token = token.Replace(StringTable.Get(1247209827), StringTable.Get(1246912110)).Replace(StringTable.Get(1247157112), StringTable.Get(1246912101));
		var items = token.Split(new char[]{'|'});
		Field field = paragraph.AppendField(items[0]);
		DocumentBuilder docBuilder = new DocumentBuilder(document);
		docBuilder.MoveTo(field.Separator);
		for (int i = 1; i < items.Length; i++)
		{
			if (items[i].Contains(StringTable.Get(1247209827)))
			{
				string format = items[i].Trim(new char[]{'{', '}'}); //remove the curly braces
				docBuilder.InsertField(format);
			}
			else
			{
				string text = items[i];
				docBuilder.Write(text);
			}
		}
		field.Update();
	}

	/// <summary>
	/// Returns the smaller of the two factors so both sides fit within 1584 points; sides already
	/// within range give factors of 1 or more.
	/// </summary>
	private float determineScale(float width, float height)
	{
		float scaleForWidth = MaxPagePoints / width;
		float scaleForHeight = MaxPagePoints / height;

		return Math.Min(scaleForWidth, scaleForHeight);
	}

	/// <summary>
	/// The setparagraphs.
	/// </summary>
	/// <param name="p_count">The p_count.</param>
	private void SetParagraphs(int p_count)
	{
		// Remove added empty paragraphs
		while (document.LastSection.Body.Paragraphs.Count > p_count)
		{
			document.LastSection.Body.Paragraphs.Remove(document.LastSection.Body.LastParagraph);
		}
	}

	/// <summary>
	/// The getpreferrednumberingformat.
	/// </summary>
	private NumberStyle getPreferredNumberingFormat()
	{
		NumberingKind af = layoutMeasurer.GetMeasureOptions();
		NumberStyle styling;
		switch (af)
		{
			case NumberingKind.LowerRoman:
				styling = NumberStyle.LowercaseRoman;
				break;
			case NumberingKind.LowerLetter:
				styling = NumberStyle.LowercaseLetter;
				break;
			case NumberingKind.HindiArabic:
				styling = NumberStyle.HindiArabic;
				break;
			default:
				styling = NumberStyle.Arabic;
				break; //decimal / default
		}
		
		return styling;
	}
	#endregion
}
