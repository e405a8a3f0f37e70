/*
 * Extends INode2 with a single-child check and node-kind checks.
 */
#nullable disable
internal interface IStyledNode2 : INode2
{
  bool HasSingleChild();

  bool IsComment();

  bool IsText();

  bool IsCData();

  bool IsProcessingInstruction();

  bool IsDocumentType();
}
