/*
 * Paragraph-backed source. It finds ranges and indices of text, reports start, length, run and
 * font, and checks bold and italic.
 */
using ZenbeMex;

#nullable disable
internal interface IParagraphSource2
{
  NodeRange FindRange(string text);

  int GetStart();

  Paragraph Paragraph { get; }

  string GetRunLength();

  NodeRange GetFont();

  bool HasContent { get; }

  bool IsBold();

  bool IsItalic();

  int IndexOf(string text);

  int GetLength();
}
