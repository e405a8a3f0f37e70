/*
 * Builds an HTML fragment of image pairs. AppendEntry adds a heading, an Expected and an Actual
 * img tag, and a rule; ContainsEntry finds an entry by its Expected source; GetReport returns the
 * text. ReadBase64 encodes a stream's remaining bytes.
 */
using System;
using System.IO;
using System.Text;

internal sealed class ReportBuilder
{
    private readonly StringBuilder _html;

    public ReportBuilder()
    {
        _html = new StringBuilder();
    }

    public void AppendEntry(string expectedStr, string actualStr)
    {
        _html.AppendLine("");

        _html.AppendLine("<h1>Test</h1>");
        _html.AppendLine(string.Format("<img src=\"{0}\" alt=\"Expected\" style=\"border: solid 1px\">", expectedStr));
        _html.AppendLine(string.Format("<img src=\"{0}\" alt=\"Actual\" style=\"border: solid 1px\">", actualStr));
        _html.AppendLine("<hr/>");
    }

    public bool ContainsEntry(string source)
    {
        string testMark = string.Format("<img src=\"{0}\" alt=\"Expected\" style=\"border: solid 1px\">", source);
        // Each entry begins with a blank line, so a present tag is never at index 0 and a test for
        // > 0 is enough. Matching is ordinal, on the exact tag text.
        return _html.ToString().IndexOf(testMark, StringComparison.Ordinal) > 0;
    }

    public string ReadBase64(Stream stream)
    {
        byte[] bytes = new byte[stream.Length - stream.Position];
        // The buffer is sized to the bytes remaining from the current position.
        int total = 0;
        while (total < bytes.Length)
        {
            int read = stream.Read(bytes, total, bytes.Length - total);
            if (read <= 0)
            {
                break;
            }
            total += read;
        }
        // If the stream ends early, the buffer is trimmed to the bytes actually read before
        // encoding.
        if (total < bytes.Length)
        {
            Array.Resize(ref bytes, total);
        }
        return Convert.ToBase64String(bytes);
    }

    public string GetReport()
    {
        return _html.ToString();
    }
}
