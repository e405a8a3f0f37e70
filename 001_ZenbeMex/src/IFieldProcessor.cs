/*
 * Reports node types, bookmark, position, field start and end, and marked and hidden flags. It
 * also counts styled runs for a paragraph and style.
 */
using ZenbeMex;
using ZenbeMex.Fields;

#nullable disable
internal interface IFieldProcessor
{
  Position2 ChildNodeType();

  Position2 NodeType();

  Bookmark BookmarkValue();

  int Position();

  int CountStyledRuns(Paragraph paragraph, Style style);

  FieldEnd EndField();

  FieldStart StartField();

  bool IsMarked();

  bool IsHidden();
}
