/// <summary>
/// Holds four BorderSpec slots, each with a getter and setter overload of the same name.
/// AreConsistent reports whether all four describe one visible border: all are set, the first has a
/// nonzero style and neither of two excluded colors, and the other three match its width, style and
/// color.
/// </summary>
internal sealed class ImageSlots {
    private BorderSpec first;
    private BorderSpec second;
    private BorderSpec third;
    private BorderSpec fourth;

    public ImageSlots() { }

    internal BorderSpec First() {
        return first;
    }

    internal void First(BorderSpec value) {
        first = value;
    }

    internal BorderSpec Second() {
        return second;
    }

    internal void Second(BorderSpec value) {
        second = value;
    }

    internal BorderSpec Third() {
        return third;
    }

    internal void Third(BorderSpec value) {
        third = value;
    }

    internal BorderSpec Fourth() {
        return fourth;
    }

    internal void Fourth(BorderSpec value) {
        fourth = value;
    }

    internal bool AreConsistent() {
        // The && chain short-circuits, so AllSet runs first and protects the later calls from null
        // slots. Comparing each slot with First is enough to prove all four are equal.
        return AllSet() && First().GetStyle() != 0 && First().GetColor() != ColorValue.azgt && First().GetColor() != ColorValue.azgs && SameWidth() && SameStyle() && SameColor();
    }

    private bool AllSet() {
        return First() != null && Second() != null && Fourth() != null && Third() != null;
    }

    private bool SameWidth() {
        return First().GetWidth() == Second().GetWidth() && First().GetWidth() == Fourth().GetWidth() && First().GetWidth() == Third().GetWidth();
    }

    private bool SameStyle() {
        return First().GetStyle() == Second().GetStyle() && First().GetStyle() == Fourth().GetStyle() && First().GetStyle() == Third().GetStyle();
    }

    private bool SameColor() {
        return First().GetColor() == Second().GetColor() && First().GetColor() == Fourth().GetColor() && First().GetColor() == Third().GetColor();
    }
}
