/*
 * Gives the state a new empty GraphicsPath only when it has none, and then sets its last position
 * to its current position.
 */
using System.Drawing.Drawing2D;

internal sealed class GraphicsPathInitializer : FigureClosingBase
{
    public GraphicsPathInitializer()
    {
    }

    public override void EnsureGraphicsPath(Record2 record, GraphicsState3 state)
    {
        if (state.GetPath() == null)
        {
            state.SetPath(new GraphicsPath());
            state.SetLastPosition(state.GetPosition());
        }
    }
}
