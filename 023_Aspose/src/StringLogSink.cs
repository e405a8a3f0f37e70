/*
 * Accumulates text in memory: WriteText and AppendText each append their argument through the same
 * resource format string, and Text returns everything collected so far.
 */
using System.Text;


internal sealed class StringLogSink : Handler {
    private StringBuilder builder = new StringBuilder();

    public StringLogSink() {
    }

    public string Text() {
        return builder.ToString();
    }

    public bool CanRead {
        get { return true; }
    }

    public bool CanWrite {
        get { return true; }
    }

    public void WriteText(string message) {
        builder.AppendFormat(ResourceStrings.GetString(-1405648714), message);
    }

    public void AppendText(string category) {
        builder.AppendFormat(ResourceStrings.GetString(-1405648714), category);
    }
}
