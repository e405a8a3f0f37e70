/*
 * Supports rebuilding TOC, index and TOA field results. It places a DocumentBuilder at the field
 * end and appends styled entry paragraphs that keep bidi settings only when the document allows
 * bidi updates. It fills run attributes and adds right and left tab stops whose positions come
 * from the per-level TOC styles. It also loads the document named by an RD field. The tab-position
 * helpers signal "no usable position" with double.MinValue, and each caller checks that before
 * adding a tab stop.
 */
using ZenbeMex.Fields;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Tables;
using System.IO;

internal sealed class TocFieldHelper 
{

  private TocFieldHelper()
  {


  }

  /// <summary>
  /// Fourteen attribute keys. InsertEntryParagraph passes them along with the start paragraph's
  /// break-font attributes to carry selected formatting onto each new entry paragraph.
  /// </summary>
  private static readonly int[] CopiedBreakFontAttributes = new int[]{1292, 1302, 1340, 1310, 1430, 1520, 1500, 1490, 1330, 1320, 1290, 1300, 1480, 1660};

  /// <summary>
  /// Returns a builder positioned at the field end. For TOC and index fields whose start fails the
  /// v() check, a paragraph break is written first so entries begin on their own line.
  /// </summary>
  internal static DocumentBuilder CreateBuilderAtFieldEnd(Field field)
  {
    DocumentBuilder builder = new DocumentBuilder(field.V());
    // RequiresParagraphBreak runs before field.Start.v(), so an unsupported field type throws even
    // when no break would be written.
    if (RequiresParagraphBreak(field) && !field.Start.v())
    {
      // When separator and end sit in different parents, the break goes in the separator's
      // paragraph rather than at the end marker.
      if (field.Separator.ParentNode != field.End.ParentNode)
        builder.MoveTo(field.Separator.ParentParagraph);
      else
        builder.MoveTo(field.End);
      builder.Writeln();
    }
    // The final move happens on every path, so the returned builder always sits at field.End.
    builder.MoveTo(field.End);
    return builder;
  }

  /// <summary>
  /// Only TOC and index fields get the extra break, and TOA fields do not. Any other field type
  /// throws ArgumentOutOfRangeException, so callers must pass only these three.
  /// </summary>
  private static bool RequiresParagraphBreak(Field field)
  {
    switch (field.Type)
    {
      case FieldType.FieldIndex:
      case FieldType.FieldTOC:
        return true;
      case FieldType.FieldTOA:
        return false;
      default:
        throw new System.ArgumentOutOfRangeException();
    }
  }

  /// <summary>
  /// Appends a new paragraph after the field end and gives it the given style. Bidi on the
  /// paragraph and on its break font survives only when the document's IsBidiTextSupportedOnUpdate
  /// is set.
  /// </summary>
  internal static void InsertEntryParagraph(Field field, DocumentBuilder builder, StyleIdentifier styleIdentifier)
  {
    builder.MoveTo(field.End);
    builder.Writeln();
    builder.MoveTo(((Node) builder.CurrentParagraph).l());
    // The start paragraph's attributes are captured before any formatting is cleared, so they can
    // be reapplied at the end.
    cwa startBreakFont = sY.a<cwa>(field.Start.ParentParagraph.K());
    bool bidiSupported = builder.Document.FieldOptions.IsBidiTextSupportedOnUpdate;
    // Bidi is read before ClearFormatting because clearing would reset it and the original value
    // would be lost.
    bool keepParagraphBidi = bidiSupported && builder.ParagraphFormat.Bidi;
    builder.ParagraphFormat.ClearFormatting();
    builder.ParagraphFormat.StyleIdentifier = styleIdentifier;
    if (keepParagraphBidi)
      builder.ParagraphFormat.Bidi = true;
    bool keepBreakFontBidi = bidiSupported && builder.CurrentParagraph.ParagraphBreakFont.Bidi;
    builder.CurrentParagraph.ParagraphBreakFont.ClearFormatting();
    if (keepBreakFontBidi)
      builder.CurrentParagraph.ParagraphBreakFont.Bidi = true;
    startBreakFont.s(builder.CurrentParagraph.K(), TocFieldHelper.CopiedBreakFontAttributes);
  }

