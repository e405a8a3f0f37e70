/*
 * Walks a shape group tree and replaces each visited shape with the list of shapes StrokeFactory
 * produces for it. CollectChildren records each replacement list under the shape's child index,
 * and LeaveContainer splices all recorded lists into the group once its children are done, so the
 * indexes stay valid during the walk. On entry the two stacks save the parent's group and slot
 * array, and on exit they restore them, which lets nested groups be handled in turn.
 */
using System.Collections.Generic;

internal sealed class ChildNodeCollector : INodeVisitor2
{
    private ShapeGroup currentGroup;
    private object[] collected;
    private readonly Stack<ShapeGroup> groupStack = new Stack<ShapeGroup>();
    private readonly Stack<object[]> collectedStack = new Stack<object[]>();

    public ChildNodeCollector()
    {
    }

    internal static void Collect(ShapeGroup group)
    {
        ChildNodeCollector collector = new ChildNodeCollector();
        collector.Run(group);
    }

    public override bool SkipNode(HitTestElement element)
    {
        return false;
    }

    public override void EnterContainer(ShapeGroup group)
    {
        groupStack.Push(currentGroup);
        currentGroup = group;
        collectedStack.Push(collected);
        // The array is sized by the child count at entry. Slots for children never passed to
        // CollectChildren stay null, and those children are left in place.
        collected = new object[group.GetChildCount()];
        base.EnterContainer(group);
    }

    public override void CollectChildren(DrawingShape shape)
    {
        LayoutOptions2 options = shape.GetLayoutSource() == null ? new LayoutOptions2() : shape.GetLayoutSource().CreateOptions();
        IList<DrawingShape> shapes = StrokeFactory.Create(shape, new CollectOptions(options, false, false, false)).GetShapes();
        // A null result becomes an empty list, so that shape is removed rather than kept.
        if (shapes == null)
            shapes = new List<DrawingShape>();

        collected[currentGroup.IndexOf(shape)] = shapes;
        base.CollectChildren(shape);
    }

    public override void LeaveContainer(ShapeGroup group)
    {
        // offset tracks how far later children have shifted. Example: children A, B, C, where A
        // maps to two shapes, B is unrecorded and C maps to none. A is replaced by two shapes at 0
        // and 1 (offset 1), B stays, and C is removed from index 3 (offset 0).
        int offset = 0;
        for (int i = 0; i < collected.Length; i++)
        {
            IList<DrawingShape> shapes = (IList<DrawingShape>)collected[i];
            if (shapes != null)
            {
                group.RemoveAt(i + offset);
                int position = i + offset;
                foreach (DrawingShape item in shapes)
                    group.Insert(position++, item);

                offset += shapes.Count - 1;
            }
        }

        currentGroup = groupStack.Pop();
        collected = collectedStack.Pop();
        base.LeaveContainer(group);
    }

    private void Run(ShapeGroup group)
    {
        group.Accept(this);
    }
}
