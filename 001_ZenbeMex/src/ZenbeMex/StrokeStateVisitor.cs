/*
 * Walks a layout tree and builds a copy of its groups and shapes, giving each copied shape a fill
 * built from the given stroke width and, when it was stroked, a black stroke. Groups are tracked
 * on a stack whose bottom is a root group created in the constructor, and RunVisitor returns that
 * root once every begin has been matched by an end. Each item is inserted at index 0 of the
 * current group, so children end up in reverse visiting order: shapes A then B give [B, A]. All
 * clones share one clone map, so an object reached twice maps to the same clone.
 */
namespace ZenbeMex
{
    internal sealed class StrokeStateVisitor : NodeVisitor2
    {
        private readonly float strokeWidth;

        private readonly bool translucent;

        private readonly System.Collections.Generic.Dictionary<object, object> cloneMap;

        /// <summary>
        /// The bottom entry is the root group returned by RunVisitor; the top is the group that new
        /// items go into.
        /// </summary>
        private readonly System.Collections.Generic.Stack<GroupShape4> groups = new System.Collections.Generic.Stack<GroupShape4>();

        private StrokeStateVisitor(float strokeWidth, bool translucent)
        {
            groups.Push(new GroupShape4(null));
            this.strokeWidth = strokeWidth;
            this.translucent = translucent;
            cloneMap = new System.Collections.Generic.Dictionary<object, object>();
        }

        public static GroupShape4 RunVisitor(LayoutNode2 node, float strokeWidth, bool translucent)
        {
            StrokeStateVisitor visitor = new StrokeStateVisitor(strokeWidth, translucent);
            node.Accept(visitor);
            return visitor.CurrentGroup();
        }

        public override void VisitGroupBegin(GroupShape4 group)
        {
            // The group is cloned for its own settings and then cleared, so that its children come
            // only from the visits that follow.
            GroupShape4 copy = (GroupShape4)group.Clone(cloneMap);
            copy.Clear();
            PushGroup(copy);
        }

        public override void VisitGroupEnd(GroupShape4 group)
        {
            PopGroup();
        }

        public override void VisitShape(DrawingShape shape)
        {
            DrawingShape copy = (DrawingShape)shape.Clone(cloneMap);
            // Only shapes whose clone already has a stroke get a new black stroke.
            AddShape(copy, copy.GetStroke() != null);
        }

        public override void VisitField(ImageNode2 image)
        {
            // An image becomes a new shape from its bounds and is always given a black stroke.
            DrawingShape shape = DrawingShape.ApplyTransform(image.GetBounds());
            AddShape(shape, true);
        }

        private void AddShape(DrawingShape shape, bool hasStroke)
        {
            AddShape(shape, hasStroke, 0);
        }

        private void AddShape(DrawingShape shape, bool hasStroke, int index)
        {
            if (hasStroke)
            {
                shape.SetStroke(new ShadingEffect(ColorValue.Black));
            }
            // With translucent set, the fill uses a color built from 30 and black instead of plain
            // gray.
            ColorValue color = translucent ? new ColorValue(30, ColorValue.Black) : ColorValue.Gray;
            shape.SetFill(new StrokeStyle(color, strokeWidth));
            shape.GetFill().SetLineJoin(System.Drawing.Drawing2D.LineJoin.Round);
            CurrentGroup().Insert(index, shape);
        }

        private void PushGroup(GroupShape4 group)
        {
            CurrentGroup().Insert(0, group);
            groups.Push(group);
        }

        private void PopGroup()
        {
            GroupShape4 group = groups.Pop();
            // The index is taken before any removal, for use by both branches below.
            int index = CurrentGroup().IndexOf(group);
            if (group.GetChildCount() == 0)
            {
                // A group that received no children is removed from its parent instead of being
                // kept empty.
                CurrentGroup().RemoveAt(index);
                return;
            }
            if (group.GetSecond() != null)
            {
                // A shape made from the group's GetSecond path goes in at the group's own index,
                // just before the group in the parent's children, and gets no black stroke.
                AddShape(new DrawingShape(group.GetSecond().CreatePath()), false, index);
            }
        }

        private GroupShape4 CurrentGroup()
        {
            return groups.Peek();
        }
    }
}