  /// <summary>
  /// Both branches set the same keys, 230 and 240 always, plus 270 and 235 with bidi support. The
  /// branches differ only in whether the values come from KZ.d or KZ.c.
  /// </summary>
  internal static void SetEntryRunAttributes(Document document, hP attributes)
  {
    bool bidiSupported = document.FieldOptions.IsBidiTextSupportedOnUpdate;
    if (document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIna() != null)
    {
      attributes.hP1RId(230, KZ.d((vba) 131076));
      attributes.hP1RId(240, KZ.d((vba) 131076));
      if (bidiSupported)
      {
        attributes.hP1RId(270, KZ.d((vba) 131074));
        attributes.hP1RId(235, KZ.d((vba) 131075));
      }
    }
    else
    {
      attributes.hP1RId(230, KZ.c(iEb.i(-612928599)));
      attributes.hP1RId(240, KZ.c(iEb.i(-612928599)));
      if (bidiSupported)
      {
        attributes.hP1RId(270, KZ.c(iEb.i(-612927654)));
        attributes.hP1RId(235, KZ.c(iEb.i(-612928599)));
      }
    }
    // These keys are written after the branch, so they apply whichever value source was chosen
    // above.
    attributes.hP1RId(190, (object) 22);
    if (bidiSupported)
      attributes.hP1RId(350, (object) 22);
    attributes.hP1RId(440, pY.c);
  }

  /// <summary>
  /// Gives the current paragraph a right tab at the usable column width minus 0.5. For example,
  /// text width 468 with 2 columns and 36 spacing gives (468−36)/2 = 216, then 215.5. Paragraphs in
  /// excluded tables, or ones already ending in a right tab, are left alone.
  /// </summary>
  internal static void AddRightTabStop(DocumentBuilder builder, Paragraph sourceParagraph)
  {
    if (IsInExcludedTable(builder.CurrentParagraph))
      return;
    if (GetLastRightTabStop(builder.CurrentParagraph) != null)
    {
      return;
    }
    Section section = builder.CurrentSection;
    int columnCount = section.h().ga();
    double textWidth = section.PageSetup.E();
    double columnWidth = textWidth;
    if (columnCount > 1)
    {
      double columnSpacing = Ag.Ga(section.h().ha());
      columnWidth = (textWidth - columnSpacing * (double) (columnCount - 1)) / (double) columnCount;
    }
    TabStop sourceTabStop = GetLastRightTabStop(sourceParagraph);
    // The leader is copied from the source paragraph's last right tab. Dots are the fallback.
    TabLeader leader = sourceTabStop != null ? sourceTabStop.Leader : TabLeader.Dots;
    columnWidth -= 0.5;
    AddTabStopIfMissing(builder.CurrentParagraph, columnWidth, TabAlignment.Right, leader);
  }

  private static bool IsInExcludedTable(Paragraph paragraph)
  {
    Table table = paragraph.G();
    return table != null && table.t();
  }

  /// <summary>
  /// Returns the last tab stop only if it is right-aligned. A null paragraph, a null collection or
  /// an empty collection all yield null.
  /// </summary>
  private static TabStop GetLastRightTabStop(Paragraph paragraph)
  {
    if (paragraph == null)
      return null;
    cwa attributes = paragraph.R((dwa) 0);
    TabStopCollection tabStops = attributes.Va();
    if (tabStops == null)
      return null;
    if (tabStops.Count == 0)
      return null;
    return tabStops[tabStops.Count - 1].Alignment != TabAlignment.Right ? null : tabStops[tabStops.Count - 1];
  }

