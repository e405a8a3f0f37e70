/*
 * Builds the node sequence for a PAGE field, and supplies a note importer whose overrides turn
 * reader input into footnotes and comments.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;

internal static class PageFieldNodes
{
  /// <summary>
  /// The field code passed is a bare PAGE.
  /// </summary>
  internal static Node[] CreatePageField(DocumentBase document, qCF formatting) => PageFieldNodes.CreateField(document, formatting, FieldType.FieldPage, "PAGE");

  internal static Node[] CreateField(
    DocumentBase document,
    qCF formatting,
    FieldType fieldType,
    string code)
  {
    // Nodes come in field order: start, code run, separator, a run holding the fixed result text
    // "5", then end; each node receives formatting through its own zw.d call.
    return new Node[] { new FieldStart(document, zw.d<qCF>(formatting), fieldType), new Run(document, code, zw.d<qCF>(formatting)), new FieldSeparator(document, zw.d<qCF>(formatting), fieldType, (EUe) null), new Run(document, "5", zw.d<qCF>(formatting)), new FieldEnd(document, zw.d<qCF>(formatting), fieldType, true) };
  }
}

internal sealed class NoteImportHandler : AUO
{
  internal NoteImportHandler(HUO context, GCo styles, hCo lists, xCo tables, mCk fonts, SCo sections, tCk options)
    : base(context, styles, lists, tables, fonts, sections, options)
  {
  }

  /// <summary>
  /// Returns false for every field code, whatever the reader holds.
  /// </summary>
  protected override bool AUOiFH(string fieldCode, CUC reader, qCF formatting) => false;

  protected override void AUOiFM(CUC reader) => nCa.d(reader);

  protected override Footnote AUOiFP(CUC reader, int index, FootnoteType footnoteType, qCF formatting)
  {
    // The footnote is created before WCo.F().HUOiFd is handed the reader and footnote, so that
    // call works on an existing instance.
    Footnote footnote = new Footnote(reader.hUCiFd(), footnoteType, true, (string) null, formatting);
    WCo.F().HUOiFd(reader, footnote);
    return footnote;
  }

  protected override Comment AUOiFq(CUC reader, qCF formatting) => iCo.T(formatting, reader);
}
