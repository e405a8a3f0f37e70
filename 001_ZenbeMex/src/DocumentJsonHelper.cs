/// <summary>
/// Builds a JSON-style array text from a list of rG items and wraps UTF-8 text as a document
/// stream. ToJson writes one record per item from format strings, passing string fields through
/// AppendEscaped, which backslash-escapes quotes, backslashes and slashes.
/// </summary>
internal static class DocumentJsonHelper {
    private static readonly char[] EscapedChars = new char[]{'"', '\\', '/'};
    internal static ZenbeMex.Document LoadFromString(string text) {
        return new ZenbeMex.Document(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)));
    }
    internal static string ToJson(System.Collections.Generic.List<rG> items) {
        if (items == null) {
            return null;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder(YFP.O(-745958281));
        int startLength = builder.Length;
        foreach (rG item in items) {
            // Any growth past the opening text means a record is already written, so this places a
            // comma between records only.
            if (builder.Length != startLength) {
                builder.Append(',');
            }
            builder.AppendFormat(YFP.O(-746181593), (int)item.B());
            AppendEscaped(builder, item.b());
            builder.Append(YFP.O(-746181626));
            AppendEscaped(builder, item.m());
            builder.AppendFormat(YFP.O(-746181133), item.O(), item.u());
        }
        builder.Append(']');
        return builder.ToString();
    }
    private static void AppendEscaped(System.Text.StringBuilder builder, string value) {
        int offset = builder.Length;
        builder.Append(value);
        // Scanning backwards means each insert shifts only text already handled, so earlier
        // indexes stay valid; for a"b the quote at 1 becomes a\"b.
        int index = value.Length;
        while (true) {
            if (index == 0) {
                return;
            }
            index = value.LastIndexOfAny(EscapedChars, index - 1);
            if (index == -1) {
                return;
            }
            builder.Insert(offset + index, '\\');
        }
    }
}