  /// <summary>
  /// The style's own tab stops are checked, not the paragraph's. A non-cleared style tab at the
  /// position means nothing is added.
  /// </summary>
  private static void AddTabStopIfMissing(Paragraph paragraph, double position, TabAlignment alignment, TabLeader leader)
  {
    ParagraphFormat format = paragraph.ParagraphFormat;
    TabStop existing = format.Style.ParagraphFormat.TabStops[position];
    if (existing != null && !existing.IsClear)
      return;
    format.TabStops.Add(position, alignment, leader);
  }

  /// <summary>
  /// The run is appended as the paragraph's last child, regardless of where the builder cursor
  /// sits.
  /// </summary>
  internal static Node AppendEmptyRun(DocumentBuilder builder)
  {
    Node run = new Run(builder.Document);
    builder.CurrentParagraph.AppendChild(run);
    return run;
  }

  /// <summary>
  /// Returns −1 for null and −2 for empty. These cannot collide with real codes, which are 0 to
  /// 65535. For "apple" the result is 65 ('A').
  /// </summary>
  internal static int GetFirstCharCode(string text)
  {
    if (text == null)
      return -1;
    if (text.Length == 0)
      return -2;
    return (int) char.ToUpperInvariant(text[0]);
  }

  /// <summary>
  /// Measures the text from the paragraph's first child up to the run and adds a left tab just past
  /// it. When the Fs.k check flags the computed position, no tab is added, but run attributes are
  /// set either way.
  /// </summary>
  internal static void AddEntryTabStop(Run run, int level, bool alternateStyle)
  {
    rva range = new rva(run.ParentParagraph.FirstChild, true, (Node) run, false);
    string text = uva.e(range, true);
    double position = CalculateTabPosition(run.j(), run.Font, text, level, alternateStyle);
    if (!Fs.k(position))
      AddTabStopIfMissing(run.ParentParagraph, position, TabAlignment.Left, TabLeader.None);
    SetEntryRunAttributes(run.j(), run);
  }

  /// <summary>
  /// The text end is left indent + first-line indent + measured width. For example, 11 + 0 + 30 =
  /// 41. The next left style tab after 41 wins. If there is none, FindIndentPosition searches from
  /// 41 + 11 = 52. With a hanging indent, a position not beyond the hanging distance returns
  /// double.MinValue.
  /// </summary>
  private static double CalculateTabPosition(Document document, Font font, string text, int level, bool alternateStyle)
  {
    Di metrics = document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIla().Ii1RIa(font.Name, (float) font.Size, font.z());
    double textWidth = metrics.ia(text);
    ParagraphFormat format = GetLevelParagraphFormat(level, document, alternateStyle);
    double firstLineIndent = format.FirstLineIndent;
    double leftIndent = format.LeftIndent;
    double textEnd = leftIndent + firstLineIndent + textWidth;
    double position = FindNextLeftTabStop(level, textEnd, document, alternateStyle);
    if (Fs.k(position))
      position = FindIndentPosition(level, textEnd + 11.0, document);
    if (firstLineIndent < 0.0)
    {
      double hanging = -firstLineIndent;
      if (position < hanging || Fs.C(position, hanging))
        return double.MinValue;
    }
    return position;
  }

  /// <summary>
  /// With a hanging indent, the step is capped at leftIndent − position. For example, position 20,
  /// left indent 36, next left tab 50: the step 30 is capped to 16, giving 36. It returns
  /// double.MinValue if the next tab is missing or not left-aligned.
  /// </summary>
  private static double FindNextLeftTabStop(int level, double position, Document document, bool alternateStyle)
  {
    ParagraphFormat format = GetLevelParagraphFormat(level, document, alternateStyle);
    double firstLineIndent = format.FirstLineIndent;
    double leftIndent = format.LeftIndent;
    double hangingDistance = firstLineIndent < 0.0 ? leftIndent - position : 0.0;
    TabStopCollection tabStops = format.TabStops;
    TabStop nextTabStop = tabStops.After(position);
    bool isLeftTab = nextTabStop != null && nextTabStop.Alignment == TabAlignment.Left;
    if (isLeftTab)
    {
      double distance = nextTabStop.Position - position;
      if (hangingDistance > 0.0 && hangingDistance < distance)
        distance = hangingDistance;
      if (distance > 0.0)
      {
        return position + distance;
      }
    }
    return double.MinValue;
  }

