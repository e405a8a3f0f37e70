/*
 * Layout story for a chain of linked text box shapes. Child getters delegate to the story's first
 * child (GetFirst) and return null or an empty list when it is missing, while the setters call
 * through without that check. ApplySizes first runs SyncFrames to make the frame chain match the
 * shape chain, then gives each frame the size at the same index and marks the ones that changed. A
 * guard flag turns a nested ApplySizes call into a warning.
 */
using System.Collections.Generic;

internal sealed class TextboxStory : BlockParent
{
    private bool isApplyingSizes;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly LinkedShape sourceShape;

    internal TextboxStory(LinkedShape shape) : base(shape.aqwz())
    {
        this.sourceShape = shape;
    }

    internal override ZenbeMex.StoryType StoryKind()
    {
        return ZenbeMex.StoryType.Textbox;
    }

    internal override bool IsEmpty2()
    {
        // Always reports non-empty, even with no frames.
        return false;
    }

    internal override LayoutEntity2 GetFirstChild()
    {
        if (this.GetFirst() != null)
        {
            return this.GetFirst().GetFirstChild();
        }
        return null;
    }

    internal override void SetFirstChild(LayoutEntity2 child)
    {
        this.GetFirst().SetFirstChild(child);
    }

    internal override LayoutEntity2 GetLastChild()
    {
        if (this.GetFirst() != null)
        {
            return this.GetFirst().GetLastChild();
        }
        return null;
    }

    internal override void SetLastChild(LayoutEntity2 child)
    {
        this.GetFirst().SetLastChild(child);
    }

    internal override CellItem CreateSelection(
        LayoutEntity2 entity)
    {
        // Selections are not supported for this story type.
        throw new System.InvalidOperationException();
    }
    
    internal override System.Collections.Generic.IList<LayoutEntity2> GetChildrenBetween(
        LayoutEntity2 first, LayoutEntity2 last)
    {
        if (this.GetFirst() == null)
        {
            // A fresh empty list rather than null when there is no first child.
            System.Collections.Generic.IList<LayoutEntity2> children = new System.Collections.Generic.List<LayoutEntity2>();
            return children;
        }
        return this.GetFirst().GetChildrenBetween(first, last);
    }

    internal LinkedShape GetSourceShape()
    {
        return this.sourceShape;
    }
    
    internal void ApplySizes(System.Drawing.SizeF[] sizes)
    {
        // A nested call only emits a warning and returns without changing any frame.
        if (isApplyingSizes)
        {
            WarningFormatter.EmitWarning(this.aqwz().elbz(), StringTable2.Lookup(-2076977861), this);
            return;
        }
        try
        {
            isApplyingSizes = true;
            this.SyncFrames();
            int index = 0;
            // Walks frames through PreviousLink and stops at the shorter of the two: 3 sizes over
            // 2 frames set only 2 frames.
            for (LayoutEntity2 entity = this.GetFirst().GetFirstChild();
                index < sizes.Length && entity != null; index++, entity = entity.PreviousLink())
            {
                // dpsf turns each float size into the integer units the entity compares against.
                int width = UnitConverter.dpsf(sizes[index].Width);
                int height = UnitConverter.dpsf(sizes[index].Height);
                if (width != entity.Width() || height != entity.Height())
                {
                    // Width goes to SetWidthHint and height to SetIndex.
                    entity.SetWidthHint(width);
                    entity.SetIndex(height);
                    entity.SetFlag(ChangeFlags.egoxb);
                    // Called once for each frame whose size changed.
                    this.yff();
                }
            }
            // Runs after the loop even when no frame changed.
            base.aqxb(null);
        }
        finally
        {
            // Resetting in finally keeps an exception from leaving later calls stuck on the
            // warning path.
            isApplyingSizes = false;
        }
    }

    private void SyncFrames()
    {
        LinkedShape shape = this.GetSourceShape();
        // The first child must be a TextBoxFrame for this cast to succeed.
        TextBoxFrame frame = (TextBoxFrame)this.GetFirstChild();
        // With no frames yet, the source shape's eeol() supplies the first one.
        if (frame == null)
        {
            this.GetFirst().yfb(null, null,
                    (LayoutEntity2)(frame = shape.eeol()),
                    false);
        }
        LinkedShape current = shape;
        // Walks shapes through eeoe and frames through PreviousLink in step: 3 linked shapes with
        // 1 frame gain 2 new frames, while 1 shape with 3 frames loses the last 2.
        while (true)
        {
            if (current.eeoe() != null &&
                frame.PreviousLink() == null)
            {
                this.GetFirst().yfb(frame, null,
                    current.eeoe().eeol(), false);
            }
            else if (current.eeoe() == null)
            {
                // Once the shape chain ends, every frame after the current one is removed.
                while (frame.PreviousLink() != null)
                {
                    this.GetFirst().yff(frame.PreviousLink());
                }
                return;
            }
            current = current.eeoe();
            frame = (TextBoxFrame)frame.PreviousLink();
        }
    }

    internal TextboxStory CreateCopy(LinkedShape shape)
    {
        // The target shape supplies the new story through cldc(true), and this story's tree is
        // then copied into it.
        TextboxStory copy = shape.cldc(true);
        TreeCloner.CopyTree(this, copy);
        return copy;
    }

    internal override TokenHandlerBase GetOrCreateStoryNode()
    {
        // Creates the child collection on first request, so later calls return the same one.
        if (base.GetOrCreateStoryNode() == null)
        {
            base.aqxc(new TextboxStory.ChildCollection(this));
        }
        return base.GetOrCreateStoryNode();
    }

    private sealed class ChildCollection : TokenHandlerBase
    {
        internal ChildCollection(TextboxStory story) : base(story)
        {
        }
    }
}
