internal sealed partial class PageLayout3 : TypedWrapper {
    /// <summary>
    /// Pairs a set of page margins with a transform codec. Instances are made through Create from a
    /// coded value, and both fields are exposed only through getters. Margins2 holds four float
    /// edges fixed once by its constructor.
    /// </summary>
    private PageLayout3.Margins2 margins;
    private Codec transform;
    internal static PageLayout3 Create(CodedValue value) {
        return new PageLayout3(value);
    }
    public Codec GetTransform() {
        return this.transform;
    }
    public PageLayout3.Margins2 GetMargins() {
        return this.margins;
    }
    public sealed class Margins2 {
        private readonly float bottom;
        private readonly float top;
        private readonly float right;
        private readonly float left;
        /// <summary>
        /// Parameters run left, top, right, bottom, unlike the field declaration order, so callers
        /// must follow the parameter order.
        /// </summary>
        public Margins2(float left, float top, float right, float bottom) {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
        public float GetLeft() {
            return this.left;
        }
        public float GetTop() {
            return this.top;
        }
        public float GetRight() {
            return this.right;
        }
        public float GetBottom() {
            return this.bottom;
        }
    }
}
