/// <summary>
/// Holds the primary, secondary and fallback settings.
/// </summary>
internal sealed class RenderOptions7
{
    /// <summary>  The primary settings. </summary>
    private ColorModelBase primary;

    /// <summary>  The secondary settings. </summary>
    private ItemResolverBase secondary;

    /// <summary>  The fallback settings. </summary>
    private InteriorStyle fallback;

    /// <summary>  Initializes a new instance of the <see cref="RenderOptions7"/> class. </summary>
    internal RenderOptions7()
    {
        SetPrimary(ColorModelBase.CreateDefault());
        SetSecondary(ItemResolverBase.CreateDefaultResolver());
        SetFallback(InteriorStyle.CreateDefault());
    }

    /// <summary>  Initializes a new instance of the <see cref="RenderOptions7"/> class. </summary>
    /// <param name="copy">   The copy. </param>
    internal RenderOptions7(RenderOptions7 copy)
    {
        SetPrimary(copy.GetPrimary());
        SetSecondary(copy.GetSecondary());
        SetFallback(copy.GetFallback());
    }

    /// <summary>  Gets the primary settings. </summary>
    /// <value>   The primary settings. </value>
    internal ColorModelBase GetPrimary()
    {
        return primary;
    }

    /// <summary>  Sets the primary settings. </summary>
    /// <value>   The primary settings. </value>
    private void SetPrimary(ColorModelBase line)
    {
        primary = line;
    }

    /// <summary>  Gets the secondary settings. </summary>
    /// <value>   The secondary settings. </value>
    internal ItemResolverBase GetSecondary()
    {
        return secondary;
    }

    /// <summary>  Sets the secondary settings. </summary>
    /// <value>   The secondary settings. </value>
    private void SetSecondary(ItemResolverBase edge)
    {
        secondary = edge;
    }

    /// <summary>  Gets the fallback settings. </summary>
    /// <value>   The fallback settings. </value>
    internal InteriorStyle GetFallback()
    {
        return fallback;
    }

    /// <summary>  Sets the fallback settings. </summary>
    /// <value>   The fallback settings. </value>
    private void SetFallback(InteriorStyle interior)
    {
        fallback = interior;
    }

    /// <summary>
    /// The command is tried against primary, then secondary, then fallback, and only the first one
    /// that takes it is used.
    /// </summary>
    internal bool TryApply(int cmd, double delta)
    {
        ScalarNode node;
        if (GetPrimary().TryGetChild(cmd, delta, out node))
        {
            ColorModelBase q = node as ColorModelBase;
            // When the child is not of the expected type, false is returned, the setting is left
            // as it was, and later levels are not tried.
            if (q == null)
            {
                return false;
            }

            SetPrimary(q);
            return true;
        }

        if (GetSecondary().TryGetChild(cmd, delta, out node))
        {
            ItemResolverBase q2 = node as ItemResolverBase;
            if (q2 == null)
            {
                return false;
            }

            SetSecondary(q2);
            return true;
        }

        if (GetFallback().TryGetChild(cmd, delta, out node))
        {
            InteriorStyle interior = node as InteriorStyle;
            if (interior == null)
            {
                return false;
            }

            SetFallback(interior);
            return true;
        }

        // False when no level takes the command.
        return false;
    }
}
