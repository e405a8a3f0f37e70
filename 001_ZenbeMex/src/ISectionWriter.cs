/*
 * Adds and removes header and footer groups for a page layout, and processes and resets sections.
 * It can also say whether a paragraph has a header or footer, returning the type through an out
 * parameter.
 */
using ZenbeMex;
using System.Collections.Generic;

#nullable disable
internal interface ISectionWriter
{
  void AddHeaderFooters(PageLayout2 layout, IEnumerable<ParagraphBoundsGroup> groups);

  void RemoveHeaderFooters(PageLayout2 layout, IEnumerable<ParagraphBoundsGroup> groups);

  void ProcessSections();

  void ResetSections();

  bool TryGetHeaderFooter(int index, Paragraph2 paragraph, out HeaderFooterType type);

  bool HasHeaderFooter(Paragraph2 paragraph);
}
