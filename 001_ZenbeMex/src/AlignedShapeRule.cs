internal sealed partial class AlignedShapeRule : DualFrameMatcher {
    public AlignedShapeRule(ParagraphBoundsGroup left, ParagraphBoundsGroup right) : base(left, right) { }

    /// <summary>
    /// Returns true when either frame yields no element, or when both found elements are
    /// ColumnGroup. Otherwise the two left edges must lie within 1 unit of each other, as judged by
    /// FloatComparer.AreClose.
    /// </summary>
    protected override bool IsCompatible() {
        FirstTypeCapture capture = new FirstTypeCapture();
        LayoutElement2 first = System.Linq.Enumerable.FirstOrDefault<LayoutElement2>(GetLeftFrame().GetElements());
        capture.FirstType = first?.GetType();
        // The right frame is searched with capture.IsSameType, which works from the runtime type
        // of the left element. That type is null when the left frame is empty.
        LayoutElement2 match = System.Linq.Enumerable.FirstOrDefault<LayoutElement2>(GetRightFrame().GetElements(), new System.Func<LayoutElement2, bool>(capture.IsSameType));
        if (first != null && match != null) {
            if (!(first is ColumnGroup) || !(match is ColumnGroup)) {
                return FloatComparer.AreClose(first.Bounds().Left, match.Bounds().Left, 1d);
            }
        }
        return true;
    }

    private sealed partial class FirstTypeCapture {
        public System.Type FirstType;
        public FirstTypeCapture() { }
    }
}
