/*
 * Counts layout lines by walking the body's items and, unless restricted to main text, the headers
 * and footers too. CountEntities recurses through nested entities, cells and linked text-box
 * stories. IsCountedLine decides for each line whether it adds to the total, and that total is
 * threaded through every call by reference.
 */
namespace ZenbeMex.Internal;

internal sealed class DocumentLineCounter
{
    /// <summary>
    /// When true, headers, footers and the children of lines are not walked.
    /// </summary>
    private readonly bool mainTextOnly;
    private readonly Document4 document;

    internal DocumentLineCounter(Document4 document, bool mainTextOnly)
    {
      this.mainTextOnly = mainTextOnly;
      this.document = document;
    }

    internal int CountLines()
    {
      int count = 0;
      this.CountItems((CellItem) this.GetDocument().GetBody().GetFirstItem(), ref count);
      if (!this.IsMainTextOnly())
      {
        this.CountParent((BlockParent) this.GetDocument().GetHeaders(), ref count);
        this.CountParent((BlockParent) this.GetDocument().GetFooters(), ref count);
      }
      return count;
    }

    private void CountParent(BlockParent parent, ref int count)
    {
      // Only the children of the parent's first entry are walked; a null parent or one without
      // entries adds nothing.
      if (parent == null || parent.GetFirst() == null)
        return;
      this.CountItems((CellItem) parent.GetFirst().GetFirstChild(), ref count);
    }

    private void CountItems(CellItem item, ref int count)
    {
      for (; item != null; item = item.GetNextItem())
        this.CountEntities(item, ref count);
    }

    private void CountEntities(CellItem item, ref int count)
    {
      for (LayoutEntity2 entity = item.GetFirstNode(); entity != null; entity = entity.NextSibling())
      {
        if (entity.Kind() == LayoutElementKinds.Line)
        {
          LayoutNode2 line = (LayoutNode2) entity;
          if (DocumentLineCounter.IsCountedLine(line))
            ++count;
          // Outside main-text-only mode the line's own children are walked as well, so entities
          // nested inside a line can also add to the count.
          if (!this.IsMainTextOnly())
            this.CountEntities((CellItem) line, ref count);
        }
        else if (entity.Kind() == LayoutElementKinds.Span)
        {
          // Text-box stories of linked shapes are walked in both modes.
          if (entity is LinkedShape shape)
          {
            TextboxStory story = shape.GetLineBox(false);
            if (story != null)
            {
              for (LayoutEntity2 child = story.GetFirstChild(); child != null; child = child.NextSibling())
                this.CountEntities((CellItem) child, ref count);
            }
          }
        }
        else if (entity.Kind() != LayoutElementKinds.Cell || !((CellNode) entity).IsHidden())
        {
          // Hidden cells are skipped along with everything under them; any other container entity
          // is descended into.
          if (entity is CellItem nested)
            this.CountEntities(nested, ref count);
        }
      }
    }

    private static bool IsCountedLine(LayoutNode2 line)
    {
      bool counted = false;
      // A main-text line outside a cell counts only if it is primary and carries a list label, a
      // frame, content or a significant last entity. A main-text line in a cell, or a footnote,
      // endnote or text-box line, counts whenever it is primary. Lines of any other story kind
      // never count.
      switch (line.GetStory().StoryKind())
      {
        case StoryType.MainText:
          if (line.AsCell() == null)
          {
            if (line.GetParagraph().GetListLabel() != null || line.GetFrame() != null || DocumentLineCounter.HasContent(line) || CharWidths.IsSignificant(line.GetLastEntity().EntityKind))
            {
              counted = line.IsPrimary();
              break;
            }
            break;
          }
          counted = line.IsPrimary();
          break;
        case StoryType.Footnotes:
        case StoryType.Endnotes:
        case StoryType.Textbox:
          counted = line.IsPrimary();
          break;
      }
      return counted;
    }

    private static bool HasContent(LayoutNode2 line)
    {
      // Follows the first-child chain downward rather than siblings, returning true at the first
      // entity that is neither a bookmark nor of an ignorable kind.
      for (LayoutEntity entity = line.GetFirstEntity(); entity != null; entity = entity.GetFirstChild())
      {
        if (!(entity is BookmarkElement2) && !CharWidths.IsIgnorable(entity.EntityKind))
          return true;
      }
      return false;
    }

    private bool IsMainTextOnly() => this.mainTextOnly;

    private Document4 GetDocument() => this.document;
}
