/*
 * Node forms a tree over SequenceMatcher. Each node keeps its parent, a children array with a
 * separate childCount, and a depth. Encoder is the OpcodeEmitter helper that holds the target
 * range, the needFormat flag, the shared root Node and its working state. It passes its row and
 * column limits on to SpanClipper.
 */
using System.Diagnostics;

internal sealed partial class OpcodeEmitter : StatusReaderBase
{
    private sealed class Node : SequenceMatcher
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Node parent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int childCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Node[] children;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int depth = -1;

        /// <summary>
        /// A node made with a capacity gets a fresh parentless Node as its parent, so its own
        /// parent is never null, and its depth stays -1.
        /// </summary>
        internal Node(int capacity)
            : base(capacity)
        {
            parent = new Node();
        }

        private Node()
            : base(4)
        {
            parent = null;
        }

        /// <summary>
        /// A child node takes its depth from level, and its base call passes the parent together
        /// with false.
        /// </summary>
        private Node(Node parentNode, int level)
            : base(parentNode, false)
        {
            parent = parentNode;
            depth = level;
        }
    }
    private sealed partial class Encoder : SpanClipper
    {
        private readonly CellRange6 range;

        private readonly bool needFormat;

        private readonly Node root;

        private readonly SortedLongList positions = new SortedLongList(4);

        private readonly DistanceCoder distances = new DistanceCoder(4);

        private CellRange6 currentRange;

        private RectangleSet rectangles;

        private int[] buffer = new int[8];

        private bool started;

        private bool changed;

        internal Encoder(CellRange6 range, bool param, Node parent, int maxRows, int maxCols)
            : base(maxRows, maxCols)
        {
            this.range = range;
            needFormat = param;
            root = parent;
        }
    }
}
