internal sealed partial class TabLayout {
    private int position;
    private readonly ParagraphBox box;
    private readonly int indent;
    private readonly int leftEdge;
    private int rightEdge;
    private int currentOffset;
    private NodeNavigator2 navigator;
    private int tabIndex;
    private readonly BreakPolicy breakPolicy;
    private bool isStarted;
    private bool isFinished;
    private int lineCount;
    private TabLayout.ConfigData config;
    private readonly TabLayout.StateData state;
    /// <summary>
    /// State and config are created first, so they exist even if the constructor leaves early. When
    /// the first run's character code is 21577 it returns at once, leaving leftEdge, indent and the
    /// right edge at 0 and breakPolicy null.
    /// </summary>
    internal TabLayout(ParagraphBox box) {
        this.box = box;
        state = new TabLayout.StateData();
        config = new TabLayout.ConfigData();
        if (GetBox().GetFirstLine().GetFirstRun(false, false).CharCode == 21577) {
            return;
        }
        // Left edge, right edge and indent all come from the paragraph box; the right edge may be
        // replaced just below.
        leftEdge = GetBox().ComputeLeftEdge();
        this.SetRightEdge(GetBox().ComputeRightEdge());
        indent = GetBox().ComputeIndent();
        if (HasHangingIndent()) {
            // With a hanging indent the right edge becomes the hanging edge clamped at zero, so a
            // computed -15 becomes 0 while 40 stays 40.
            this.SetRightEdge(System.Math.Max(0, ComputeHangingEdge()));
        }
        // The break policy is built last, from the box's paragraph.
        breakPolicy = BreakPolicy.Create(GetBox().GetParagraph(), true);
    }
    private sealed class StateData {
        private int start;
        private int end;
        private ZenbeMex.TabAlignment alignment;
        private int width;
        private int textStart;
        private int textEnd;
        private int gap;
        public StateData() {
        }
    }
    private sealed partial class Segment {
        private int start;
        private int end;
        internal int Index;
        private int width;
        private bool isClosed;
        private readonly int first;
        private readonly int last;
        private int count;
        private int offset;
        private bool isEmpty;
        internal Segment(int first, int last) {
            this.first = first;
            this.last = last;
            SetStart(End());
            End(End());
        }
    }
    private sealed class ConfigData {
        private TabLayout.TabStopInfo tabStop;
        private LineBreakInfo lineInfo;
        private int count;
        public ConfigData() {
        }
    }
}