  /// <summary>
  /// Always reads the non-alternate styles. With a hanging indent past the position, it returns the
  /// left indent, since position + (leftIndent − position) = leftIndent.
  /// </summary>
  private static double FindIndentPosition(int level, double position, Document document)
  {
    ParagraphFormat format = GetLevelParagraphFormat(level, document, false);
    double firstLineIndent = format.FirstLineIndent;
    double leftIndent = format.LeftIndent;
    double hangingDistance = firstLineIndent < 0.0 ? leftIndent - position : 0.0;
    double distance = 0.0;
    if (hangingDistance > 0.0)
      distance = hangingDistance;
    if (distance > 0.0)
    {
      return position + distance;
    }
    // Tries each deeper level's left indent until one lies beyond the position. The recursion
    // stops at level 9, where the position is returned unchanged.
    if (level < 9)
    {
      ParagraphFormat nextFormat = GetLevelParagraphFormat(level + 1, document, false);
      double nextLeftIndent = nextFormat.LeftIndent;
      if (nextLeftIndent - position > 0.0)
      {
        return nextLeftIndent;
      }
      return FindIndentPosition(level + 1, position, document);
    }
    return position;
  }

  /// <summary>
  /// Uses the document's style for the level when present. Otherwise it builds one from the default
  /// style set with LeftIndent = (level − 1) × 11, so level 3 gets 22.
  /// </summary>
  private static ParagraphFormat GetLevelParagraphFormat(int level, Document document, bool alternateStyle)
  {
    StyleIdentifier styleIdentifier = FieldToc.s(level, alternateStyle);
    Style style = document.Styles.Ea(styleIdentifier, false);
    if (style != null)
    {
      cwa attributes = style.cb((dwa) 0);
      return phb.b<ParagraphFormat, cwa>(new ParagraphFormat(attributes, document.Styles), attributes);
    }
    style = document.Styles.M()[styleIdentifier];
    VZ defaultAttributes = sY.a<cwa>(style.Ha());
    ParagraphFormat format = phb.b<ParagraphFormat, VZ>(new ParagraphFormat(defaultAttributes, document.Styles), defaultAttributes);
    format.LeftIndent = (level - 1) * 11.0;
    return format;
  }

  /// <summary>
  /// Returns null when there is no path or the stream cannot be opened. The stream is disposed once
  /// the Document constructor returns.
  /// </summary>
  internal static Document LoadReferencedDocument(FieldRD field)
  {
    string path = GetDocumentPath(field);
    if (string.IsNullOrEmpty(path))
      return null;
    using (Stream stream = fha.S(path, field.fa().ResourceLoadingCallback))
    {
      return stream != null ? new Document(stream, (LoadOptions) null, false) : null;
    }
  }

  /// <summary>
  /// A relative name is combined with the directory of the host document's OriginalFileName, so
  /// docs/main.docx and part.docx give docs/part.docx. Without an original file name, the name is
  /// returned unchanged, and a rooted name wins inside Path.Combine.
  /// </summary>
  private static string GetDocumentPath(FieldRD field)
  {
    string fileName = field.FileName;
    if (string.IsNullOrEmpty(fileName))
      return null;
    Document document = field.V();
    if (field.IsPathRelative && !string.IsNullOrEmpty(document.OriginalFileName))
      return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(document.OriginalFileName), fileName);
    return fileName;
  }
}
