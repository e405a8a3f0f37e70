internal static partial class SpanFiller {
/// <summary>
/// Passes start again as the fourth argument; FillBackward below does the same.
/// </summary>
public static void FillForward(int[] values,int start,int end) {
SpanFiller.FillForward(values,start,end,start);
}
public static void FillBackward(int[] values,int start,int end) {
SpanFiller.FillBackward(values,start,end,start);
}
}
