/// <summary>
/// Describes a range of integers together with display text and an image format. Range returns
/// Values whenever it has elements; with an empty array, it passes Start + 1 and Length to
/// ArrayHelpers2.CreateRange, so the defaults Start 0 and Length 1 give Start + 1 = 1. Length is
/// private and is set only by the constructor. HasText is true when either Label or Title is
/// non-empty. IsDifferentFrom compares only Priority, Label and Title, with an ordinal string
/// comparison; null counts as different, and the same instance counts as not different.
/// </summary>
internal sealed class IndexRange {
    internal int Priority;
    private int start;
    private int length;
    private int[] values;
    private GalnoRas.Viewer.Drawing.Image2DFormat imageFormat;
    private string label;
    private string title;
    private byte kind;
    public IndexRange() {
        Length = 1;
        Values = new int[0];
        Kind = (byte)90;
    }
    public int Start {
        get { return start; }
        set { start = value; }
    }
    private int Length {
        get { return length; }
        set { length = value; }
    }
    public int[] Values {
        get { return values; }
        set { values = value; }
    }
    public System.Collections.Generic.IEnumerable<int> Range {
        get {
            if (Values.Length == 0) {
                return ArrayHelpers2.CreateRange(Start + 1, Length);
            }
            return Values;
        }
    }
    public GalnoRas.Viewer.Drawing.Image2DFormat ImageFormat {
        get { return imageFormat; }
        set { imageFormat = value; }
    }
    public string Label {
        get { return label; }
        set { label = value; }
    }
    public string Title {
        get { return title; }
        set { title = value; }
    }
    public bool HasText {
        get {
            if (!string.IsNullOrEmpty(Label)) {
                return true;
            }
            return !string.IsNullOrEmpty(Title);
        }
    }
    public byte Kind {
        get { return kind; }
        set { kind = value; }
    }
    public bool IsDifferentFrom(IndexRange other) {
        if (other == null) {
            return true;
        }
        if ((object)this == (object)other) {
            return false;
        }
        return Priority != other.Priority || Label != other.Label || Title != other.Title;
    }
}
