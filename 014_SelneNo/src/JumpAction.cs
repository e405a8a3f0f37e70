/*
 * Builds the action object for a page link and leaves the output to each subclass's Apply, which
 * writes to a PostScript writer.
 */
using Aspose.Rendering;

internal abstract class JumpAction
{
    [PortingFlag(true)]
    public abstract void Apply(PostScriptWriter writer);

    protected JumpAction()
        : base()
    {
    }

    public static JumpAction Create(PageLink jumpInfo)
    {
        // Kind 0 bypasses the jump type entirely: the link target becomes a NamedEntryWriter, or a
        // NamedImageLoader when the link is internal.
        if (jumpInfo.ReadKind() == 0)
        {
            if (!jumpInfo.ReadIsInternal())
            {
                return new NamedEntryWriter(jumpInfo.ReadTarget());
            }

            return new NamedImageLoader(jumpInfo.ReadTarget());
        }

        switch (jumpInfo.ReadJumpType())
        {
            case Aspose.Rendering.GarmenixJumpType.NoJump:
                return new NamedImageLoader(jumpInfo.ReadTarget());
            case Aspose.Rendering.GarmenixJumpType.PageNum:
                // The page number is shifted up by one, so a stored 0 becomes 1.
                return new KeyedSlot(jumpInfo.ReadPageNumber() + 1);
            case Aspose.Rendering.GarmenixJumpType.NextPage:
                return NavigationJumpAction.NextPage();
            case Aspose.Rendering.GarmenixJumpType.PreviousPage:
                return NavigationJumpAction.PreviousPage();
            case Aspose.Rendering.GarmenixJumpType.FirstPage:
                return NavigationJumpAction.FirstPage();
            case Aspose.Rendering.GarmenixJumpType.LastPage:
            // EndShow shares the last-page action.
            case Aspose.Rendering.GarmenixJumpType.EndShow:
                return NavigationJumpAction.LastPage();
            case Aspose.Rendering.GarmenixJumpType.LastSlideViewed:
                return NavigationJumpAction.LastViewedPage();
            default:
                // Jump types not listed above yield null, so callers must check the result.
                return null;
        }
    }

    public static JumpAction CreateFromText(string address)
    {
        return new NamedEntryWriter(address);
    }
}
