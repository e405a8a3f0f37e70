/*
 * Chooses and applies the internal margins for a drawing text node before it is rendered. The
 * choice depends on two checks: whether the node has internal margins, and whether its text is
 * vertical.
 */
using ZenbeMex.Layout;

namespace ZenbeMex.PELNELIN;

internal sealed class DrawingTextCustom : DrawingTextBase
{
    internal DrawingTextCustom(RenderNodeFactory f, RenderNodeProps v) : base(f, v) {}

    public override void Render(Renderer r)
    {
        // Prepare runs before any margin query.
        Prepare(r);
        if (HasNoInternalMargins())
        {
            if (IsVerticalText())
            {
                Output().SetInternalMargins(Margins().Horizontal(), Margins().Vertical());
            }
            else
            {
                Output().SetInternalMargins(Margins().Uniform(), null);
            }
        }
        else
        {
            // When margins exist, only one inset value is set, and the second argument stays null.
            MarginValue margin = IsVerticalText() ? Margins().VerticalInset() : Margins().Inset();
            Output().SetInternalMargins(margin, null);
        }
        
        Output().Node(r);
    }
}
