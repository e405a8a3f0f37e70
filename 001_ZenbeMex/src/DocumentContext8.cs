/*
 * Abstract story node. It reports its node type as Story, keeps previous and next story links
 * typed as CellItem, and creates the concrete subclass for each StoryType. It also caches a layout
 * entity taken from its last paragraph's last span, registering itself on that span through
 * SetShading until ReleaseAdapter clears the cache.
 */
using System;

using ZenbeMex;

internal abstract class DocumentContext8 : LinkedNodeBase
{
    protected DocumentContext8()
    {
    }

    internal override NodeKind9 NodeType()
    {
        return NodeKind9.Story;
    }

    internal override CellItem Accept(LayoutEntity2 d)
    {
        return this.GetSpanParent().yfe(d);
    }

    internal override LayoutEntity2 GetPreviousStory()
    {
        return this.previousStory;
    }

    /// <summary>
    /// Because of the cast, a neighbour that is not a CellItem throws InvalidCastException; null is
    /// stored as is.
    /// </summary>
    internal override void SetPreviousStory(LayoutEntity2 d)
    {
        this.previousStory = (CellItem)d;
    }

    internal override LayoutEntity2 GetNextStory()
    {
        return this.nextStory;
    }

    internal override void SetNextStory(LayoutEntity2 d)
    {
        this.nextStory = (CellItem)d;
    }

    internal StoryType GetStoryType()
    {
        return this.GetTypedNode().StoryKind();
    }

    internal DocumentContext8 GetNextStoryNode()
    {
        return (DocumentContext8)this.dnwt();
    }

    internal DocumentContext8 GetPrevStoryNode()
    {
        return (DocumentContext8)this.dnwv();
    }

    /// <summary>
    /// Assumes the span parent is a BlockParent; GetStoryType relies on this cast.
    /// </summary>
    internal BlockParent GetTypedNode()
    {
        return (BlockParent)this.GetSpanParent();
    }

    /// <summary>
    /// All six header and footer kinds share one class, and all six separator and notice kinds
    /// share another; any other value throws ArgumentOutOfRangeException.
    /// </summary>
    internal static DocumentContext8 CreateStory(StoryType d)
    {
        switch (d)
        {
            case StoryType.MainText:
                return new BoundsInfo();
            case StoryType.EvenPagesHeader:
            case StoryType.PrimaryHeader:
            case StoryType.EvenPagesFooter:
            case StoryType.PrimaryFooter:
            case StoryType.FirstPageHeader:
            case StoryType.FirstPageFooter:
                return new HeaderFooterStory();
            case StoryType.Footnotes:
                return new PrototypeItem();
            case StoryType.Endnotes:
                return new RowNode();
            case StoryType.Comments:
                return new BoxMetrics();
            case StoryType.Textbox:
                return new TextboxStory2();
            case StoryType.FootnoteSeparator:
            case StoryType.FootnoteContinuationSeparator:
            case StoryType.FootnoteContinuationNotice:
            case StoryType.EndnoteSeparator:
            case StoryType.EndnoteContinuationSeparator:
            case StoryType.EndnoteContinuationNotice:
                return new SeparatorStory();
        }
        throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076978487));
    }

    /// <summary>
    /// The first call needs the last child to be a ParagraphBox whose last span is a
    /// ParagraphSectionState. Later calls return the cached entity without checking again, so a
    /// changed last paragraph is not seen until ReleaseAdapter runs.
    /// </summary>
    protected LayoutEntity GetAdapter()
    {
        if (this.spanEntity == null)
        {
            ParagraphSectionState ves = (ParagraphSectionState)((ParagraphBox)this.GetLast()).GetLastSpan();
            this.spanEntity = ves.GetAltParent();
            ves.SetShading(this);
        }
        return this.spanEntity;
    }

    /// <summary>
    /// Reads the owner key directly and ignores the cached entity.
    /// </summary>
    public ParagraphSectionState GetAdapterOrNull()
    {
        return this.GetOwnerKey() as ParagraphSectionState;
    }

    /// <summary>
    /// With nothing cached, only the field is reset.
    /// </summary>
    protected void ReleaseAdapter()
    {
        if (this.spanEntity != null)
        {
            this.spanEntity.SetShading(null);
        }
        this.spanEntity = null;
    }

    private CellItem previousStory;

    private CellItem nextStory;

    private LayoutEntity spanEntity;
}
