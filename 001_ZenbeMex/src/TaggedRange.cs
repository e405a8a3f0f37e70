/// <summary>
/// Pairs a ContentPart range with a mutable ByteItem tag. The copy constructor takes its bounds
/// from ciry and cirz and leaves the tag null.
/// </summary>
internal sealed class TaggedRange : ContentPart {
    private ByteItem tag;
    
    internal TaggedRange(long start, long end, ByteItem template) : 
            base(start, end) {
        SetTag(template);
    }
    
    internal TaggedRange(ContentPart intrvl) : 
            base(intrvl.ciry(), intrvl.cirz()) {
    }
    
    internal ByteItem GetTag() {
        return tag;
    }
    
    internal void SetTag(ByteItem value) {
        this.tag = value;
    }
}
