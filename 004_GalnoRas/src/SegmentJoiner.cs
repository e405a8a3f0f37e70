/// <summary>
/// Splits text into BidiLine segments and concatenates each segment's display text in the order
/// Split returns them, with no separator; an input that yields no segments gives an empty string.
/// </summary>
internal static class SegmentJoiner {
    public static string JoinSegments(string text) {
        System.Collections.Generic.IList<BidiLine> segments = BidiLine.Split(text);
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        using (System.Collections.Generic.IEnumerator<BidiLine> enumerator = segments.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                BidiLine segment = enumerator.Current;
                stringBuilder.Append(segment.GetDisplayText());
            }
        }
        return stringBuilder.ToString();
    }
}
