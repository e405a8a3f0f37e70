/*
 * Turns a shape and its children into one ShapeGroup. The group receives, in this order: the
 * result of ShapeConverter3.ConvertShapeWithFrame; one rendered drawable for each child whose feqe
 * result is a TextFrameShape; and the result of ShapeConverter3.ConvertShape. Both converter calls
 * use a ContextSource over the input and the stored proxy. Each frame can first pass through dtj,
 * and it then gets hyperlink data from its border settings.
 */
namespace ZenbeMex.Internal
{
    using ZenbeMex;
    using ZenbeMex.Drawing;

    internal sealed class ShapeNodeConverter
    {
        private readonly TopLevelFormatProxy formatProxy;

        internal ShapeNodeConverter(TopLevelFormatProxy proxy)
        {
            this.formatProxy = proxy;
        }

        public Drawable ConvertShape(BuildInput input, ShapeBase shape, bool transform)
        {
            if (shape == null)
            {
                // A null shape gives an empty group instead of an exception.
                return new ShapeGroup(null);
            }
            TextFrameShape frame;
            ShapeGroup group;
            Drawable drawable;
            ContextSource context = new ContextSource(input, formatProxy);
            group = new ShapeGroup(null);
            group.ahsr(ShapeConverter3.ConvertShapeWithFrame(context));
            dtj transformer = new dtj(input, formatProxy);
            // Every child is cast to ShapeBase, so a child of another type raises
            // InvalidCastException. Children whose feqe result is not a TextFrameShape add
            // nothing.
            foreach (Node child in shape.GetChildNodes(NodeType.Any, false))
            {
                frame = ((ShapeBase)child).feqe() as TextFrameShape;
                if (frame != null)
                {
                    // When the flag is set, the frame that dtj returns replaces the original for
                    // layout.
                    if (transform)
                    {
                        frame = transformer.axai(frame);
                    }
                    ShapeLayout3 layout = new ShapeLayout3(frame, true);
                    drawable = layout.RenderShape(input);
                    drawable = AttachDisplayInfo(frame, drawable);
                    group.ahsr(drawable);
                }
            }
            // This is added after the frames, so its output comes last in the group.
            group.ahsr(ShapeConverter3.ConvertShape(context));
            return group;
        }

        private static Drawable AttachDisplayInfo(TextFrameShape frame, Drawable drawable)
        {
            // If any link in the dqgy, dkrv, ajtp chain is null, the drawable is returned
            // unchanged.
            if (frame.dqgy() == null || frame.dqgy().dkrv() == null || frame.dqgy().dkrv().ajtp() == null)
            {
                return drawable;
            }
            BorderSettings settings = frame.dqgy().dkrv().ajtp();
            BoundsCalculator calculator = new BoundsCalculator();
            // Bounds are measured on the drawable before any wrapping, so they match its own
            // extent.
            HyperlinkData data = new HyperlinkData(calculator.dtwu(drawable), settings.aevv(), settings.aevw(), settings.aevx());
            ShapeGroup group = (drawable as ShapeGroup);
            // An existing group takes the data directly. Any other drawable is wrapped in a new
            // group to carry it.
            if (group != null)
            {
                group.bcgl(data);
                return drawable;
            }
            ShapeGroup wrapper = new ShapeGroup(null);
            wrapper.ahsr(drawable);
            wrapper.bcgl(data);
            return wrapper;
        }
    }
}
