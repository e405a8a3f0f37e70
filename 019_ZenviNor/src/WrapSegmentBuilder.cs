/// <summary>
/// Turns the color stops in SnapshotData into an ordered list of LinearMapping segments, each
/// mapping a position range to a start and end color scaled by alpha. The constructor walks the
/// stops with a SegmentWalker, forward over 0 to 1 or backward from 1 to 0, and adds extra segments
/// by spread mode. Pad and Decal get an open-ended constant segment at each end, and Mirror gets
/// the stops reflected into 1 to 2. FindSegment then returns the first segment whose range holds a
/// position, whichever direction that range runs.
/// </summary>
internal sealed class WrapSegmentBuilder {
    private bool isMask;
    private FloatColor colorScale;
    private readonly System.Collections.Generic.List<LinearMapping> segments;
    public WrapSegmentBuilder(SnapshotData data, bool isMask, float alpha, bool reversed) {
        this.isMask = isMask;
        // Masks are scaled by FloatColor(alpha); other colors are scaled by (1, 1, 1, alpha),
        // which leaves the first three components as they are.
        colorScale = isMask ? new FloatColor(alpha) : new FloatColor(1, 1, 1, alpha);
        segments = new System.Collections.Generic.List<LinearMapping>();
        int max = data.GetBytes().Length;
        // Forward, the stops run from index 0 at position 0 to index max-1 at position 1; reversed
        // swaps both, so 4 stops give startIndex 3 at position 1 and endIndex 0 at position 0.
        int startIndex = reversed ? max - 1 : 0;
        float start = reversed ? 1 : 0;
        int endIndex = max - 1 - startIndex;
        float end = 1 - start;
        if (data.GetSettings() == SpreadMode.Pad || data.GetSettings() == SpreadMode.Decal) {
            // Pad extends the first stop's color and Decal uses FloatColor(0); the segment reaches
            // from infinity on the outer side up to the start position.
            FloatColor zero = data.GetSettings() == SpreadMode.Pad ? this.ToFloatColor(data.GetBytes()[startIndex]) : new FloatColor(0);
            System.Single inf = reversed ? float.PositiveInfinity : float.NegativeInfinity;
            this.GetSegments().Add(new LinearMapping(zero, inf, zero, start));
        } else if (data.GetSettings() == SpreadMode.Mirror && reversed) {
            this.AddMirroredSegments(data, false);
        }
        SegmentWalker walker = new SegmentWalker(data, reversed);
        walker.WalkSegments(new SegmentWalker.SegmentCallback(this.AddSegment));
        if (data.GetSettings() == SpreadMode.Pad || data.GetSettings() == SpreadMode.Decal) {
            // Same as the leading segment, but it takes the end stop's color and runs from the end
            // position out to the opposite infinity.
            FloatColor zero = data.GetSettings() == SpreadMode.Pad ? this.ToFloatColor(data.GetBytes()[endIndex]) : new FloatColor(0);
            System.Single inf = reversed ? float.NegativeInfinity : float.PositiveInfinity;
            this.GetSegments().Add(new LinearMapping(zero, end, zero, inf));
        } else if (data.GetSettings() == SpreadMode.Mirror && !reversed) {
            this.AddMirroredSegments(data, true);
        }
    }
    public System.Collections.Generic.List<LinearMapping> GetSegments() {
        return this.segments;
    }
    public LinearMapping FindSegment(float position) {
        foreach (LinearMapping segment in this.GetSegments()) {
            // Ends are inclusive, so a position on a shared boundary returns the earlier segment;
            // null means no segment covers it.
            if (WrapSegmentBuilder.IsInRange(position, segment.GetStart(), segment.GetEnd())) {
                return segment;
            }
        }
        return null;
    }
    private static bool IsInRange(float pos, float intervalBegin, float intervalEnd) {
        // A range given high to low, such as 1 down to 0 in reversed mode, is checked as [end,
        // begin]; for example, 0.5 against begin 1 and end 0 is true.
        if (intervalBegin < intervalEnd) {
            return pos >= intervalBegin && pos <= intervalEnd;
        }
        if (!(pos >= intervalEnd)) {
            return false;
        }
        return pos <= intervalBegin;
    }
    private void AddMirroredSegments(SnapshotData data, bool reversed) {
        SegmentWalker walker = new SegmentWalker(data, reversed);
        walker.WalkSegments(new SegmentWalker.SegmentCallback(this.AddMirroredSegment));
    }
    private FloatColor ToFloatColor(Color3 color) {
        return new FloatColor(color, this.isMask == false) * this.colorScale;
    }
    private void AddSegment(Color3 startColor, Color3 endColor, float startPos, float endPos) {
        this.GetSegments().Add(new LinearMapping(this.ToFloatColor(startColor), startPos, this.ToFloatColor(endColor), endPos));
    }
    private void AddMirroredSegment(Color3 startColor, Color3 endColor, float startPos, float endPos) {
        // Reflects about 1, so 0.25 to 0.5 becomes 1.75 to 1.5; a segment that collapses to one
        // point is dropped.
        float invStart = 2 - startPos;
        float invEnd = 2 - endPos;
        if (invStart != invEnd) {
            this.GetSegments().Add(new LinearMapping(this.ToFloatColor(startColor), invStart, this.ToFloatColor(endColor), invEnd));
        }
    }
}
