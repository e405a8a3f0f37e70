/*
 * Shape record holding two short values behind plain getters and setters with no validation; both
 * read as 0 until set.
 */
using ZenviNor.FileFormats.Dgn;

internal sealed class ShortValuePair : ShapeRecord5 {
    private short firstValue;
    private short secondValue;
    internal short GetFirstValue() {
        return this.firstValue;
    }
    internal void SetFirstValue(short value) {
        this.firstValue = value;
    }
    internal short GetSecondValue() {
        return this.secondValue;
    }
    internal void SetSecondValue(short value) {
        this.secondValue = value;
    }
}
