/// <summary>
/// Holds a pair of floats that callers can read and replace. WriteTo writes both on one line
/// through a resource format string with the invariant culture, so the decimal separator stays a
/// period whatever the thread culture is.
/// </summary>
internal sealed class ElementWriterBase3 {
    private float first;
    private float second;
    public ElementWriterBase3(float first, float second) {
        this.first = first;
        this.second = second;
    }
    public float GetFirst() {
        return first;
    }
    public void SetFirst(float value) {
        first = value;
    }
    public float GetSecond() {
        return second;
    }
    public void SetSecond(float value) {
        second = value;
    }
    public void WriteTo(System.IO.StreamWriter writer) {
        writer.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceStrings2.GetString(-923463053), first, second));
    }
}
