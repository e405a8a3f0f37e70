/*
 * Represents one part of a comment story that belongs to a CommentParts owner, which supplies its
 * kind, its author initial and the first, second and third parts used as its siblings. The shading
 * context is resolved lazily from the first part's ancestors and then cached. Clone builds a story
 * in a fresh owner and carries over the marked value and the index, but not the flagged value.
 */
using System;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class CommentStory : IndexedValue
{
  private bool isMarked;
  private CommentParts parts;
  [xxb]
  [Link]
  private DocumentContext8 shading;
  private int index;
  private bool isFlagged;

  internal CommentStory(CommentParts parts)
    : base(0)
  {
    this.parts = parts;
  }

  internal override bool IsCollapsed() => true;

  internal override StoryType GetStoryType() => StoryType.Comments;

  internal override FieldState GetDirection() => this.parts.GetPartKind(this);

  internal override LayoutEntity Clone()
  {
    // Only a marked story can be cloned; an unmarked one throws before any new owner is created.
    if (!this.IsMarked())
      throw new InvalidOperationException(StringTable2.Lookup(-2076977989));
    CommentParts commentParts = new CommentParts();
    CommentStory story = commentParts.CreatePart(FieldState.Start);
    this.CopyTo((LayoutEntity) story);
    story.SetMarked(this.IsMarked());
    story.SetIndex2(this.Index());
    ((BoxMetrics) this.GetShading()).elzp((LayoutEntity) story);
    return (LayoutEntity) story;
  }

  [DisplayName]
  internal CommentStory PrevSibling() => this.parts.GetSecondPart();

  [DisplayName]
  internal CommentStory NextSibling4() => this.parts.GetThirdPart();

  [DisplayName]
  internal CommentStory FirstInStory() => this.parts.GetFirstPart();

  internal override DocumentContext8 GetShading()
  {
    // Shading is resolved only once a span parent exists; before that, null is returned and
    // nothing is cached, so a later call tries again.
    if (this.shading == null && this.GetSpanParent() != null)
      this.shading = this.FirstInStory().GetAltParent().GetSpanParent().dnxe();
    return this.shading;
  }

  internal override void SetShading(DocumentContext8 shading) => this.shading = shading;

  internal override LayoutEntity GetLinkedEntity()
  {
    // A story that is the owner's second part links to the third part, and the third links to the
    // second; any other story gets null.
    if (this == this.PrevSibling())
      return (LayoutEntity) this.NextSibling4();
    return this == this.NextSibling4() ? this.PrevSibling() : (LayoutEntity) null;
  }

  internal override void SetLinkedEntity(LayoutEntity entity)
  {
  }

  internal string Author() => this.parts.GetAuthorInitial();

  [DisplayName]
  internal bool IsFirst() => this == this.FirstInStory();

  internal int Index() => this.index;

  internal void SetIndex2(int index) => this.index = index;

  internal CommentParts GetOwner() => this.parts;

  internal bool IsMarked() => this.isMarked;

  internal void SetMarked(bool value) => this.isMarked = value;

  internal bool IsFlagged2() => this.isFlagged;

  internal void SetFlagged2(bool value) => this.isFlagged = value;
}
