/*
 * A mutable pair of integer bounds, both zero by default; nothing keeps start at or below end.
 */
using System.Runtime.CompilerServices;
internal sealed class Range2 {
    public int start = 0;
    public int end = 0;
    public Range2() {
    }
}
