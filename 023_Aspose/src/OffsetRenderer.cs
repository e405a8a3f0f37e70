using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Handles a record by casting the state to NUi and offsetting the context's window by its v() and
/// d() values, truncated to int.
/// </summary>
internal sealed class OffsetRenderer : FactoryBase2
{
    public OffsetRenderer()
    {
    }

    internal override RenderResult ApplyOffset(ParentState state, Graphics graphics, MetafileDeviceContext context)
    {
        NUi record = (NUi)state;
        context.GetWindow().Offset((int)record.v(), (int)record.d());
        return RenderResult.iqw();
    }
}
