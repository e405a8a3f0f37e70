/*
 * Inline link-text rule. It never claims plain text, appends every block it is offered as a child
 * and reports a match, and checks bracket balance between two blocks through MarkdownHelpers using
 * '[' and ']'.
 */
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class BracketedLinkRule : NameBoundReference
{
  internal override bool TryHandleText(string text, int position)
  {
    return false;
  }

  internal override bool FindMatch(Block2 block)
  {
    AppendChild(block);
    return true;
  }

  internal static bool MatchesBrackets(Block3 start, Block3 end)
  {
    return MarkdownHelpers.IsBalancedRange(start, end, '[', ']');
  }

  [SpecialName]
  internal override BlockType GetLinkKind()
  {
    return BlockType.LinkText;
  }

  [SpecialName]
  internal override BlockLevel GetFieldCategory()
  {
    return BlockLevel.Inline;
  }

  [SpecialName]
  protected override string GetName()
  {
    return StringTable2.Lookup(-2076716280);
  }

  public BracketedLinkRule()
  {
  }
}
