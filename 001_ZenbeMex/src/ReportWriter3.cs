/*
 * Writes a paged document. The constructor starts the document and its header. Each BeginPage
 * opens a page element with a fresh SectionWriter4, and EndPage closes it and advances the page
 * number. Finish ends the document and then has the content writer write its entries. AddEntry
 * uses the current section, so it needs BeginPage called first.
 */
using System;

internal sealed class ReportWriter3
{
    private readonly DocumentWriter2 writer;
    private SectionWriter4 section;
    private readonly ContentStreamWriter content;
    private int pageNumber = 1;
    /// <summary>
    /// Holds names added across all pages. A repeated name is skipped, so each record name is
    /// written once per document.
    /// </summary>
    private readonly System.Collections.Generic.List<string> writtenNames = new System.Collections.Generic.List<string>();

    public ReportWriter3(System.IO.Stream stream, ObjectOptions options)
    {
      this.writer = new DocumentWriter2(stream, true);
      this.content = new ContentStreamWriter(options);
      this.WriteHeader();
    }

    public void Finish()
    {
      this.writer.EndDocument();
      this.content.WriteEntries();
    }

    public void BeginPage(float width, float height)
    {
      this.writer.StartElement(StringTable.GetString(1247208704));
      this.section = new SectionWriter4(this.content, this.writer);
      this.section.Begin(this.pageNumber, width, height);
    }

    public void EndPage()
    {
      this.section.End();
      this.writer.EndElement();
      // Numbering starts at 1 and rises by one per finished page.
      ++this.pageNumber;
    }

    public void AddEntry(ObjectRecord record)
    {
      if (this.writtenNames.Contains(record.GetName()))
        return;
      this.section.AddEntry(this.content.GetReference(record.GetName()), record.GetData());
      this.writtenNames.Add(record.GetName());
    }

    private void WriteHeader()
    {
      this.writer.StartDocument(StringTable.GetString(1247208694));
      this.writer.WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247208666));
      // The name line is written only when the options carry a non-empty name.
      if (StringHelper.IsNotEmpty(this.content.GetOptions().GetName()))
        this.writer.WriteText(string.Format(StringTable.GetString(1247208602), (object) this.content.GetOptions().GetName()));
    }

    public SectionWriter4 GetSection() => this.section;
}
