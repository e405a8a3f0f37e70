/// <summary>
/// Layout node for endnote content placed inside a column. Its vertical position and width come
/// from the parent column. CloneAndInsert picks or creates the column that should receive continued
/// content, and the story-type overrides choose between separator, continuation separator and
/// continuation notice.
/// </summary>
internal sealed class EndnoteStory : LayoutNodeBase
{
  public EndnoteStory()
    : base()
  {
  }

  internal override DocumentPartKinds Kind
  {
    get { return DocumentPartKinds.Endnote; }
  }

  internal override int Y
  {
    get
    {
      // Parent must be a ColumnNode, or the cast throws. With a linked entity and footnotes not at
      // the bottom of the page, the story starts at that entity's Bottom; otherwise it starts at
      // the column's RequiredHeight.
      ColumnNode column = (ColumnNode)Parent;
      if (column.GetLinkedEntity() != null && column.GetOwner().GetPageSetup().GetFootnotePosition() != ZenbeMex.Notes.FootnotePosition.BottomOfPage)
        return column.GetLinkedEntity().Bottom;
      else
        return column.RequiredHeight;
    }
  }

  internal override int Width
  {
    get
    {
      return Parent.Width;
    }
  }

  internal override CompositeNode5 CloneAndInsert()
  {
    ColumnNode column = (ColumnNode)Parent;
    PageSetup3 pageSetup = column.GetOwner().GetPageSetup();
    ColumnNode nextColumn = column.GetNextColumn();
    // A new column is cloned when endnotes go at the end of the section, the column has no
    // continuation and the field lock is off, or whenever the column is the first chain link; in
    // every other case the next existing column is used.
    column = (pageSetup.GetEndnotePosition() == ZenbeMex.Notes.EndnotePosition.EndOfSection &&
          column.GetContinuation() == null && !pageSetup.GetIsFieldLocked()) || column.IsFirstChainLink
      ? (ColumnNode)column.CloneAndInsert()
      : nextColumn;
    return GetParentContainer().CreateLayoutNode(column, true);
  }

  protected override ZenbeMex.StoryType GetPrimaryStoryType
  {
    get { return ZenbeMex.StoryType.EndnoteSeparator; }
  }

  protected override ZenbeMex.StoryType GetAlternateStoryType
  {
    get { return ZenbeMex.StoryType.EndnoteContinuationSeparator; }
  }

  protected override ZenbeMex.StoryType GetAuxStoryType
  {
    get { return ZenbeMex.StoryType.EndnoteContinuationNotice; }
  }

  protected override bool UsesAlternateStory()
  {
    // Without a following sibling the primary story is used.
    if (NextSibling2 == null)
        return false;

    ListInfo currentInfo = this.Parent.GetParent().GetListInfo();
    ListInfo nextInfo = this.NextSibling2.Parent.GetParent().GetListInfo();
    // Reference comparison: the alternate story applies only when both nodes' grandparents return
    // the same ListInfo instance.
    return (object)currentInfo == (object)nextInfo;
  }
}
