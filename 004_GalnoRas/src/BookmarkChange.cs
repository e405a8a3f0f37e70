/*
 * Wraps a bookmark as a change entry for document comparison, exposing its name, text and column
 * span along with a change kind that the caller sets. Set the change kind before the first call to
 * CreateRangeStart, CreateRangeEnd or GetComment. Whichever of these runs first builds the comment
 * and writes its text from the kind at that moment, and later calls reuse it, so the range start,
 * range end and comment share one comment id. EqualsOther matches on name alone, while Equals and
 * GetHashCode compare name, text, column flag and both column bounds.
 */
using System;
using ZenbeMex;
using GalnoRas.Comparison.Options;

internal sealed class BookmarkChange : IChangeTypeHolder
{
  private readonly Bookmark bookmark;
  private CommentRangeStart commentRangeStart;
  private CommentRangeEnd commentRangeEnd;
  private Comment comment;

  [System.Runtime.CompilerServices.SpecialName]
  public ChangeType GetChangeKind() => this.changeKind;

  [System.Runtime.CompilerServices.SpecialName]
  public void SetChangeKind(ChangeType value) => this.changeKind = value;

  private ChangeType changeKind { get; set; }

  internal BookmarkChange(Bookmark bookmark) => this.bookmark = bookmark;

  public string GetName() => this.bookmark.Name;

  public string GetText() => this.bookmark.Text;

  public bool IsColumn() => this.bookmark.IsColumn;

  public int GetFirstColumn() => this.bookmark.FirstColumn;

  public int GetLastColumn() => this.bookmark.LastColumn;

  public bool EqualsOther(IChangeTypeHolder other)
  {
    return other is BookmarkChange change && GetName().Equals(change.GetName());
  }

  public CommentRangeStart CreateRangeStart(DocumentBase document)
  {
    // Creating the comment on demand here lets the range start be requested before GetComment and
    // still carry the same comment id.
    if (this.comment == null)
      this.CreateComment(document);
    this.commentRangeStart = new CommentRangeStart(document, this.comment.Id);
    return this.commentRangeStart;
  }

  public CommentRangeEnd CreateRangeEnd(DocumentBase document)
  {
    if (this.comment == null)
      this.CreateComment(document);
    this.commentRangeEnd = new CommentRangeEnd(document, this.comment.Id);
    return this.commentRangeEnd;
  }

  public Comment GetComment(DocumentBase document)
  {
    if (this.comment == null)
      this.CreateComment(document);
    return this.comment;
  }

  public override bool Equals(object obj)
  {
    if (!(obj is BookmarkChange change))
      return false;
    if (this == change)
      return true;
    // A bookmark with the same name but different text counts as equal under EqualsOther but not
    // here.
    return GetName().Equals(change.GetName()) && GetText().Equals(change.GetText()) && IsColumn().Equals(change.IsColumn()) && GetFirstColumn().Equals(change.GetFirstColumn()) && GetLastColumn().Equals(change.GetLastColumn());
  }

  /// <summary>
  /// Folds the same five fields as Equals through multiply-and-xor steps inside unchecked, so
  /// overflow wraps instead of throwing; a null name or text contributes 0.
  /// </summary>
  public override int GetHashCode() => unchecked(((((6749 * 397 ^ (GetName() != null ? GetName().GetHashCode() : 0)) * 397 ^ (GetText() != null ? GetText().GetHashCode() : 0)) * 397 ^ IsColumn().GetHashCode()) * 397 ^ GetFirstColumn().GetHashCode()) * 397 ^ GetLastColumn().GetHashCode());

  private void CreateComment(DocumentBase document)
  {
    this.comment = new Comment(document);
    // Any change kind other than the three listed leaves the new comment with no text set.
    switch (this.GetChangeKind())
    {
      case ChangeType.Inserted:
        this.comment.SetText("Bookmark with name " + this.GetName() + " was inserted");
        break;
      case ChangeType.Deleted:
        this.comment.SetText("Bookmark with name " + this.GetName() + " was deleted");
        break;
      case ChangeType.Modified:
        this.comment.SetText("Bookmark with name " + this.GetName() + " was modified");
        break;
    }
  }
}
