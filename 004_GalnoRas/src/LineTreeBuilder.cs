/*
 * Copies a drawing element tree into a new tree through a visitor, cloning containers and leaves
 * and merging runs of adjacent StyledText that look the same. Containers are cloned on Visit,
 * pushed on a stack and popped on Leave. Leaves and flushed text go to the container on top of the
 * stack. A StyledText waits in pendingText until a text that cannot merge, a leaf or a container
 * boundary flushes it, so runs merge only inside one container.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class LineTreeBuilder : NodeVisitor {
    /// <summary>
    /// Run waiting to be merged with the next StyledText or flushed to the current container; null
    /// when nothing is buffered.
    /// </summary>
    private StyledText pendingText;
    private readonly bool joinTextsWithSameFormat;
    /// <summary>
    /// First container opened; stays null if the walk meets no container node, and Build then
    /// returns null.
    /// </summary>
    private ElementBase root;
    private readonly Stack<ElementBase> containers = new Stack<ElementBase>();
    private readonly float[] firstMatrix = new float[6];
    private readonly float[] secondMatrix = new float[6];

    private LineTreeBuilder(bool joinTextsWithSameFormat) {
        this.joinTextsWithSameFormat = joinTextsWithSameFormat;
    }

        public static ElementBase Build(DrawingElement2 root, bool joinTextsWithSameFormat) {
            var generator = new LineTreeBuilder(joinTextsWithSameFormat);
            root.Accept(generator);
            return generator.root;
        }
        public override void Visit(SizeDescriptor node) {
            OpenContainer(node);
        }
        public override void Leave(SizeDescriptor node) {
            CloseContainer();
        }

        public override void Visit(Footer2 node) {
            OpenContainer(node);
        }
        public override void Leave(Footer2 node) {
            CloseContainer();
        }

        public override void Visit(NamedIndexNode node) {
            OpenContainer(node);
        }
        public override void Leave(NamedIndexNode node) {
            CloseContainer();
        }

        /// <summary>
        /// Empty groups get no container of their own, so their children go to the enclosing
        /// container. IsEmptyGroup must give the same answer in Leave, or pushes and pops would not
        /// pair up.
        /// </summary>
        public override void Visit(CloneableNode node) {
            if (!IsEmptyGroup(node)) {
                OpenContainer(node);
            }
        }
        public override void Leave(CloneableNode node) {
            if (!IsEmptyGroup(node)) {
                CloseContainer();
            }
        }

        public override void Visit(DrawingShape node) {
            AddLeaf(node);
        }
        public override void Visit(AnnotationShape node) {
            AddLeaf(node);
        }
        public override void Visit(BookmarkAnchor node) {
            AddLeaf(node);
        }
        public override void Visit(FieldNode node) {
            AddLeaf(node);
        }
        public override void Visit(PositionedLayoutElement node) {
            AddLeaf(node);
        }
        public override void Visit(PositionedItem node) {
            AddLeaf(node);
        }
        public override void Visit(TextLayoutItem node) {
            AddLeaf(node);
        }
        public override void Visit(TextElement2 node) {
            AddLeaf(node);
        }

        /// <summary>
        /// A new run starts when nothing is pending or the texts cannot merge; otherwise the
        /// pending run grows by concatenation.
        /// </summary>
        public override void Visit(StyledText wat) {
            if (pendingText == null || !this.CanMerge(pendingText, wat)) {
                SetPendingText(wat);
            } else {
                pendingText = Merge(pendingText, wat);
            }
        }

        /// <summary>
        /// Empty when anbw() is zero, or when the group is not visible and also has no target, no
        /// style, no format whose aqbw() is false, and is not locked.
        /// </summary>
        private static bool IsEmptyGroup(CloneableNode group) {
            if (group.anbw() == 0) return true;

            if (group.IsVisible()) return false;

            var bg = group.Format() != null && !(group.Format().aqbw());
            return group.Target() == null && group.Style() == null && !bg && !group.IsLocked();
        }
        private static StyledText Merge(StyledText first, StyledText second) {
            var sb = new StringBuilder();
            sb.Append(first.__n3b11f0bb5faca59a9fc1d47e());
            sb.Append(second.__n3b11f0bb5faca59a9fc1d47e());
            string str = sb.ToString();

            // With GetNormalizeUnicode set, the second text lies to the left (see AreAdjacent), so
            // the merged run starts at its location. Widths add, and the first text's height,
            // font, colors and rotation are kept.
            var start = first.GetNormalizeUnicode() ? second.GetLocation() : first.GetLocation();
            var size = new System.Drawing.SizeF(first.GetSize().Width + second.GetSize().Width, first.GetSize().Height);
            var result = new StyledText(first.GetFont(), first.GetFillColor(), first.GetOutlineColor(), start, str, size, first.GetRotation(), first.GetNormalizeUnicode());

            result.SetTarget(first.Target() != null ? first.Target().Clone() : null);

            result.SetFormat(first.Format() != null ? first.Format().aqck() : null);

            return result;
        }
        private bool CanMerge(StyledText first, StyledText second) {
            var isSameStyle = this.HaveSameStyle(first, second) && AreAdjacent(first, second);
            // With joining enabled, texts merge only if both or neither begin with two spaces.
            if (isSameStyle && this.joinTextsWithSameFormat) {
                isSameStyle = StartsWithDoubleSpace(first) == StartsWithDoubleSpace(second);
            }
            return isSameStyle;
        }
        private static bool StartsWithDoubleSpace(StyledText wat) {
            return wat.__n3b11f0bb5faca59a9fc1d47e().StartsWith("  ", StringComparison.Ordinal);
        }
        /// <summary>
        /// Without GetNormalizeUnicode, the first text's right edge must meet the second's X; with
        /// it, the second's right edge must meet the first's X. For example, a first text at X 10
        /// with width 5 gives 15, which aswf compares with the second X using 0.01. The Y values
        /// are compared the same way.
        /// </summary>
        private static bool AreAdjacent(StyledText first, StyledText second) {
            bool horizontalFlag;
            if (!first.GetNormalizeUnicode()) {
                horizontalFlag = FloatComparer.aswf(first.GetLocation().X + first.GetSize().Width, second.GetLocation().X, 0.01);
            } else {
                horizontalFlag = FloatComparer.aswf(first.GetLocation().X, second.GetLocation().X + second.GetSize().Width, 0.01);
            }

            var verticalFlag = FloatComparer.aswf(first.GetLocation().Y, second.GetLocation().Y, 0.01);

            return horizontalFlag && verticalFlag;
        }
        private bool HaveSameStyle(StyledText first, StyledText second) {
            // Font, shadow and target must be the same object references, not merely equal values.
            if (HaveSameFont(first, second) && (object)first.GetShadow() == (object)second.GetShadow() && (object)first.Target() == (object)second.Target()) {
                return this.AreSameTransform(first.Format(), second.Format());
            }
            return false;
        }
        /// <summary>
        /// True when aqby holds for both matrices and false when aqcc holds for either. Otherwise
        /// elements 0, 1, 2 and 5 are compared pairwise with aswe, aswf must hold for element 3 of
        /// both, and element 4 is not looked at. The two buffers are overwritten on every call.
        /// </summary>
        private bool AreSameTransform(TransformMatrix first, TransformMatrix second) {
            if (TransformMatrix.aqby(first) && TransformMatrix.aqby(second)) return true;
            
            if (first.aqcc() || second.aqcc()) return false;

            first.aqby(firstMatrix);
            second.aqby(secondMatrix);
            var result = FloatComparer.aswe(firstMatrix[0], secondMatrix[0]) &&
                         FloatComparer.aswe(firstMatrix[1], secondMatrix[1]) &&
                         FloatComparer.aswe(firstMatrix[2], secondMatrix[2]) &&
                         (FloatComparer.aswf(firstMatrix[3]) ? FloatComparer.aswf(secondMatrix[3]) : false) &&
                         FloatComparer.aswe(firstMatrix[5], secondMatrix[5]);

            return result;
        }
        private static bool HaveSameFont(StyledText first, StyledText second) {
            return first.GetNormalizeUnicode() == second.GetNormalizeUnicode() &&
                   (object)first.GetFont() == (object)second.GetFont() &&
                   first.GetFillColor() == second.GetFillColor() &&
                   FloatComparer.aswe(first.GetRotation(), second.GetRotation());
        }
        /// <summary>
        /// Passes the buffered run to the current container through anbv, then buffers the given
        /// text; passing null only flushes.
        /// </summary>
        private void SetPendingText(StyledText wat) {
            if (pendingText != null) {
                Current().anbv(pendingText);
            }

            pendingText = wat;
        }
        /// <summary>
        /// A leaf breaks a text run, and a clone goes into the new tree instead of the visited
        /// node.
        /// </summary>
        private void AddLeaf(DrawingElement2 marbles) {
            SetPendingText(null);

            var marbles_clone = marbles.Clone();
            Current().anbv(marbles_clone);
        }

        private void OpenContainer(ElementBase Donut) {
            SetPendingText(null);

            // The value returned by anbv(false) is what enters the new tree. The first one becomes
            // root and has no parent; later ones attach to the container on top of the stack.
            var floydClone = Donut.anbv(false);
            // root
            if (root == null) {
                root = floydClone;
            }

            if (containers.Count > 0) {
                Current().anbv(floydClone);
            }

            containers.Push(floydClone);
        }

        /// <summary>
        /// Pending text is flushed first so that it lands inside this container. When anbw() is
        /// zero and bqpp() is non-null, bqpp().anbw is called with the container and the result is
        /// passed to bqpp().anbv before the pop.
        /// </summary>
        private void CloseContainer() {
            SetPendingText(null);
            if (Current().anbw() == 0) {
                if (Current().bqpp() != null) {
                    Current().bqpp().anbv(Current().bqpp().anbw(Current()));
                }
            }

            containers.Pop();
        }

        /// <summary>
        /// Stack.Peek throws InvalidOperationException when no container is open, for example for a
        /// leaf outside every container.
        /// </summary>
        private ElementBase Current() {
            return containers.Peek();
        }
}
