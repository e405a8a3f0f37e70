/*
 * Flattens a header or footer into three text columns (left, centre, right) by walking its nodes
 * as a DocumentVisitor. Paragraph alignment or the table cell index picks the column, and runs,
 * breaks, list labels and recognised field codes are appended to it. Field nesting is tracked on a
 * stack so that only field results are emitted. Each column may hold one shape, and a header may
 * also hold one background shape. Nested tables, math, a fourth cell, a second shape in one column
 * or more than 255 characters in total mark the content unsupported. Call Measure once, then read
 * GetResult.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class HeaderFooterVisitor : 
  DocumentVisitor,
  IContentSink
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly LayoutMetrics layoutMetrics;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly FontMeasurer fontMeasurer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly RunFormat2 defaultFormat;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Stack<FieldStart> fieldStarts = new Stack<FieldStart>();
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly TextColumn2[] columns;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly HeaderFooter headerFooter;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly FieldButtonHandler fieldButtonHandler;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool isUnsupported;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ShapeBase backgroundShape;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private TextColumn2 currentColumn;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private TextColumn2 savedColumn;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool inTable;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private double maxShift;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private HeaderFooterResult result;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool afterSeparator;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool hasFieldCode;

  /// <summary>
  /// Column order 0, 1, 2 = 'L', 'C', 'R' is relied on by alignment, cell and background placement.
  /// headerFooter must be assigned before GetDocument is called for the field button handler.
  /// </summary>
  internal HeaderFooterVisitor(HeaderFooter houParent, RunFormat2 fontProps, LayoutMetrics delayedUpdateManager, FontMeasurer metrics)
  {
    this.headerFooter = houParent;
    this.defaultFormat = fontProps;
    this.layoutMetrics = delayedUpdateManager;
    this.fontMeasurer = metrics;
    this.columns = new TextColumn2[3]
    {
      new TextColumn2('L', fontProps),
      new TextColumn2('C', fontProps),
      new TextColumn2('R', fontProps)
    };
    this.fieldButtonHandler = new FieldButtonHandler((IFontFormatter) new VisitorCallback(this), this.GetDocument().CompatibilityOptions, (CompatLevel) 1);
  }

  /// <summary>
  /// Produces one of three results. If the content is supported and non-empty, the column texts are
  /// joined in L, C, R order with their shapes and maxShift. If it is supported but empty, or
  /// unsupported with no background shape, ehgz() is used. If it is unsupported but a background
  /// exists, a shape-only result is built. IsSupported is re-checked after the walk because the
  /// length limit depends on the text collected.
  /// </summary>
  internal bool Measure()
  {
    this.headerFooter.Accept((DocumentVisitor) this);
    if (this.IsSupported() && this.GetTotalLength() > 0)
    {
      ShapeBase[] shapes = new ShapeBase[3]
      {
        this.columns[0].auiv(),
        this.columns[1].auiv(),
        this.columns[2].auiv()
      };
      StringBuilder stringBuilder = new StringBuilder(this.GetTotalLength());
      foreach (TextColumn2 column in this.columns)
        stringBuilder.Append(column.auit());
      this.result = new HeaderFooterResult(stringBuilder.ToString(), shapes, this.maxShift);
    }
    else if (this.IsSupported() || this.backgroundShape == null)
      this.result = HeaderFooterResult.ehgz();
    else
      this.result = this.CreateShapeOnlyResult(this.backgroundShape);
    return this.IsSupported();
  }

  /// <summary>
  /// Columns are flushed before the shift is measured. maxShift is taken before the background
  /// shape is appended, so it covers only the columns' own text and shapes.
  /// </summary>
  public override VisitorAction VisitHeaderFooterEnd(HeaderFooter headerFooter)
  {
    if (this.IsSupported())
    {
      foreach (TextColumn2 column in this.columns)
        column.auis();
      this.maxShift = this.GetMaxShift();
      this.PlaceBackgroundShape();
    }
    return VisitorAction.Continue;
  }

  /// <summary>
  /// Outside tables, and for paragraphs not inside a shape, Left goes to column 0 and Right to
  /// column 2. Every other alignment, justified included, goes to the centre. Inside tables the
  /// column comes from VisitCellStart, and shape text stays in the column VisitShape chose.
  /// </summary>
  public override VisitorAction VisitParagraphStart(Paragraph paragraph)
  {
    if (!this.inTable)
    {
      if (paragraph.ParentNode.NodeType != NodeType.Shape)
      {
        switch (paragraph.fhlu().cghg())
        {
          case ParagraphAlignment.Left:
            this.currentColumn = this.columns[0];
            break;
          case ParagraphAlignment.Right:
            this.currentColumn = this.columns[2];
            break;
          default:
            this.currentColumn = this.columns[1];
            break;
        }
      }
    }
    if (paragraph.IsListItem && paragraph.ListLabel.fglq())
      this.AddListLabel(paragraph);
    return VisitorAction.Continue;
  }

  /// <summary>
  /// In shapes and tables only the current column gets the break. Otherwise all three columns get
  /// one so their lines stay in step, except for the paragraph returned by fcva(), which adds none.
  /// </summary>
  public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
  {
    if (paragraph.ParentNode.NodeType == NodeType.Shape || this.inTable)
    {
      RunFormat2 fontProps = RunFormat2.dmxw(paragraph.ParagraphBreakFont, this.GetDocument(), ScriptClass.Ascii);
      this.currentColumn.auis(StringTable.cgza(1247103840), fontProps);
    }
    else if ((object) paragraph != (object) this.headerFooter.fcva())
    {
      RunFormat2 fontProps = RunFormat2.dmxw(paragraph.ParagraphBreakFont, this.GetDocument(), ScriptClass.Ascii);
      foreach (TextColumn2 column in this.columns)
        column.auis(StringTable.cgza(1247103840), fontProps);
    }
    return VisitorAction.Continue;
  }

  /// <summary>
  /// After the separator of a recognised field, the run text is appended raw to the column buffer
  /// that follows the code letter. All other text has its replacements applied and line breaks
  /// turned into the break string before going through the field button handler.
  /// </summary>
  public override VisitorAction VisitRun(Run run)
  {
    if (!TextUtilities.HasContent(run.Text) || this.IsInsideFieldCode())
      return VisitorAction.Continue;
    if (this.afterSeparator && this.hasFieldCode)
    {
      TextBuffer textBuffer = this.currentColumn.auiy().bjsy();
      textBuffer.bwps(textBuffer.bwpt() + run.Text);
    }
    else
    {
      string text = run.Text.Replace(StringTable.cgza(1247087300), StringTable.cgza(1247374018));
      text = text.Replace(ControlChar.LineBreak, StringTable.cgza(1247103840));
      this.fieldButtonHandler.bvme(text, run.Font);
    }
    return VisitorAction.Continue;
  }

  /// <summary>
  /// One table level is allowed; a table inside a table stops the walk as unsupported.
  /// </summary>
  public override VisitorAction VisitTableStart(Table table)
  {
    if (this.inTable)
    {
      this.isUnsupported = true;
      return VisitorAction.Stop;
    }
    this.inTable = true;
    return VisitorAction.Continue;
  }

  public override VisitorAction VisitTableEnd(Table table)
  {
    this.inTable = false;
    return VisitorAction.Continue;
  }

  /// <summary>
  /// Cell 0 maps to L. A last cell with an index above 0 jumps to R, so a two-cell row gives L and
  /// R, while a three-cell row gives L, C and R. Index 3 or more is unsupported.
  /// </summary>
  public override VisitorAction VisitCellStart(Cell cell)
  {
    int index = cell.fizs();
    if (index >= this.columns.Length)
    {
      this.isUnsupported = true;
      return VisitorAction.Stop;
    }
    this.currentColumn = index <= 0 || cell.NextCell != null ? this.columns[index] : this.columns[this.columns.Length - 1];
    return VisitorAction.Continue;
  }

  public override VisitorAction VisitFieldStart(FieldStart fieldStart)
  {
    // The stack depth, together with afterSeparator, is what IsInsideFieldCode uses to decide
    // whether text is field code.
    this.fieldStarts.Push(fieldStart);
    this.afterSeparator = false;
    return VisitorAction.Continue;
  }

  public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
  {
    this.afterSeparator = true;
    // A non-zero letter marks a field type this header format can express. The empty AddText call
    // puts the separator's font on the column before the letter is appended.
    int num = (int) HeaderFooterVisitor.GetFieldCode(fieldSeparator.FieldType);
    this.hasFieldCode = num != 0;
    if (this.hasFieldCode)
    {
      this.AddText(string.Empty, fieldSeparator.Font, ScriptClass.Ascii);
      this.currentColumn.auis((char) num, true);
    }
    return VisitorAction.Continue;
  }

  public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
  {
    this.afterSeparator = false;
    this.fieldStarts.Pop();
    return VisitorAction.Continue;
  }

  /// <summary>
  /// Math content cannot be flattened into the columns, so the walk stops.
  /// </summary>
  public override VisitorAction VisitOfficeMathStart(ZenbeMex.Math.OfficeMath officeMath)
  {
    this.isUnsupported = true;
    return VisitorAction.Stop;
  }

  public override VisitorAction VisitShapeStart(Shape shape)
  {
    return this.VisitShape((ShapeBase) shape);
  }

  public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
  {
    return this.VisitShape((ShapeBase) groupShape);
  }

  public override VisitorAction VisitShapeEnd(Shape shape)
  {
    return this.EndShape((ShapeBase) shape);
  }

  public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
  {
    return this.EndShape((ShapeBase) groupShape);
  }

  /// <summary>
  /// In headers, shapes that pass fexh() or aczs() become background candidates. A candidate
  /// replaces the current one if it is marked, if none exists yet, or if its ZOrder is higher or
  /// equal, but never when the current one is marked by aczs. Shapes that pass fevd() are entered
  /// so their text goes to the shape's column. Any other shape takes its column's single shape
  /// slot; a non-inline one sits on its own line, with a break before and after.
  /// </summary>
  private VisitorAction VisitShape(ShapeBase shape)
  {
    if (this.headerFooter.IsHeader)
    {
      bool isMarkedShape = NodeHelper.aczs((Node) shape);
      if (shape.fexh() | isMarkedShape)
      {
        if (isMarkedShape || this.backgroundShape == null || shape.ZOrder >= this.backgroundShape.ZOrder)
        {
          if (!NodeHelper.aczs((Node) this.backgroundShape))
            this.backgroundShape = shape;
        }
        return VisitorAction.SkipThisNode;
      }
    }
    TextColumn2 column = this.GetColumnForShape(shape);
    if (shape.fevd())
    {
      this.savedColumn = this.currentColumn;
      this.currentColumn = column;
      return VisitorAction.Continue;
    }
    if (column.auiv() != null)
    {
      this.isUnsupported = true;
      return VisitorAction.Stop;
    }
    if (HeaderFooterVisitor.IsWrapped(shape))
    {
      column.auis();
      if (!column.auiz())
        column.auis(StringTable.cgza(1247103840));
    }
    column.auis(shape);
    if (HeaderFooterVisitor.IsWrapped(shape))
      column.auis(StringTable.cgza(1247103840));
    return VisitorAction.SkipThisNode;
  }

  private static bool IsWrapped(ShapeBase shape) => shape.WrapType != WrapType.Inline;

  /// <summary>
  /// Only shapes with WrapType.None and Left, Center or Right alignment go to a fixed column; all
  /// others stay with the current column.
  /// </summary>
  private TextColumn2 GetColumnForShape(ShapeBase shape)
  {
    if (shape.WrapType == WrapType.None)
    {
      switch (shape.HorizontalAlignment)
      {
        case HorizontalAlignment.Left:
          return this.columns[0];
        case HorizontalAlignment.Center:
          return this.columns[1];
        case HorizontalAlignment.Right:
          return this.columns[2];
      }
    }
    return this.currentColumn;
  }

  private VisitorAction EndShape(ShapeBase shape)
  {
    if (shape.fevd())
      this.currentColumn = this.savedColumn;
    return VisitorAction.Continue;
  }

  /// <summary>
  /// An extra symbol uses the font of the nearest earlier Inline, found by walking fcux() and
  /// fhfy(), or the paragraph break font when there is none.
  /// </summary>
  private void AddListLabel(Paragraph paragraph)
  {
    ZenbeMex.Lists.ListLabel listLabel = paragraph.ListLabel;
    this.fieldButtonHandler.bvme(listLabel.LabelString, listLabel.Font);
    string extraSymbol = NodeHelper.aczs(listLabel);
    if (TextUtilities.HasContent(extraSymbol))
    {
      Node previousNode = paragraph.fcux();
      for (; previousNode != null && !(previousNode is Inline); previousNode = previousNode.fhfy())
      {
      }
      Font font = previousNode != null ? ((Inline) previousNode).Font : paragraph.ParagraphBreakFont;
      this.fieldButtonHandler.bvme(extraSymbol, font);
    }
  }

  /// <summary>
  /// Builds a result in a new centre column with zero shift. The shape takes the middle slot,
  /// matching the 'C' column.
  /// </summary>
  private HeaderFooterResult CreateShapeOnlyResult(ShapeBase shape)
  {
    TextColumn2 column = new TextColumn2('C', this.defaultFormat);
    this.AppendBackgroundShape(column, 0.0, 0);
    return new HeaderFooterResult(column.auit(), new ShapeBase[3]
    {
      (ShapeBase) null,
      shape,
      (ShapeBase) null
    }, 0.0);
  }

  /// <summary>
  /// Starting from 0 means a negative column shift never produces a negative maximum.
  /// </summary>
  private double GetMaxShift()
  {
    double num1 = 0.0;
    for (int index = 0; index < this.columns.Length; ++index)
    {
      double num2 = this.GetColumnShift(index);
      if (num2 > num1)
        num1 = num2;
    }
    return num1;
  }

  private double GetHeaderFooterDistance(PageSetup pageSetup) => pageSetup.fhki();

  /// <summary>
  /// Tries the centre column first, then left, then right. The first column without a shape takes
  /// the background; if all three already hold shapes, the content becomes unsupported.
  /// </summary>
  private void PlaceBackgroundShape()
  {
    if (this.backgroundShape == null || this.TryPlaceBackgroundShape(1) || (this.TryPlaceBackgroundShape(0) || this.TryPlaceBackgroundShape(2)))
      return;
    this.isUnsupported = true;
  }

  private bool TryPlaceBackgroundShape(int paraIndex)
  {
    TextColumn2 column = this.columns[paraIndex];
    if (column.auiv() != null)
      return false;
    double num = this.GetColumnShift(paraIndex);
    this.AppendBackgroundShape(column, num, this.GetTotalLength());
    return true;
  }

  /// <summary>
  /// The shape is put on a new line unless auiz() holds, then preceded by enough padding breaks to
  /// move it down toward mid-page.
  /// </summary>
  private void AppendBackgroundShape(TextColumn2 paragraph, double shift, int spacesLength)
  {
    if (!paragraph.auiz())
      paragraph.auis(StringTable.cgza(1247103840));
    int val = spacesLength + 2;
    if (paragraph.auiz())
      val += 2;
    for (int index = this.GetPaddingLineCount(shift, paragraph.auix(), val); index > 0; --index)
      paragraph.auis(StringTable.cgza(1247103840));
    paragraph.auis(this.backgroundShape);
  }

  /// <summary>
  /// The shift is the measured text height over the header distance, minus one line if the text
  /// ends with a break. A shape then adds its height minus one line height, never less than 0.
  /// Example: a shape 50 high with 12-high lines adds 38. A WrapType.None shape behind text whose
  /// column ends with the checked string adds nothing.
  /// </summary>
  private double GetColumnShift(int paraIndex)
  {
    TextColumn2 column = this.columns[paraIndex];
    double shift = 0.0;
    if (!column.auiz() && !column.auja())
    {
      PageSetup pageSetup = this.headerFooter.ParentSection.PageSetup;
      double headerFooterdDistance1 = this.GetHeaderFooterDistance(pageSetup);
      ColumnContent content = column.auiy();
      shift = this.layoutMetrics.bdrn(content, headerFooterdDistance1, false);
      if (content.bjsy().bwpt().EndsWith(StringTable.cgza(1247103840), StringComparison.InvariantCulture))
        shift -= this.fontMeasurer.eocv(content.bjsy().bwps(), false);
    }
    ShapeBase shape = column.auiv();
    if (shape != null && (shape.WrapType != WrapType.None || !shape.BehindText || !column.auit().EndsWith(StringTable.cgza(1247374015), StringComparison.Ordinal)))
    {
      double num1 = 0.0;
      if (shift > 0.0 && !column.auit().EndsWith(StringTable.cgza(1247374015), StringComparison.Ordinal))
      {
        Paragraph paragraph = shape.ParentNode as Paragraph;
        if (HeaderFooterVisitor.IsWrapped(shape))
          num1 = this.fontMeasurer.eocv(column.auiw(), false);
        else if (paragraph != null && (object) paragraph.fcvb() == (object) shape && (object) paragraph.fcvc() == (object) shape)
        {
          RunFormat2 fontProps = RunFormat2.dmxw(paragraph.ParagraphBreakFont, this.GetDocument(), ScriptClass.Ascii);
          num1 = this.fontMeasurer.eocv(fontProps, false);
        }
      }
      shift += Math.Max(column.auiv().Height - num1, 0.0);
    }
    return shift;
  }

  /// <summary>
  /// Target = (page height − shape height) / 2 − (header distance + shift), divided by 1.175 line
  /// heights and passed to MathUtil.adyo. Example: 792, 200, 36, 0 and a 12-high line give 260 /
  /// 14.1 ≈ 18.4. The result is capped at half of what remains below 255 and floored at 0.
  /// </summary>
  private int GetPaddingLineCount(double shift, RunFormat2 headerFooterProperties, int spacesLength)
  {
    PageSetup pageSetup = this.headerFooter.ParentSection.PageSetup;
    double headerFooterdDistance2 = pageSetup.HeaderDistance + shift;
    double num = 1.175 * this.fontMeasurer.eocv(headerFooterProperties, false);
    return Math.Max(Math.Min(MathUtil.adyo(((pageSetup.PageHeight - this.backgroundShape.Height) / 2.0 - headerFooterdDistance2) / num), ((int) byte.MaxValue - spacesLength) / 2), 0);
  }

  /// <summary>
  /// Only these five field types yield a letter. Any other type returns '\0', so its result text is
  /// handled as ordinary runs.
  /// </summary>
  private static char GetFieldCode(ZenbeMex.Fields.FieldType fieldType)
  {
    switch (fieldType)
    {
      case ZenbeMex.Fields.FieldType.FieldDate:
        return 'D';
      case ZenbeMex.Fields.FieldType.FieldFileName:
        return 'Z';
      case ZenbeMex.Fields.FieldType.FieldNumPages:
        return 'N';
      case ZenbeMex.Fields.FieldType.FieldPage:
        return 'P';
      case ZenbeMex.Fields.FieldType.FieldTime:
        return 'T';
      default:
        return char.MinValue;
    }
  }

  private void AddText(string str, Font letterFont, ScriptClass fontPurpose)
  {
    RunFormat2 fontProps = RunFormat2.dmxw(letterFont, this.GetDocument(), fontPurpose);
    this.currentColumn.auis(str, fontProps);
  }

  /// <summary>
  /// Lets text produced outside the visitor land in the current column through the same font
  /// conversion as AddText.
  /// </summary>
  void IContentSink.aqkj(string text, Font font, ScriptClass locale) => this.AddText(text, font, locale);

  internal HeaderFooterResult GetResult() => this.result;

  /// <summary>
  /// Both checks are needed: isUnsupported records a stop condition, and the length check catches
  /// content over 255 characters that never triggered one.
  /// </summary>
  private bool IsSupported() => !this.isUnsupported && !this.IsTooLong();

  private bool IsTooLong() => this.GetTotalLength() > (int) byte.MaxValue;

  private int GetTotalLength()
  {
    int num = 0;
    foreach (TextColumn2 column in this.columns)
      num += column.auiu();
    return num;
  }

  /// <summary>
  /// Text is field code when the depth exceeds 1 after a separator, or 0 before one. Example: one
  /// open field counts as code before its separator and as result after it.
  /// </summary>
  private bool IsInsideFieldCode() => this.fieldStarts.Count > (this.afterSeparator ? 1 : 0);

  private Document GetDocument() => this.headerFooter.fhfu();
}
