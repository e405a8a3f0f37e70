/// <summary>
/// Represents a link destination
/// </summary>
internal abstract class SlideAction
{
    /// <summary>
    /// Applies this link destination to the target.
    /// </summary>
    [PortingHintAttribute(true)]
    public abstract void Apply(ActionTarget target);

    /// <summary>
    /// Creates the ppt hyperlink.
    /// </summary>
    /// <param name="hyperlinkAction">The hyperlink action.</param>
    /// <returns>Ppt hyperlink.</returns>
    public static SlideAction ReadAction(Hyperlink2 hyperlinkAction)
    {
        // With no action type, the jump type is never consulted. A non-local target becomes a
        // LabelBlock and a local one a KeyedSettingLoader.
        if (hyperlinkAction.GetHyperlinkType() == eif.NoAction)
        {
            if (!hyperlinkAction.GetIsLocal())
            {
                return new LabelBlock(hyperlinkAction.GetTarget());
            }
            else
            {
                return new KeyedSettingLoader(hyperlinkAction.GetTarget());
            }
        }

        switch (hyperlinkAction.GetJumpType())
        {
            case ObjectValue.NoJump:
                return new KeyedSettingLoader(hyperlinkAction.GetTarget());
            case ObjectValue.PageNum:
                // The stored page number has 1 added, so page 0 becomes 1.
                return new KeyedStateRestorer((int)hyperlinkAction.GetPage() + 1);
            case ObjectValue.NextPage:
                return GeneratorTag.CreateBasic();
            case ObjectValue.PreviousPage:
                return GeneratorTag.CreateExtended();
            case ObjectValue.FirstPage:
                return GeneratorTag.CreateMinimal();
            case ObjectValue.LastPage:
            // LastPage and EndShow produce the same action.
            case ObjectValue.EndShow:
                return GeneratorTag.CreateFull();
            case ObjectValue.LastSlideViewed:
                return GeneratorTag.CreateCustom();
            default:
                // Unrecognised jump types return null, so callers must check for it.
                return null;
        }
    }

    /// <summary>
    /// Creates the hyperlink by address.
    /// </summary>
    /// <param name="address">The address.</param>
    /// <returns>Hyperlink.</returns>
    public static SlideAction CreateForAddress(string address)
    {
        return new LabelBlock(address);
    }
}
